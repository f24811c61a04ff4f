/// <summary>
/// Opens this popup through Open, with the gift type's Text as its text.
/// </summary>
public class AskMassGiftPopup : TextPopup
{
	public static void ShowPopup(GiftType giftType)
	{
		Open<AskMassGiftPopup>(Text(giftType));
	}
}
