using System;
using System.Collections.Generic;

/// <summary>
/// A campaign's saved state: its levels by 1-based index, the highest unlocked index and the keys
/// friends sent for each level.
/// </summary>
public class CampaignProgress
{
	public Dictionary<int, LevelProgress> levelProgress = new Dictionary<int, LevelProgress>();
	public pint maxUnlockedLevelIndex;
	public Dictionary<int, int> keys = new Dictionary<int, int>();

	public void UnlockLevel(int index)
	{
		LevelProgress level;
		if (!levelProgress.TryGetValue(index, out level))
		{
			level = new LevelProgress();
			levelProgress.Add(index, level);
		}
		level.UnlockLevel();
		maxUnlockedLevelIndex = (pint)Math.Max(maxUnlockedLevelIndex, index);
	}

	public bool IsLevelUnlocked(int index)
	{
		LevelProgress level;
		return levelProgress.TryGetValue(index, out level) && level.state != LevelStatus.Locked;
	}

	public int GetKeys(int level)
	{
		int count;
		keys.TryGetValue(level, out count);
		return count;
	}

	public void AddKeys(int level, int amount)
	{
		keys[level] = GetKeys(level) + amount;
	}
}
