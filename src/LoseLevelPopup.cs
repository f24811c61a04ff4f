/// <summary>
/// Opens this popup through Open, with the lost condition's Text as its text.
/// </summary>
public class LoseLevelPopup : TextPopup
{
	public static void ShowPopup(LostCondition lostCondition)
	{
		Open<LoseLevelPopup>(Text(lostCondition));
	}
}
