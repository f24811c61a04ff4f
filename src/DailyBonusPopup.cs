/// <summary>
/// Opens with the bonus amount, a space, then the Text of the bonus kind.
/// </summary>
public class DailyBonusPopup : TextPopup
{
	public static void ShowPopup(Bonus bonus)
	{
		Open<DailyBonusPopup>(bonus.amount + " " + Text(bonus.kind));
	}
}
