/// <summary>
/// Opens this popup through Open, with the level's Text as its text.
/// </summary>
public class LevelPausePopup : TextPopup
{
	public static void ShowPopup(LevelConfigAbstract level)
	{
		Open<LevelPausePopup>(Text(level));
	}
}
