using UnityEngine;
using UnityEngine.Advertisements;

/// <summary>
/// Rewarded video through Unity Ads, started with the game id of The.config. A view that ends counts
/// for the place; success means it played to its end.
/// </summary>
class UnityAdsProvider : AbstractAdsProvider {

	public override void InitInternal(VideoAdEvent eventConfig, string place) {
		base.InitInternal(eventConfig, place);
		if (!Advertisement.isInitialized) {
			Advertisement.Initialize(The.config.unityVideoAdsGameId);
		}
	}

	public override bool IsReady(VideoAdsPlace place) {
		return Advertisement.IsReady();
	}

	public override bool IsShowing() {
		return Advertisement.isShowing;
	}

	public override void Show(UnityAdManager manager, VideoAdsPlace place, OnAdFinished onFinished) {
		Advertisement.Show(new ShowOptions {
			resultCallback = result => {
				Debug.Log("Unity Ads video for " + place + ": " + result);
				manager.IncWatched(place);
				onFinished(result == ShowResult.Finished);
			}
		});
	}
}
