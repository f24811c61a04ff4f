/// <summary>
/// Opens this popup through Open, with null as its text.
/// </summary>
public class MoreGamesPopup : TextPopup
{
	public static void ShowPopup()
	{
		Open<MoreGamesPopup>(null);
	}
}
