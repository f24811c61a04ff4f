/*
 * Central ad scheduler. SetConfig stores a VideoAdEvent per place name and builds the matching
 * provider by ad type, and ShowAd, IsReady and TimeLeft look both up by the place enum's string
 * form. Whether a place may show depends on the config's Active flag, a cooldown since the last
 * show, a per-level count, a per-day count and a show period. Show times, daily counts and the
 * next midnight are kept in PlayerPrefs, while the per-level count lives on the config object. The
 * Instance singleton creates a hidden persistent GameObject when none exists.
 */
#define USE_UNITY_AD
using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

public class UnityAdManager : MonoBehaviour {

	/// <summary>
	/// Last-shown time is keyed by the place name, while watched counts and midnight use the config
	/// id. A new config with another id therefore starts fresh daily counts but keeps the pending
	/// cooldown.
	/// </summary>
	private const string PREFS_LAST_SHOWN = "UnityAdsLastShown_{0}";
	private const string PREFS_WATCHED_TIMES = "UnityAdsWithId{0}WatchedTimes";
  private const string PREFS_MIDNIGHT = "UnityAdsMidnight_{0}";
	//general
	private static UnityAdManager instance;
	/// <summary>
	/// Both dictionaries are keyed by the place's string name, and lookups use place.ToString(), so
	/// the key given to SetConfig must equal the enum name.
	/// </summary>
	public Dictionary<string, VideoAdEvent> config = new Dictionary<string, VideoAdEvent>();
  public Dictionary<string, AbstractAdsProvider> adsProviders = new Dictionary<string, AbstractAdsProvider>();


  /// <summary>
  /// Fallback configs applied when the Facebook interstitial fails to load. Cooldown 0 means no
  /// wait, and showPeriod 2 lets every second counted check pass.
  /// </summary>
  internal VideoAdEvent defaultInterstitialEventLose = new VideoAdEvent {
    adType = AdType.AdMobInterstitial,
    cooldownSeconds = 0,
    eventType = SpecialEventType.VIDEO_AD,
    place = VideoAdsPlace.LoseLevelAuto.ToString(),
    rewardType = RewardType.RUBIES,
    showPeriod = 2
  };

  internal VideoAdEvent defaultInterstitialEventWin = new VideoAdEvent {
    adType = AdType.AdMobInterstitial,
    cooldownSeconds = 0,
    eventType = SpecialEventType.VIDEO_AD,
    place = VideoAdsPlace.WinLevelAuto.ToString(),
    rewardType = RewardType.RUBIES,
    showPeriod = 2
  };

  /// <summary>
  /// DateTime.Today is local, so this is the Unix time of the next local midnight.
  /// </summary>
  private static int NextMidnight() {
    return Utils.GetUnixTime(DateTime.Today.AddDays(1));
  }

  /// <summary>
  /// Also rolls the day over. Once the stored midnight has passed, it stores the next midnight,
  /// zeroes the watched count and returns false, so that day's limit is not applied.
  /// </summary>
  private static bool IsSameDay(VideoAdsPlace place) {
    if(GetMidnight(place) < Utils.GetUnixTime()) {
      SetMidnight(place);
      SetWatchedTimesToday(place, 0);
      return false;
    }
    return true;
  }

  private static void SetMidnight(VideoAdsPlace place) {
    VideoAdEvent cfg = GetConfig(place);
    if (cfg == null) {
      return;
    }
    PlayerPrefs.SetInt(string.Format(PREFS_MIDNIGHT, cfg.id), NextMidnight());
  }

  /// <summary>
  /// Without a config it returns the coming midnight, so callers get a time in the future. On first
  /// use it stores that midnight.
  /// </summary>
  private static int GetMidnight(VideoAdsPlace place) {
    VideoAdEvent cfg = GetConfig(place);
    if (cfg == null) {
      return NextMidnight();
    }
    string prefsName = string.Format(PREFS_MIDNIGHT, cfg.id);
    if (!PlayerPrefs.HasKey(prefsName)) {
      SetMidnight(place);
    }
    return PlayerPrefs.GetInt(prefsName);
  }
  
