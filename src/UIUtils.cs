/// <summary>
/// Small helpers for NGUI widgets.
/// </summary>
public static class UIUtils
{
	public static void Localize(UILabel label, string key)
	{
		label.text = Localization.Get(key);
	}

	/// <summary>
	/// A disabled button shows its disabled colour and takes no clicks.
	/// </summary>
	public static void SetEnabled(UIButton button, bool enabled)
	{
		button.isEnabled = enabled;
	}
}
