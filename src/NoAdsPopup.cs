/// <summary>
/// Chooses which screen to show for the premium-and-ads offer. ShowPopup acts only when the setup
/// enables that popup and the account is not already a no-ads account. It then prefers
/// PremiumPopup, then this subclass, and finally BuyScreenNew. ShowPremiumAndAdsPopup sets the text
/// on the preloaded instance before animating it.
/// </summary>
public class NoAdsPopup : PremiumPopup
{
    public static bool PopupExists()
	{
		return PrefabLibrary.PopupExists(typeof(NoAdsPopup));
    }

	public static void ShowPremiumAndAdsPopup()
	{
		if (PopupExists()) {
			NoAdsPopup popup = PrefabLibrary.GetPreloadedPopup(typeof(NoAdsPopup)) as NoAdsPopup;
            popup.SetText();
			popup.StartAnimation();
        } else {
			UnityEngine.Debug.LogWarning("Popup not exists!: NoAdsPopup How did you get there!?");
        }
	}

    public static void ShowPopup()
	{
		if(The.setup.ShowPremiumAndAdsPopup() && !Wealth.IsNoAdsAccount())
		{
            if (PremiumPopup.PopupExists())
			{
                PremiumPopup.ShowPremiumAndAdsPopup();
            }
            else if (PopupExists())
            {
                ShowPremiumAndAdsPopup();
            }
            else
            {
                UnityEngine.Debug.Log("No NoAdsPopup, calling purchase directly");
                BuyScreenNew.ShowPopup(null);
            }
        } 
        else 
        {
            UnityEngine.Debug.Log("Already no ads account or no ads in project!");
        }
    }
}
