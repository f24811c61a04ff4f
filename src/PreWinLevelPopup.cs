/// <summary>
/// Opens this popup through Open, with null as its text.
/// </summary>
public class PreWinLevelPopup : TextPopup
{
	public static void ShowPopup()
	{
		Open<PreWinLevelPopup>(null);
	}
}
