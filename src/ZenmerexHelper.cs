using System;
using GoogleMobileAds.Api;
using UnityEngine;

/// <summary>
/// The game's fullscreen interstitial on the AdMob unit The.config.adUnitId. An interstitial is
/// shown once, so each show leaves the next one to a new load.
/// </summary>
public static class ZenmerexHelper {
	private static InterstitialAd ad;
	private static string adUnitId;
	private static int showCalls;

	/// <summary>
	/// Loads an ad unless one is loaded; a changed ad unit starts over with a new ad.
	/// </summary>
	public static void PreloadFullScreenAd() {
		if (ad == null || adUnitId != The.config.adUnitId) {
			adUnitId = The.config.adUnitId;
			ad = new InterstitialAd(adUnitId);
		}
		if (!ad.IsLoaded()) {
			ad.LoadAd(new AdRequest.Builder().Build());
		}
	}

	/// <summary>
	/// Shows the loaded ad on every frequency-th call; onClosed runs when it closes. With no ad
	/// loaded, or on a call in between, onClosed runs at once and an ad is preloaded.
	/// </summary>
	public static void ShowFullscreenAd(int frequency, Action onClosed) {
		showCalls++;
		if (ad == null || !ad.IsLoaded() || showCalls % Math.Max(1, frequency) != 0) {
			Debug.Log("No fullscreen ad shown");
			PreloadFullScreenAd();
			onClosed();
			return;
		}
		InterstitialAd shown = ad;
		ad = null;
		shown.OnAdClosed += (object sender, EventArgs args) => {
			onClosed();
			PreloadFullScreenAd();
		};
		shown.Show();
	}
}
