/// <summary>
/// Opens this popup through Open, with null as its text.
/// </summary>
public class GiftNotSentTimerPopup : TextPopup
{
	public static void ShowPopup()
	{
		Open<GiftNotSentTimerPopup>(null);
	}
}