  private static int GetWatchedTimesToday(VideoAdsPlace place) {
    VideoAdEvent cfg = GetConfig(place);
    if (cfg == null) {
      return 0;
    }
    return PlayerPrefs.GetInt(string.Format(PREFS_WATCHED_TIMES, cfg.id));
  }

	private static void SetWatchedTimesToday(VideoAdsPlace place, int times) {
    VideoAdEvent cfg = GetConfig(place);
    if (cfg == null) {
      return;
    }
    PlayerPrefs.SetInt(string.Format(PREFS_WATCHED_TIMES, cfg.id), times);
	}  

	/// <summary>
	/// PlayerPrefs.GetInt gives 0 for a missing key, so a place that never showed has no cooldown
	/// pending.
	/// </summary>
	private static int GetLastShownAt(VideoAdsPlace place) {
		return PlayerPrefs.GetInt(string.Format(PREFS_LAST_SHOWN, place));
	}

	private static void SetLastShownAt(VideoAdsPlace place, int timestamp) {
		PlayerPrefs.SetInt(string.Format(PREFS_LAST_SHOWN, place), timestamp);
	}

  public static void Init(VideoAdEvent config) {
    Instance.InitInternal(config);
  }

	/// <summary>
	/// Init runs first, so the provider exists before the config is stored and the buttons are told
	/// to refresh. The coroutine refreshes them again when startTo passes.
	/// </summary>
	public static void SetConfig(string place, VideoAdEvent config) {
    Init(config);

    Instance.config[place] = config;
		Debug.Log ("Set new video ads config for " + place + " type:" + config.adType);
		if (VideoAdButton.onChangeVideoButtonState != null) {
			VideoAdButton.onChangeVideoButtonState();
		}
    Instance.StartCoroutine(Instance.AdsDisabledTimer(config));
	}

  /// <summary>
  /// startTo is in Unix milliseconds. A value 90,500 ms ahead gives a 90 second wait, and a past
  /// value refreshes at once.
  /// </summary>
  private IEnumerator AdsDisabledTimer(VideoAdEvent conf) {
    long seconds = (conf.startTo - Utils.UnixTimeMillis()) / 1000;
    if (seconds < 0) {
      OnAdsDisabled ();
      yield break;
    }

    yield return new WaitForSeconds (seconds);
    OnAdsDisabled ();
  }

  private void OnAdsDisabled() {
    if (VideoAdButton.onChangeVideoButtonState != null) {
      VideoAdButton.onChangeVideoButtonState();
    }
  }

  /// <summary>
  /// A place's provider is replaced whenever a config arrives for it. An unknown type logs an error
  /// and leaves any earlier provider in place.
  /// </summary>
  private void InitInternal(VideoAdEvent eventConfig) {
    AbstractAdsProvider adsProvider = null;
    switch (eventConfig.adType) {
    case AdType.AdMobAds:
      adsProvider = new AdmobAdsProvider();
      break;
    case AdType.AdMobInterstitial:
      adsProvider = new InterstitialAdmob();
      break;
    case AdType.UnityAds:
      adsProvider = new UnityAdsProvider();
      break;
    case AdType.ZenmerexHouseAds:
      adsProvider = new ZenmerexHouseAdsProvider();
      break;
    case AdType.FacebookInterstitial:
      adsProvider = new FacebookAdsProvider();
      break;
    case AdType.AdMobMediationInterstitial:
      adsProvider = new AdMobMediationInterstitial();
      break;
    default:
      Debug.LogError("Wrong ad type:" + eventConfig.adType);
      return;
    }

    adsProviders[eventConfig.place] = adsProvider;
    adsProvider.InitInternal(eventConfig, eventConfig.place);
  }

	/// <summary>
	/// Looks for a scene instance first, then creates a hidden GameObject that is kept across scene
	/// loads. Unity's null check also catches a destroyed instance.
	/// </summary>
	internal static UnityAdManager Instance {
		get {
			if (instance == null) 
				instance = (UnityAdManager)FindObjectOfType(typeof(UnityAdManager));

			if (!instance) { 
				GameObject go = new GameObject ();
				go.hideFlags = HideFlags.HideInHierarchy | HideFlags.HideInInspector;
				instance = go.AddComponent<UnityAdManager>();
				go.name = "UnityAdManager";
				DontDestroyOnLoad(go);
			}
			return instance;
		}
	}

