/// <summary>
/// Matches popup prefabs against the GUI width that GuiBase.ResizeScreen computed.
/// </summary>
public static class ScreenSizeListener
{
	internal static int width;

	/// <summary>
	/// True when the GUI is at least as wide as the popup's minWideScreenWidth.
	/// </summary>
	public static bool Fits(IngamePopup popup)
	{
		if (width == 0)
		{
			GuiBase.ResizeScreen();
		}
		return popup.minWideScreenWidth <= width;
	}
}
