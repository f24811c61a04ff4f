// Stand-in for the Audience Network SDK's interstitial (AudienceNetwork.InterstitialAd): a requested ad
// loads on the next frame, or fails when a test asks; shown, it plays to its end and closes.
using System;
using UnityEngine;

namespace AudienceNetwork
{
	public class InterstitialAd
	{
		/// <summary>
		/// Set by a test: while it is on, loads fail (no fill).
		/// </summary>
		public static bool failToLoad;

		public Action InterstitialAdDidLoad;
		public Action InterstitialAdWillClose;
		public Action<string> InterstitialAdDidFailWithError;

		private readonly string placementId;
		private GameObject owner;
		private bool loaded;

		public InterstitialAd(string placementId)
		{
			this.placementId = placementId;
		}

		/// <summary>
		/// Callbacks are delivered only while the registered object lives.
		/// </summary>
		public void Register(GameObject gameObject)
		{
			owner = gameObject;
		}

		public void LoadAd()
		{
			bool fail = failToLoad;
			Deliver(() =>
			{
				loaded = !fail;
				if (fail)
				{
					InterstitialAdDidFailWithError?.Invoke("No fill for placement " + placementId);
				}
				else
				{
					InterstitialAdDidLoad?.Invoke();
				}
			});
		}

		/// <summary>
		/// A loaded ad plays and closes on the next frame; with none loaded nothing shows.
		/// </summary>
		public void Show()
		{
			if (loaded)
			{
				loaded = false;
				Deliver(() => InterstitialAdWillClose?.Invoke());
			}
		}

		private void Deliver(Action callback)
		{
			SdkCallbacks.Post(() =>
			{
				if (owner != null)
				{
					callback();
				}
			});
		}
	}
}
