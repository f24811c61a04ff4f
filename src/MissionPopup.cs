/// <summary>
/// Opens this popup through Open, with the level's Text as its text.
/// </summary>
public class MissionPopup : TextPopup
{
	public static void ShowPopup(LevelConfigAbstract level)
	{
		Open<MissionPopup>(Text(level));
	}
}
