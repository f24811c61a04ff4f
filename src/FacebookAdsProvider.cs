/*
 * Shows an Audience Network interstitial whose placement id comes from the event's data string,
 * with its events routed through the Integration object's GameObject. TryPreloadAd loads it when
 * the place's timer allows. If loading fails, the default AdMob interstitial events for losing and
 * winning are applied in its place. Show reports success to the caller when the interstitial is
 * about to close.
 */
using System.Runtime.CompilerServices;
using AudienceNetwork;
using UnityEngine;

class FacebookAdsProvider : AbstractAdsProvider {
    private InterstitialAd interstitialAd;

    public FacebookAdsProvider()
    {
    }

    public override void InitInternal(VideoAdEvent anEventConfig, string place)
    {
        base.InitInternal(anEventConfig, place);
        interstitialAd = new InterstitialAd(anEventConfig.data);
        interstitialAd.Register(Integration.instance.gameObject);
        Debug.Log("Registered facebook intestitial with id:" + anEventConfig.data);
    }

    public override void TryPreloadAd(VideoAdsPlace place)
    {
        Debug.Log("Loading facebook ads...");
        if (UnityAdManager.IsTimerReady (place, false)) {
            // Handlers are reassigned on every preload, so only the latest ones run.
            interstitialAd.InterstitialAdDidLoad = ( ) => {
            };
            interstitialAd.InterstitialAdDidFailWithError = ( string error) => {
                Debug.Log("Failed to load facebook ads, reverting to admob");
                Integration.instance.ApplySpecialEvent(UnityAdManager.Instance.defaultInterstitialEventLose);
                Integration.instance.ApplySpecialEvent(UnityAdManager.Instance.defaultInterstitialEventWin);
            };
            interstitialAd.LoadAd();
            Debug.Log("Done Loading facebook ads.");
        }
    }

    public override bool IsReady(VideoAdsPlace place)
    {
        // Premium accounts skip only the automatic win and lose placements, and every other place
        // stays ready.
        if (place == VideoAdsPlace.WinLevelAuto ||
            place == VideoAdsPlace.LoseLevelAuto) {
            if (Wealth.IsPremiumAccount ())
            {
                return false;
            }
        }
        return true;
    }

    public override bool IsShowing()
    {
        return false;
    }

    public override void Show(UnityAdManager manager, VideoAdsPlace place, OnAdFinished onFinished)
    {
        interstitialAd.InterstitialAdWillClose = ( ) => {
            onFinished(true);
        };
        interstitialAd.Show ();
    }
}
