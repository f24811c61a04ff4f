using UnityEngine;

/// <summary>
/// Grants rewards and words their amounts.
/// </summary>
public static class RewardHelper {

	/// <summary>
	/// Rubies, lives and unlimited lives go to the wealth, gold to the save, stars to the campaign
	/// as bought stars, an item as an artifact for artifactDuration seconds (0: for good) and a
	/// booster to the spell's count.
	/// </summary>
	public static void Process(RewardType rewardType, int amount, SpellKind spellKind, ArtifactKind artifactKind, int artifactDuration) {
		Debug.Log("Reward: " + amount + " " + rewardType);
		switch (rewardType) {
		case RewardType.RUBIES:
			Wealth.Add(WealthType.RUBIES, amount, TransactionType.Reward);
			break;
		case RewardType.LIFE:
			Wealth.Add(WealthType.LIVES, amount, TransactionType.Reward);
			break;
		case RewardType.UNLIMITED_LIVES:
			Wealth.Add(WealthType.UNLIMITED_LIVES, amount, TransactionType.Reward);
			break;
		case RewardType.GOLD:
			The.progress.AddGold(amount);
			Saves.SaveProgress();
			GuiBase.UpdateResourceListeners(ResourceType.Gold, "Reward");
			break;
		case RewardType.STARS:
			ProgressLogic.AssignBoughtStars(amount);
			Saves.SaveProgress();
			break;
		case RewardType.ITEM:
			ProgressLogic.AddArtifact(artifactKind, artifactDuration);
			break;
		case RewardType.BOOSTER:
			GlobalLogic.AddBoosterCount(spellKind, amount, false);
			break;
		}
	}

	/// <summary>
	/// The amount as a counter shows it: "x5", or the time of unlimited lives.
	/// </summary>
	public static string GetRewardAmount(RewardType rewardType, int amount) {
		if (rewardType == RewardType.UNLIMITED_LIVES) {
			return amount / 3600 + ":" + Utils.Format00(amount / 60 % 60);
		}
		return "x" + amount;
	}
}
