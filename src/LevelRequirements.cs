/// <summary>
/// What unlocks a level: enough stars in total or enough keys sent by friends for it (either one
/// fits), or the ways the unlock popup's buttons take: waiting time seconds after the level
/// before it was completed, an artifact, a premium account. Nothing required means empty.
/// </summary>
public class LevelRequirements
{
	public int stars;
	public int keys;
	public int time;
	public ArtifactKind artifact;
	public bool vip;

	public bool IsEmpty()
	{
		return stars <= 0 && keys <= 0 && time <= 0 && artifact == ArtifactKind.None && !vip;
	}

	public bool IsKeys()
	{
		return keys > 0;
	}

	public int GetKeys()
	{
		return keys;
	}

	public bool Fits(LevelConfigAbstract level)
	{
		return Fits(level.Campaign, level.Index);
	}

	/// <summary>
	/// A campaign's requirements are measured on its first level.
	/// </summary>
	public bool Fits(Campaign campaign)
	{
		return Fits(campaign, 1);
	}

	private bool Fits(Campaign campaign, int index)
	{
		return IsEmpty()
		       || (stars > 0 && ProgressLogic.GetTotalStars() >= stars)
		       || (IsKeys() && ProgressLogic.GetKeys(campaign, index) >= keys);
	}
}
