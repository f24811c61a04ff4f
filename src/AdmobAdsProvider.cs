using System;
using UnityEngine;
using GoogleMobileAds.Api;
using ChartboostSDK;

/// <summary>
/// Rewarded video through the shared RewardBasedVideoAd instance. The result reaches the caller
/// only through onFinishedCallback, and Show sets it.
/// </summary>
class AdmobAdsProvider : AbstractAdsProvider {
  private RewardBasedVideoAd rewardBasedVideo;
  private OnAdFinished onFinishedCallback;

  private bool isRewarded = false;

  public AdmobAdsProvider() {
  }

  public override void TryPreloadAd(VideoAdsPlace place) {
    if (UnityAdManager.IsTimerReady(place, false)) {
      LoadAdRequest();
    }
  }

  public override void InitInternal(VideoAdEvent eventConfig, String place) {
    base.InitInternal(eventConfig, place);
    Debug.Log ("Initializing AdmobAdsProvider");
    // Get singleton reward based video ad reference.
    rewardBasedVideo = RewardBasedVideoAd.Instance;
    //AdProviders
    Vungle.init(The.config.admobMediation.VungleAppId, The.config.admobMediation.VungleAppId, The.config.admobMediation.VungleAppId);
    AdColony.Configure (The.config.Version, The.config.admobMediation.AdColonyAppId, new string[] { The.config.admobMediation.AdColonyZoneId });
    Chartboost.CreateWithAppId(The.config.admobMediation.ChartboostAppId, The.config.admobMediation.ChartboostSecret);
    //AdProviders
    // Called when the user has been rewarded.
    rewardBasedVideo.OnAdRewarded += (object sender, GoogleMobileAds.Api.Reward reward) => {
      // The next video starts loading before the caller hears the result. The callback is null
      // until Show runs, and again once it has reported.
      LoadAdRequest();
      if (onFinishedCallback != null)
        onFinishedCallback(true);
      onFinishedCallback = null;
    };

    // Called when an ad request failed to load.
    rewardBasedVideo.OnAdFailedToLoad += (object sender, AdFailedToLoadEventArgs args) =>        {
      // A failed load retries at once and reports false to any pending Show caller.
      LoadAdRequest();
      if (onFinishedCallback != null)
        onFinishedCallback(false);
      onFinishedCallback = null;
    };

    // Called when the video is closed; one closed before the reward reports false.
    rewardBasedVideo.OnAdClosed += (object sender, EventArgs args) => {
      if (onFinishedCallback != null)
        onFinishedCallback(false);
      onFinishedCallback = null;
    };
    LoadAdRequest();
  }

  private void LoadAdRequest() {
    // Create an empty ad request.
    AdRequest request = new AdRequest.Builder().Build();
    // Load the rewarded video ad with the request.
    rewardBasedVideo.LoadAd(request, "ca-app-pub-0000000000000000/0000000000");
  }

  public override void OnApplicationPause(bool pause) {
    if (pause) {
      Vungle.onPause();
    } else {
      Vungle.onResume();
    }
  }

  public override bool IsReady(VideoAdsPlace place) {
    return rewardBasedVideo.IsLoaded();
  }
  
  public override bool IsShowing() {
    return false;
  }
  
  public override void Show(UnityAdManager manager, VideoAdsPlace place, OnAdFinished onFinished) {
    // The watched count rises for both success and failure, since this wrapper runs for either
    // result.
    onFinishedCallback = delegate(bool success ) {
      manager.IncWatched(place);
      onFinished(success);
    };
    rewardBasedVideo.Show();
  }
}
