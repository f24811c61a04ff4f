/*
 * Reads levels.json into per-campaign level lists, numbers every level, and rebuilds the shared
 * campaign order, level lists and level counts.
 */
using System.Collections.Generic;
using LitJson;

/// <summary>
/// Loads the level list, levels.json beside the game: each campaign's levels in order.
/// </summary>
public static class AllLevels
{
	public static void InitializeLevels()
	{
		Dictionary<Campaign, List<LevelConfig>> data = Utils.FromJson<Dictionary<Campaign, List<LevelConfig>>>(
			JsonMapper.ToObject(Utils.ReadDataFile("levels.json")));
		List<Campaign> order = new List<Campaign>(data.Keys);
		// The sorted campaign order, not the file order, decides IndexTotal.
		order.Sort();
		The.campaigns.order.Clear();
		The.campaigns.levels.Clear();
		The.config.levelCountDict.Clear();
		int total = 0;
		foreach (Campaign campaign in order)
		{
			List<LevelConfigAbstract> levels = new List<LevelConfigAbstract>();
			foreach (LevelConfig level in data[campaign])
			{
				level.Campaign = campaign;
				// Index restarts at 1 in each campaign while IndexTotal keeps counting, so 3 then
				// 2 levels get totals 1-3, then 4-5.
				level.Index = levels.Count + 1;
				level.IndexTotal = ++total;
				levels.Add(level);
			}
			The.campaigns.order.Add(campaign);
			The.campaigns.levels[campaign] = levels;
			The.config.levelCountDict[campaign] = levels.Count;
		}
	}
}
