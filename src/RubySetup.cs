using System.Collections.Generic;

/// <summary>
/// Ruby prices, from the "rubySetup" part of settings.json: gold per ruby, rubies per star, the
/// gold packs and the star packs (stars, rubies).
/// </summary>
public class RubySetup
{
	public int RubiesToGoldRatio;
	public int StarToRubyRatio;
	public List<GoldPackConfig> GoldExchangeRates = new List<GoldPackConfig>();
	private Dictionary<int, int> starPacks = new Dictionary<int, int>();

	public List<KeyValuePair<int, int>> StarsExchangeRates
	{
		get { return new List<KeyValuePair<int, int>>(starPacks); }
	}

	/// <summary>
	/// Null for a pack not on sale.
	/// </summary>
	public GoldPackConfig GetGoldExchangeRate(GoldPack pack)
	{
		return GoldExchangeRates.Find(delegate(GoldPackConfig c) { return c.Pack == pack; });
	}

	/// <summary>
	/// The rubies of the pack of that many stars; 0 when there is none.
	/// </summary>
	public int GetStarsExchangeRate(int stars)
	{
		int rubies;
		starPacks.TryGetValue(stars, out rubies);
		return rubies;
	}
}
