/// <summary>
/// Offers the premium account.
/// </summary>
public class PremiumPopup : TextPopup
{
	public static bool PopupExists()
	{
		return PrefabLibrary.PopupExists(typeof(PremiumPopup));
	}

	public static void ShowPremiumAndAdsPopup()
	{
		Open<PremiumPopup>(null, null, p => p.SetText());
	}

	/// <summary>
	/// The key is the class name, so NoAdsPopup shows its own text.
	/// </summary>
	public void SetText()
	{
		text.text = Localization.Get(GetType().Name);
	}
}
