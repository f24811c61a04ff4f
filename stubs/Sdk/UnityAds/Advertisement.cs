// Stands in for the Unity Ads SDK (UnityEngine.Advertisements): once initialised an ad is ready;
// shown, it plays for one frame of the player loop and ends as finished.
using System;

namespace UnityEngine.Advertisements
{
	public enum ShowResult { Failed, Finished }

	public class ShowOptions
	{
		public Action<ShowResult> resultCallback;
	}

	public static class Advertisement
	{
		private static AdPlayer player;

		public static bool isInitialized { get; private set; }

		public static bool isShowing
		{
			get { return player != null; }
		}

		public static void Initialize(string gameId)
		{
			isInitialized = true;
			Debug.Log("Unity Ads initialised for game " + gameId);
		}

		public static bool IsReady()
		{
			return isInitialized && !isShowing;
		}

		/// <summary>
		/// An ad asked for while none is ready fails at once.
		/// </summary>
		public static void Show(ShowOptions options)
		{
			if (!IsReady())
			{
				options.resultCallback(ShowResult.Failed);
				return;
			}
			player = new GameObject("UnityAdsPlayer").AddComponent<AdPlayer>();
			player.options = options;
		}

		internal class AdPlayer : MonoBehaviour
		{
			internal ShowOptions options;

			private void Update()
			{
				Destroy(gameObject);
				player = null;
				options.resultCallback(ShowResult.Finished);
			}
		}
	}
}
