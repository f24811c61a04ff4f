using System.Collections.Generic;

/// <summary>
/// A campaign's best scores by level index and the highest completed index.
/// </summary>
public class CampaignInfo
{
	public Dictionary<int, int> levelScores;
	public int lastLevel;
}
