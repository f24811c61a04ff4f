/// <summary>
/// An ITEM_BONUS special event: a challenge to win the level that many levels past the player's
/// highest unlocked one, for a reward.
/// </summary>
public class ChallengeEvent : SpecialEvent
{
	public int levels;
	public Reward reward;
}
