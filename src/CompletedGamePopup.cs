/// <summary>
/// Opens this popup through Open, with null as its text.
/// </summary>
public class CompletedGamePopup : TextPopup
{
	public static void ShowPopup()
	{
		Open<CompletedGamePopup>(null);
	}
}