	/// <summary>
	/// Places with no provider are skipped without a message.
	/// </summary>
	public static void TryPreloadAd (List<VideoAdsPlace> places) {
    foreach (var place in places) {
      if (!Instance.adsProviders.ContainsKey(place.ToString()))
      {
        continue;
      }
      Instance.adsProviders[place.ToString()].TryPreloadAd(place);
    }
	}	

  /// <summary>
  /// Returns false without calling onFinished when nothing is shown.
  /// </summary>
  public static bool ShowAd(VideoAdsPlace place, OnAdFinished onFinished) {
    return Instance.ShowAdInternal(place, onFinished);
  }

  public static void ShowAdWhenReady(VideoAdsPlace place, OnAdFinished onFinished) {
    Instance.ShowAdWhenReadyInternal(place, onFinished);
  }

  private void ShowAdWhenReadyInternal(VideoAdsPlace place, OnAdFinished onFinished) {
    StartCoroutine(ShowAdWhenReadyCoroutine(place, onFinished));
  }

  /// <summary>
  /// Grants the configured reward, reports the stat and returns the localized message. Without a
  /// config it grants nothing and returns an empty string. BOOSTER rewards need rewardName to be a
  /// SpellKind name, because Enum.Parse throws otherwise.
  /// </summary>
  public static string Reward(VideoAdsPlace place) {
    VideoAdEvent conf = GetConfig (place);
    if (conf == null) {
      Debug.LogError ("Could not reward: No config present for " + place);
      return String.Empty;
    }

    SpellKind kind = SpellKind.None;
    if (conf.rewardType == RewardType.BOOSTER) {
      kind = (SpellKind)Enum.Parse(typeof(SpellKind), conf.rewardName);
    }

    RewardHelper.Process (conf.rewardType, conf.rewardAmount, kind, ArtifactKind.None, 0);
    VideoAdRewardStat.Report (place, conf.rewardType, conf.rewardAmount, conf.rewardName);
    string rewardMsg = String.Empty;
    switch (conf.rewardType) {
    case RewardType.RUBIES:
      rewardMsg = String.Format(Localization.Get ("VideoWatchedDescrItem"), conf.rewardAmount, "[ruby]");
      break;
    case RewardType.GOLD:
      rewardMsg = String.Format(Localization.Get ("VideoWatchedDescrItem"), conf.rewardAmount, "[gold]");
      break;
    case RewardType.ITEM:
      rewardMsg = String.Format(Localization.Get ("VideoWatchedDescrItem"), conf.rewardAmount, "[gift]");
      break;
    case RewardType.LIFE:
      rewardMsg = String.Format(Localization.Get ("VideoWatchedDescrItem"), conf.rewardAmount, "[life]");
      break;
    case RewardType.STARS:
      rewardMsg = String.Format(Localization.Get ("VideoWatchedDescrItem"), conf.rewardAmount, "[star]");
      break;
    case RewardType.UNLIMITED_LIVES:
      rewardMsg = String.Format(Localization.Get ("VideoWatchedDescrItem"), conf.rewardAmount, "[addlife]");
      break;
    case RewardType.BOOSTER:
      rewardMsg = String.Format(Localization.Get ("VideoWatchedDescrItem"), conf.rewardAmount, conf.rewardName);
      break;
    default:
      rewardMsg = Localization.Get ("VideoWatchedDescr");
      break;
    }
    return rewardMsg;
  }

  private IEnumerator ShowAdWhenReadyCoroutine(VideoAdsPlace place, OnAdFinished onFinished) {
    // Waits frame by frame until the place's provider is ready, then shows the ad.
    if (!adsProviders.ContainsKey(place.ToString())) {
      // With no provider, onFinished is never invoked.
      yield break;
    }
    var adsProvider = adsProviders[place.ToString()];
    // This loop polls only the provider's own readiness. ShowAdInternal then applies the timer and
    // limits, and may still refuse.
    while (!adsProvider.IsReady(place)) {
      yield return null;
    }
    ShowAdInternal(place, onFinished);
  }

