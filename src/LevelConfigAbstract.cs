using System.Collections.Generic;

/// <summary>
/// A level as the shared code sees it: where it stands (1-based Index in its campaign,
/// IndexTotal over all campaigns), its goal (targetItems: item sprite name to count), score
/// thresholds, limits and unlock requirements.
/// </summary>
public abstract class LevelConfigAbstract
{
	public Campaign Campaign;
	public int Index;
	public int IndexTotal;
	public int version = 1;
	public int patchVersion;
	public WinCondition winCondition = WinCondition.Scores;
	public Dictionary<string, int> targetItems = new Dictionary<string, int>();
	protected LevelRequirements requirements = new LevelRequirements();

	/// <summary>
	/// The score that earns the given star (1 to 3).
	/// </summary>
	public abstract float GetNeededScoreFor(int star);

	public abstract bool IsMoveLimit { get; }

	public abstract bool IsTimeLimit { get; }

	public LevelRequirements GetRequirements()
	{
		return requirements;
	}
}
