public enum GoldPack
{
	Small,
	Medium,
	Big
}

/// <summary>
/// A gold pack sold for rubies.
/// </summary>
public class GoldPackConfig
{
	public GoldPack Pack;
	public int Ruby;
	public int Gold;

	/// <summary>
	/// The gold above what the rubies give at the plain ratio.
	/// </summary>
	public int GetBonusGold()
	{
		return Gold - Ruby * The.rubySetup.RubiesToGoldRatio;
	}
}
