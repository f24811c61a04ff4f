/// <summary>
/// Opens with the bonus amount, a space, then the Text of the bonus kind.
/// </summary>
public class BonusPopupRuby : TextPopup
{
	public static void ShowPopup(Bonus bonus)
	{
		Open<BonusPopupRuby>(bonus.amount + " " + Text(bonus.kind));
	}
}
