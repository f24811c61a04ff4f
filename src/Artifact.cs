public enum ArtifactKind
{
	None,
	DoubleGold,
	ExtraMoves
}

/// <summary>
/// An item the player holds; one with a positive duration (seconds) expires that long after it
/// was given.
/// </summary>
public class Artifact
{
	public ArtifactKind ArtifactKind;
	public int level;
	public int duration;
	public int createdAt;

	public Artifact()
	{
	}

	public Artifact(ArtifactKind artifactKind, int level, int duration)
	{
		ArtifactKind = artifactKind;
		this.level = level;
		this.duration = duration;
		createdAt = Utils.GetUnixTime();
	}

	public bool CanExpire()
	{
		return duration > 0;
	}

	public bool IsExpired()
	{
		return Utils.GetUnixTime() >= createdAt + duration;
	}
}
