/// <summary>
/// Opens this popup through Open, with null as its text.
/// </summary>
public class WinLevelPopup : TextPopup
{
	public static void ShowPopup()
	{
		Open<WinLevelPopup>(null);
	}
}
