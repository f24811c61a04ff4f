/// <summary>
/// Opens with the bonus amount, a space, then the Text of the bonus kind.
/// </summary>
public class BonusPopupArtifact : TextPopup
{
	public static void ShowPopup(Bonus bonus)
	{
		Open<BonusPopupArtifact>(bonus.amount + " " + Text(bonus.kind));
	}
}
