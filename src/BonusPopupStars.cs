/// <summary>
/// Opens with the bonus amount, a space, then the Text of the bonus kind.
/// </summary>
public class BonusPopupStars : TextPopup
{
	public static void ShowPopup(Bonus bonus)
	{
		Open<BonusPopupStars>(bonus.amount + " " + Text(bonus.kind));
	}
}
