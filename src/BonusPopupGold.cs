/// <summary>
/// Opens with the bonus amount, a space, then the Text of the bonus kind.
/// </summary>
public class BonusPopupGold : TextPopup
{
	public static void ShowPopup(Bonus bonus)
	{
		Open<BonusPopupGold>(bonus.amount + " " + Text(bonus.kind));
	}
}
