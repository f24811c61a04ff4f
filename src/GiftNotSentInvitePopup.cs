/// <summary>
/// Opens this popup through Open, with null as its text.
/// </summary>
public class GiftNotSentInvitePopup : TextPopup
{
	public static void ShowPopup()
	{
		Open<GiftNotSentInvitePopup>(null);
	}
}
