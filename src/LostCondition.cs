/// <summary>
/// Why a level was lost; the name is the localization key of its message.
/// </summary>
public enum LostCondition
{
	MovesOut,
	TimeOut,
}
