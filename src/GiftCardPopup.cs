/// <summary>
/// Opens this popup through Open, with null as its text.
/// </summary>
public class GiftCardPopup : TextPopup
{
	public static void ShowPopup()
	{
		Open<GiftCardPopup>(null);
	}
}
