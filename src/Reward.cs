using System;

public enum RewardType {
	RUBIES,
	GOLD,
	ITEM,
	LIFE,
	STARS,
	UNLIMITED_LIVES,
	BOOSTER
}

/// <summary>
/// One reward of an offer: what is granted and how much.
/// </summary>
[Serializable]
public class Reward {
	public RewardType rewardType;
	public int amount;

	public void Process() {
		RewardHelper.Process(rewardType, amount, SpellKind.None, ArtifactKind.None, 0);
	}
}