  private bool ShowAdInternal(VideoAdsPlace place, OnAdFinished onFinished) {
    Debug.Log("ShowAdInternal");
    if (!adsProviders.ContainsKey(place.ToString())) {
      Debug.Log("!adsProviders.ContainsKey(place.ToString()));");
      return false;
    }
    var adsProvider = adsProviders[place.ToString()];
    // IsReady with modify true raises timesShown once the level and day limits pass, even when the
    // period check then refuses. Repeated attempts therefore walk the show period forward.
    if (adsProvider == null || !IsReady(place, true)) {
      Debug.LogWarning("Ad not ready");
      return false;
    }
    if (adsProvider.IsShowing()) {
      Debug.LogWarning("Ad already showing");
      return false;
    }

    adsProvider.Show(this, place, onFinished);
    // The cooldown starts when the show is requested, not when the provider reports back.
    SetLastShownAt(place, Utils.GetUnixTime());
    return true;
  }

  /// <summary>
  /// Called from AdmobAdsProvider's show callback. It raises both the stored daily count and the
  /// config's timesShown.
  /// </summary>
  public void IncWatched(VideoAdsPlace place) {
    SetWatchedTimesToday(place, GetWatchedTimesToday(place) + 1);
		VideoAdEvent conf = GetConfig(place);
		if (conf != null) {
			conf.timesShown++;
		}
  }

  public static void DisableNGUI() {
    GuiBase.SetBlockedScreen();
  }

  public static void EnableNGUI() {
    GuiBase.SetUnBlockedScreen();
  }


  /// <summary>
  /// Time left until next ad showing
  /// </summary>
  public static int TimeLeft(VideoAdsPlace place) {
    VideoAdEvent conf = GetConfig(place);
    if (conf == null) {
      return 0;
    }
    int timeLeft;
    // When CheckLimit fails, the wait runs to the stored midnight; otherwise it is the rest of the
    // cooldown. With a cooldown of 300 and a show 120 seconds ago, it returns 180, and negative
    // results become 0.
    if (!CheckLimit(place, conf, false)) {
      timeLeft = GetMidnight(place) - Utils.GetUnixTime();
    } else {
      timeLeft = GetLastShownAt(place) + conf.cooldownSeconds - Utils.GetUnixTime();
    }
    Debug.Log("Time left until next Video Ad:" + timeLeft);
    return Mathf.Max(0, timeLeft);
  }

  public static VideoAdEvent GetConfig(VideoAdsPlace place) {
    if (Instance == null || Instance.config == null) {
      return null;
    }
    if (!Instance.config.ContainsKey(place.ToString())) {
      return null;
    }
    return Instance.config[place.ToString()];
  }
    
  /// <summary>
  /// ShowAdInternal passes modify true so the check also counts the attempt. With the default
  /// false, timesShown is not raised, though a new day still resets the daily count.
  /// </summary>
  public static bool IsReady(VideoAdsPlace place, bool modify = false) {
    // UnityEngine is already unloaded. unity bug.
    if (Instance == null || Instance.config == null) {
      return false;
    }

    if (!Instance.adsProviders.ContainsKey(place.ToString())) {
      return false;
    }

    var adsProvider = Instance.adsProviders[place.ToString()];

    if (!adsProvider.IsReady(place)) {
      return false;
    }

    if (!IsTimerReady(place, modify)) {
      Debug.Log("IsTimerReady(place) false");
      return false;
    }
    return true;
  }

	/// <summary>
	/// Needs a non-empty Unity game id in config and a stored config for the place. Provider
	/// readiness is not checked here.
	/// </summary>
	public static bool IsAdvertisementsEnabled(VideoAdsPlace place) {
	  // UnityEngine is already unloaded. unity bug.
		if (String.IsNullOrEmpty (The.config.unityVideoAdsGameId)) {
			return false;
		}

    if (Instance == null) {
      return false;
    }
    if (Instance.config == null) {
      return false;
    }
    return Instance.config.ContainsKey(place.ToString());
	}

