/// <summary>
/// Fits a button's background to its label.
/// </summary>
public static class LabelSizeListener
{
	/// <summary>
	/// The background gets the label's size plus the padding on each axis.
	/// </summary>
	public static void SetButtonSize(UISprite back, UILabel label, int paddingX, int paddingY)
	{
		back.width = label.width + paddingX;
		back.height = label.height + paddingY;
	}
}
