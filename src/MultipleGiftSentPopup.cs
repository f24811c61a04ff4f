/// <summary>
/// Opens this popup through Open, with null as its text.
/// </summary>
public class MultipleGiftSentPopup : TextPopup
{
	public static void ShowPopup()
	{
		Open<MultipleGiftSentPopup>(null);
	}
}
