// Stand-ins for the ad networks AdMob mediates (the Vungle, AdColony and Chartboost SDKs): they are set up
// with the game's ids and serve their ads through the Google Mobile Ads stand-in.
using UnityEngine;

public static class Vungle
{
	public static void init(string androidAppId, string iosAppId, string windowsAppId)
	{
		Debug.Log("Vungle initialised: " + androidAppId);
	}

	public static void onPause()
	{
		Debug.Log("Vungle paused");
	}

	public static void onResume()
	{
		Debug.Log("Vungle resumed");
	}
}

public static class AdColony
{
	public static void Configure(string appVersion, string appId, params string[] zoneIds)
	{
		Debug.Log("AdColony configured: " + appId + " version " + appVersion + " zones " + string.Join(",", zoneIds));
	}
}

namespace ChartboostSDK
{
	public static class Chartboost
	{
		public static void CreateWithAppId(string appId, string appSignature)
		{
			Debug.Log("Chartboost created: " + appId);
		}
	}
}
