/// <summary>
/// Opens with the bonus amount, a space, then the Text of the bonus kind.
/// </summary>
public class BonusPopupLife : TextPopup
{
	public static void ShowPopup(Bonus bonus)
	{
		Open<BonusPopupLife>(bonus.amount + " " + Text(bonus.kind));
	}
}
