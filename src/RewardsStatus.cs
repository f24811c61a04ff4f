public enum BonusKind
{
	Gold,
	Ruby,
	Life,
	Stars,
	Artifact
}

/// <summary>
/// How often a kind of bonus was collected, and when last (unix seconds).
/// </summary>
public class RewardsStatus
{
	public int collected;
	public int lastCollectedAt;

	public static RewardsStatus GetEmpty()
	{
		return new RewardsStatus();
	}
}
