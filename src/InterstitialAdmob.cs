/*
 * Interstitial provider that hands showing and preloading to ZenmerexHelper. Its only use of the
 * event's data is to overwrite the shared ad unit id when that data is not empty.
 */
using System;
using UnityEngine;
using GoogleMobileAds.Api;

class InterstitialAdmob : AbstractAdsProvider {
  public InterstitialAdmob() {
  }

  public override void InitInternal(VideoAdEvent eventConfig, String place) {
    base.InitInternal(eventConfig, place);
    if (!String.IsNullOrEmpty(eventConfig.data)) {
      The.config.adUnitId = eventConfig.data;
    }
  }

  /// <summary>
  /// Premium accounts are refused only at the automatic win and lose places, and readiness never
  /// depends on a loaded ad.
  /// </summary>
  public override bool IsReady(VideoAdsPlace place) {
    if (place == VideoAdsPlace.WinLevelAuto ||
        place == VideoAdsPlace.LoseLevelAuto) {
      if (Wealth.IsPremiumAccount ())
      {
        return false;
      }
    }
    return true;
  }
  public override bool IsShowing() {
    return false;
  }
  
  public override void Show(UnityAdManager manager, VideoAdsPlace place, OnAdFinished onFinished) {
    // The result comes from ZenmerexHelper's callback and is always reported as success.
    ZenmerexHelper.ShowFullscreenAd(1, () => {
      onFinished(true);
    });
  }

  public override void TryPreloadAd(VideoAdsPlace place){
    if (UnityAdManager.IsTimerReady(place, false)) {
      ZenmerexHelper.PreloadFullScreenAd();
    }
  }
}
