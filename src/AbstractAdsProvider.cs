using UnityEngine;

/// <summary>
/// Called once a shown ad has ended; success tells whether it played through.
/// </summary>
public delegate void OnAdFinished(bool success);

/// <summary>
/// One ad network behind a video ad place. UnityAdManager makes one per configured place, asks it
/// whether it is ready and shows through it.
/// </summary>
public abstract class AbstractAdsProvider {

	public virtual void InitInternal(VideoAdEvent eventConfig, string place) {
		Debug.Log(GetType().Name + " serves " + place + " (event " + eventConfig.id + ")");
	}

	/// <summary>
	/// Networks that keep an ad loaded on their own have nothing to preload.
	/// </summary>
	public virtual void TryPreloadAd(VideoAdsPlace place) {
	}

	public abstract bool IsReady(VideoAdsPlace place);

	public abstract bool IsShowing();

	public abstract void Show(UnityAdManager manager, VideoAdsPlace place, OnAdFinished onFinished);

	/// <summary>
	/// Networks that hold no playback state ignore pauses.
	/// </summary>
	public virtual void OnApplicationPause(bool pause) {
	}
}
