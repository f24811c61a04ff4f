/// <summary>
/// Opens this popup through Open, with null as its text.
/// </summary>
public class KeyboardSettingsPopup : TextPopup
{
	public static void ShowPopup()
	{
		Open<KeyboardSettingsPopup>(null);
	}
}
