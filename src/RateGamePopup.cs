/// <summary>
/// Opens this popup through Open, with null as its text.
/// </summary>
public class RateGamePopup : TextPopup
{
	public static void ShowPopup()
	{
		Open<RateGamePopup>(null);
	}
}
