public enum AdType {
	UnityAds,
	AdMobAds,
	AdMobInterstitial,
	AdMobMediationInterstitial,
	FacebookInterstitial,
	ZenmerexHouseAds
}

public enum VideoAdsPlace {
	BeforeLose,
	WorldMapAndShop,
	WinLevelAuto,
	LoseLevelAuto
}

/// <summary>
/// A VIDEO_AD special event: the place's ad network, its reward and its limits. 0 turns a limit
/// off; limitAtOnce caps the views per level, limitPerDay the views per day, and showPeriod lets
/// every showPeriod-th attempt through.
/// </summary>
public class VideoAdEvent : SpecialEvent {
	public AdType adType;
	public string data;
	public RewardType rewardType;
	public string rewardName;
	public int rewardAmount;
	public int cooldownSeconds;
	public int limitPerDay;
	public int limitAtOnce;
	public int showPeriod;
	/// <summary>
	/// Counted in play, not read from the event.
	/// </summary>
	public int timesShown;
}
