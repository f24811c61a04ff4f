using System;

/// <summary>
/// For a level an artifact opens, shown while the player has one: a click uses it up.
/// </summary>
public class LevelRequirementsButtonArtifact : LevelRequirementsButton
{
	protected override string GetText(LevelRequirements requirements)
	{
		bool usable = requirements.artifact != ArtifactKind.None && ProgressLogic.HasArtifact(requirements.artifact);
		return usable ? Localization.Get(requirements.artifact.ToString()) : null;
	}

	protected override void Use(Action onClose)
	{
		ProgressLogic.RemoveAllArtifacts(level.GetRequirements().artifact);
		Unlock();
		if (onClose != null) onClose();
	}
}
