/// <summary>
/// Opens this popup through Open, with null as its text.
/// </summary>
public class GiftSentPopup : TextPopup
{
	public static void ShowPopup()
	{
		Open<GiftSentPopup>(null);
	}
}
