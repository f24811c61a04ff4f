using UnityEngine;

/// <summary>
/// Builds, once, the objects GuiBase shows over the popups: the progress label and the input
/// blocker.
/// </summary>
public static class GuiBasePrefabs
{
	private static UILabel progress;
	private static GameObject blocker;

	internal static UILabel Progress()
	{
		if (progress == null)
		{
			progress = NGUITools.AddChild(GuiBase.GetPopupParent()).AddComponent<UILabel>();
			progress.name = "Progress";
		}
		return progress;
	}

	/// <summary>
	/// A widget over the whole GUI, above the popups.
	/// </summary>
	internal static GameObject Blocker()
	{
		if (blocker == null)
		{
			blocker = NGUITools.AddChild(GuiBase.GetPopupParent());
			blocker.name = "BlockedScreen";
			UIWidget widget = blocker.AddComponent<UIWidget>();
			widget.depth = 10000;
			widget.width = ScreenSizeListener.width;
			widget.height = GuiBase.GuiHeight;
		}
		return blocker;
	}
}
