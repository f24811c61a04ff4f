/// <summary>
/// A challenge taken from a ChallengeEvent: winning its target level while it runs (startFrom to
/// startTo, Unix milliseconds) gives its reward. valid is cleared when the server's event list no
/// longer has it.
/// </summary>
public class Challenge
{
	public bool valid = true;
	public int id;
	public Campaign campaign;
	public int targetLevel;
	public Reward reward;
	public long startFrom;
	public long startTo;

	public Challenge()
	{
	}

	public Challenge(Campaign campaign, int targetLevel, ChallengeEvent challengeEvent)
	{
		this.campaign = campaign;
		this.targetLevel = targetLevel;
		id = challengeEvent.id;
		reward = challengeEvent.reward;
		startFrom = challengeEvent.startFrom;
		startTo = challengeEvent.startTo;
	}

	public bool NotStarted()
	{
		return Utils.UnixTimeMillis() < startFrom;
	}

	public bool IsExpired()
	{
		return Utils.UnixTimeMillis() > startTo;
	}
}