	internal static bool IsTimerReady(VideoAdsPlace place, bool modify) {
    if (Instance == null) {
      return false;
    }
    return Instance.IsReadyInternal(place, modify);
  }

  private bool IsReadyInternal(VideoAdsPlace place, bool modify) {
    VideoAdEvent conf = GetConfig(place);
    if (conf == null) {
      Debug.Log("No config for:" + place);
      return false;
    }
    if (!conf.Active()) {
      Debug.Log("cfg.Active is false");
      return false;
    }
    // With cooldownSeconds 60 and a show at t=1000, the place stays blocked through t=1059 and is
    // ready from 1060.
    if (GetLastShownAt(place) + conf.cooldownSeconds > Utils.GetUnixTime()) {
      Debug.Log("GetLastShownAt(place) + cfg.cooldownSeconds > Utils.GetUnixTime()");
      return false;
    }

    if (!CheckLimit(place, conf, modify)) {
      Debug.Log("!CheckLimit(place, cfg)");
      return false;
    }

    return true;
  }

  /// <summary>
  /// Clears the per-level count for BeforeLose only. Other places keep theirs until ResetTimesShown
  /// is called for them.
  /// </summary>
  public static void OnGameStart() {
    ResetTimesShown(VideoAdsPlace.BeforeLose);
  }

  public static void ResetTimesShown(VideoAdsPlace place) {
    VideoAdEvent conf = GetConfig (place);
    if (conf != null) {
      conf.timesShown = 0;
    }
  }

  private static bool CheckLimitPerLevel(VideoAdsPlace place, VideoAdEvent cfg) {
    // limitAtOnce 0 means no per-level cap. With a cap of 2, the check fails once two attempts
    // have been counted.
    if (cfg.limitAtOnce != 0 && cfg.limitAtOnce <= cfg.timesShown) {
      return false;
    }
    return true;
  }

  private static bool CheckLimitPerDay(VideoAdsPlace place, VideoAdEvent cfg) {
    // limitPerDay 0 means unlimited. IsSameDay runs only when a limit is set, and on a new day it
    // resets the count and returns false, so the check passes.
    if (cfg.limitPerDay != 0 &&
        IsSameDay(place) &&
        GetWatchedTimesToday(place) >= cfg.limitPerDay) {
      return false;
    }
    return true;
  }

  private static bool CheckLimitPeriod(VideoAdEvent cfg) {
    // timesShown + 1 is tested because the count is raised after this check. With showPeriod 3,
    // counts 2, 5 and 8 pass, which is every third counted attempt.
    if (cfg.showPeriod > 0 && (cfg.timesShown + 1) % cfg.showPeriod != 0) {
      Debug.Log("if (cfg.timesShown % cfg.showPeriod != 0)");
      return false;
    }
    return true;
  }

  /// <summary>
  /// Level and day failures return before the count is raised. The period result is taken before
  /// raising and returned after, so a refused period check still advances the count when modify is
  /// true.
  /// </summary>
  private static bool CheckLimit(VideoAdsPlace place, VideoAdEvent cfg, bool modify) {
    if (!CheckLimitPerLevel(place, cfg)) {
      Debug.Log("CheckLimitPerLevel");
      return false;
    }
    if (!CheckLimitPerDay(place, cfg)) {
      Debug.Log("CheckLimitPerDay");
      return false;
    }
    bool limitPeriod = CheckLimitPeriod(cfg);

    if (modify) {
      cfg.timesShown++;
      Debug.Log("CheckLimit for " + place);
    }

    return limitPeriod;
  }

  public void OnApplicationPause(bool pause)
  {
    // Pause and resume reach each registered provider; AdmobAdsProvider, for example, pauses and
    // resumes Vungle.
    foreach(KeyValuePair<String, AbstractAdsProvider> kvp in adsProviders)
    {
      kvp.Value.OnApplicationPause (pause);
    }
  }


}
