/// <summary>
/// Five lock states, from Locked through RequirementsMetUnlocked; Locked is the default value.
/// </summary>
public enum UnlockState
{
	Locked,
	Unlocked,
	RequirementsMet,
	RequirementsNotMet,
	RequirementsMetUnlocked
}
