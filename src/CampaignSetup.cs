using System.Collections.Generic;

/// <summary>
/// How campaigns follow each other: in the order of the level list, the first unlocked from the
/// start, each later one after the one before it is completed and when its first level's
/// requirements fit.
/// </summary>
public class CampaignSetup
{
	public Campaign GetNextCampaign(Campaign campaign)
	{
		List<Campaign> order = The.campaigns.order;
		int i = order.IndexOf(campaign);
		return i >= 0 && i + 1 < order.Count ? order[i + 1] : Campaign.Undefined;
	}

	public bool IsUnlockedByDefault(Campaign campaign)
	{
		return The.campaigns.order.IndexOf(campaign) == 0;
	}

	public List<Campaign> GetCampaignRequirements(Campaign campaign)
	{
		List<Campaign> order = The.campaigns.order;
		int i = order.IndexOf(campaign);
		return i > 0 ? new List<Campaign> { order[i - 1] } : new List<Campaign>();
	}

	public LevelRequirements GetRequirements(Campaign campaign)
	{
		return ProgressLogic.GetRequirements(campaign, 1);
	}
}
