using UnityEngine;

/// <summary>
/// Reports each reward granted for a watched video to the game's statistics.
/// </summary>
public static class VideoAdRewardStat {
	public static void Report(VideoAdsPlace place, RewardType rewardType, int amount, string rewardName) {
		string reward = string.IsNullOrEmpty(rewardName) ? rewardType.ToString() : rewardType + ":" + rewardName;
		Debug.Log("Video reward at " + place + ": " + amount + " " + reward);
		StatisticCollector.SendEventHit("VideoAdReward", place.ToString(), reward, amount);
	}
}
