using System.Collections.Generic;

/// <summary>
/// Scores of a player's completed levels, by campaign.
/// </summary>
public class LevelsStatus
{
	public Dictionary<Campaign, CampaignInfo> levels;
}
