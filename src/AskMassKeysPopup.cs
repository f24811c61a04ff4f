/// <summary>
/// Opens this popup through Open, with the gift type's Text as its text.
/// </summary>
public class AskMassKeysPopup : TextPopup
{
	public static void ShowPopup(GiftType giftType)
	{
		Open<AskMassKeysPopup>(Text(giftType));
	}
}
