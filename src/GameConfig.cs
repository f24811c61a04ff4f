using System.Collections.Generic;

public enum Flag
{
	LOCAL_BONUSES,
	AvocadoSupport
}

/// <summary>
/// The build's configuration, from the "config" part of settings.json: version, store and ad ids,
/// and analytics ids and flags when set. levelCountDict comes from the level list;
/// lobbyServerAddress is the server in use.
/// </summary>
public class GameConfig
{
	public class AdmobMediation
	{
		public string VungleAppId;
		public string AdColonyAppId;
		public string AdColonyZoneId;
		public string ChartboostAppId;
		public string ChartboostSecret;
	}

	public string Version;
	public string FullVersion;
	public string bundleID;
	public string gameId;
	public string iOSAppID;
	public string adjustToken;
	public string ixtyKey;
	public string ixtySecret;
	public string unityVideoAdsGameId;
	public string adUnitId;
	public string lobbyServerAddress;
	public AdmobMediation admobMediation = new AdmobMediation();
	public Dictionary<Campaign, int> levelCountDict = new Dictionary<Campaign, int>();
	private List<Flag> flags = new List<Flag>();

	public bool HasFlag(Flag flag)
	{
		return flags.Contains(flag);
	}
}
