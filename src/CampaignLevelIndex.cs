/// <summary>
/// A level's place: its campaign and 1-based index.
/// </summary>
public class CampaignLevelIndex
{
	public Campaign campaign;
	public int levelIndex;

	/// <summary>
	/// Null when the campaign has no level of that index.
	/// </summary>
	public static CampaignLevelIndex ConstructValidLevelIndex(Campaign campaign, int levelIndex)
	{
		if (ProgressLogic.GetLevelConfig(campaign, levelIndex) == null)
		{
			return null;
		}
		return new CampaignLevelIndex { campaign = campaign, levelIndex = levelIndex };
	}
}
