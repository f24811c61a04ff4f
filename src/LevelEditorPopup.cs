/// <summary>
/// Opens this popup through Open, with null as its text.
/// </summary>
public class LevelEditorPopup : TextPopup
{
	public static void ShowPopup()
	{
		Open<LevelEditorPopup>(null);
	}
}
