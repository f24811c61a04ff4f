using System;

/// <summary>
/// The keys friends have sent for the level, against those it asks for; asks friends for more.
/// </summary>
public class LevelRequirementsButtonKeys : LevelRequirementsButton
{
	protected override string GetText(LevelRequirements requirements)
	{
		return requirements.IsKeys() ? ProgressLogic.GetKeys(level.Campaign, level.Index) + "/" + requirements.GetKeys() + " [key]" : null;
	}

	protected override void Use(Action onClose)
	{
		AskMassKeysPopup.ShowPopup(GiftType.UNLOCK);
	}
}
