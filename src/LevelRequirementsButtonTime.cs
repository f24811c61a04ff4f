using System;

/// <summary>
/// For a level that opens a while after the one before it was completed: the time left, and
/// once it has passed, a click opens the level.
/// </summary>
public class LevelRequirementsButtonTime : LevelRequirementsButton
{
	private int SecondsLeft(LevelRequirements requirements)
	{
		int completed = ProgressLogic.GetLevelProgress(level.Campaign, level.Index - 1).completionTime;
		return Math.Max(0, completed + requirements.time - Utils.GetUnixTime());
	}

	protected override string GetText(LevelRequirements requirements)
	{
		if (requirements.time <= 0 || level.Index <= 1) return null;
		return TimeSpan.FromSeconds(SecondsLeft(requirements)).ToString(@"h\:mm\:ss");
	}

	protected override void Use(Action onClose)
	{
		if (SecondsLeft(level.GetRequirements()) == 0) Unlock();
		if (onClose != null) onClose();
	}
}
