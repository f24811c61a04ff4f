/// <summary>
/// Opens this popup through Open, with the lost condition's Text as its text.
/// </summary>
public class LiveLostPopup : TextPopup
{
	public static void ShowPopup(LostCondition lostCondition)
	{
		Open<LiveLostPopup>(Text(lostCondition));
	}
}
