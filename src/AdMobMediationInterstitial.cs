/*
 * Wraps a Google Mobile Ads interstitial for the ad manager. InitInternal registers the mediation
 * networks from The.config.admobMediation, creates the interstitial for The.config.adUnitId and
 * starts the first load. TryPreloadAd reloads the ad when the place's timer allows and nothing is
 * loaded. Show stores the caller's callback and displays the ad, and the closed handler reports
 * true to that callback once and then clears it. InitInternal must run before any other member
 * uses the ad field.
 */
using UnityEngine;
using System;
using System.Runtime.CompilerServices;
using GoogleMobileAds.Api;
using ChartboostSDK;

class AdMobMediationInterstitial : AbstractAdsProvider {

    private InterstitialAd ad;
    private OnAdFinished onFinishedCallback;

    public AdMobMediationInterstitial()
    {
    }

    public override void InitInternal(VideoAdEvent anEventConfig, string place)
    {
        base.InitInternal(anEventConfig, place);
        Debug.Log("Initializing AdMobMediationInterstitial");
        //AdProviders
        Vungle.init(The.config.admobMediation.VungleAppId, The.config.admobMediation.VungleAppId, The.config.admobMediation.VungleAppId);
        AdColony.Configure (The.config.Version, The.config.admobMediation.AdColonyAppId, new string[] { The.config.admobMediation.AdColonyZoneId });
        Chartboost.CreateWithAppId(The.config.admobMediation.ChartboostAppId, The.config.admobMediation.ChartboostSecret);
        //AdProviders
        this.ad = new InterstitialAd (The.config.adUnitId);
        ad.LoadAd (new AdRequest.Builder()
            .AddKeyword("game")
            .Build ());
        ad.OnAdLoaded += (object sender, EventArgs args) => {
            Debug.Log("Ad loaded:" + args + " sender:"+sender);
        };
        // The caller of the last Show hears once that the ad has closed.
        ad.OnAdClosed += (object sender, EventArgs args) => {
            if (onFinishedCallback != null)
                onFinishedCallback(true);
            onFinishedCallback = null;
        };
    }

    public override void TryPreloadAd(VideoAdsPlace place) {
        if (UnityAdManager.IsTimerReady(place, false)) {
            Debug.Log ("TryPreloadAd is loaded:" + ad.IsLoaded ());
            if (!ad.IsLoaded ()) {
                ad.LoadAd (new AdRequest.Builder()
                    .AddKeyword("game")
                    .Build ());
            }
        }
    }

    /// <summary>
    /// Only a premium account makes this false. Whether the interstitial has loaded is checked in
    /// TryPreloadAd, not here.
    /// </summary>
    public override bool IsReady(VideoAdsPlace place) {
        if (Wealth.IsPremiumAccount ())
        {
            Debug.Log ("Not ready because of premium");
            return false;
        }
        return true;
    }

    public override bool IsShowing()
    {
        return false;
    }

    public override void Show(UnityAdManager manager, VideoAdsPlace place, OnAdFinished onFinished)
    {
        // A later Show replaces a callback that has not yet heard a close event, so only the
        // latest caller is told.
        onFinishedCallback = onFinished;
        ad.Show ();
    }
}
