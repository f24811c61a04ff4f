using System.Collections.Generic;

/// <summary>
/// The levels of each campaign, in play order, as AllLevels loads them.
/// </summary>
public class Campaigns
{
	internal readonly Dictionary<Campaign, List<LevelConfigAbstract>> levels = new Dictionary<Campaign, List<LevelConfigAbstract>>();
	internal readonly List<Campaign> order = new List<Campaign>();

	public IEnumerable<Campaign> GetCampaigns()
	{
		return order;
	}

	public IEnumerable<LevelConfigAbstract> GetLevels(Campaign campaign)
	{
		return Get(campaign);
	}

	public IEnumerable<LevelConfigAbstract> GetAllLevels()
	{
		foreach (Campaign campaign in order)
		{
			foreach (LevelConfigAbstract level in levels[campaign])
			{
				yield return level;
			}
		}
	}

	public int GetLevelCount(Campaign campaign)
	{
		return Get(campaign).Count;
	}

	/// <summary>
	/// The level of the 1-based index, or null; every caller asks quietly.
	/// </summary>
	public LevelConfigAbstract GetLevelByIndex(Campaign campaign, int index, bool quiet)
	{
		List<LevelConfigAbstract> list = Get(campaign);
		return index >= 1 && index <= list.Count ? list[index - 1] : null;
	}

	private List<LevelConfigAbstract> Get(Campaign campaign)
	{
		List<LevelConfigAbstract> list;
		return levels.TryGetValue(campaign, out list) ? list : new List<LevelConfigAbstract>();
	}
}
