/// <summary>
/// Opens this popup through Open, with null as its text.
/// </summary>
public class LanguagePickerPopup : TextPopup
{
	public static void ShowPopup()
	{
		Open<LanguagePickerPopup>(null);
	}
}
