public enum LevelStatus
{
	Locked,
	Unlocked,
	Completed
}

/// <summary>
/// A level's saved state: best score, stars (0 until set), first completion time (unix seconds)
/// and failures.
/// </summary>
public class LevelProgress
{
	public int MaxScores;
	public int stars;
	public LevelStatus state;
	public int completionTime;
	public int TimesFailed;

	public LevelProgress()
	{
	}

	public LevelProgress(int scores, int stars)
	{
		MaxScores = scores;
		this.stars = stars;
	}

	public bool StarsInitialized()
	{
		return stars > 0;
	}

	/// <summary>
	/// A locked level becomes unlocked; a completed one stays completed.
	/// </summary>
	public void UnlockLevel()
	{
		if (state == LevelStatus.Locked)
		{
			state = LevelStatus.Unlocked;
		}
	}
}
