/// <summary>
/// Opens this popup through Open, with null as its text.
/// </summary>
public class LifePopup : TextPopup
{
	public static void ShowPopup()
	{
		Open<LifePopup>(null);
	}
}
