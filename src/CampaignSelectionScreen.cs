/// <summary>
/// Opens this popup through Open, with the campaign's Text as its text.
/// </summary>
public class CampaignSelectionScreen : TextPopup
{
	public static void ShowPopup(Campaign campaign)
	{
		Open<CampaignSelectionScreen>(Text(campaign));
	}
}
