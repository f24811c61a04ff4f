using System;

/// <summary>
/// The video ad buttons listen here; UnityAdManager calls it when a place's config or its active
/// dates change, so each button checks its place again.
/// </summary>
public static class VideoAdButton {
	public static Action onChangeVideoButtonState;
}
