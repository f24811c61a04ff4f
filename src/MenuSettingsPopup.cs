/// <summary>
/// Opens this popup through Open, with null as its text.
/// </summary>
public class MenuSettingsPopup : TextPopup
{
	public static void ShowPopup()
	{
		Open<MenuSettingsPopup>(null);
	}
}
