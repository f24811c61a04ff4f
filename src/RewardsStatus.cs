public enum BonusKind
{
	Gold,
	Ruby,
	Life,
	Stars,
	Artifact
}

/// <summary>
/// The save's state of a kind of bonus; a kind with none yet gets an empty one.
/// </summary>
public class RewardsStatus
{
	public static RewardsStatus GetEmpty()
	{
		return new RewardsStatus();
	}
}
