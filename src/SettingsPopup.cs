/// <summary>
/// Opens this popup through Open, with null as its text.
/// </summary>
public class SettingsPopup : TextPopup
{
	public static void ShowPopup()
	{
		Open<SettingsPopup>(null);
	}
}
