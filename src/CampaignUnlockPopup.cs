/// <summary>
/// Opens this popup through Open, with the campaign's Text as its text.
/// </summary>
public class CampaignUnlockPopup : TextPopup
{
	public static void ShowPopup(Campaign campaign)
	{
		Open<CampaignUnlockPopup>(Text(campaign));
	}
}
