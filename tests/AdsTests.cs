/*
 * Tests the video ad manager by applying VIDEO_AD special events through Integration, then asking
 * UnityAdManager whether a place is ready, showing ads there and stepping EngineLoop so the
 * provider callbacks arrive. The constructor resets the engine loop and PlayerPrefs, initializes
 * Wealth and creates the Integration instance, and Dispose deactivates it and resets again, so
 * watch counts, cooldowns and limits start empty in every test. The Show helper turns one ShowAd
 * call into null when no ad could start, or otherwise the provider's result after three frames.
 * The "Game" collection keeps these tests from running in parallel with the others that share the
 * same global state.
 */
using System;
using System.Collections.Generic;
using GoogleMobileAds.Api;
using UnityEngine;
using Xunit;

/// <summary>
/// Job 6: video ad places configured from VIDEO_AD events, shown through their providers on the
/// engine loop, and the limits they rest on.
/// </summary>
[Collection("Game")]
public class AdsTests : IDisposable
{
	public AdsTests()
	{
		EngineLoop.Reset();
		PlayerPrefs.DeleteAll();
		Wealth.Init();
		Integration.CreateInstance();
	}

	public void Dispose()
	{
		Integration.Deactivate();
		EngineLoop.Reset();
		PlayerPrefs.DeleteAll();
	}

	/// <summary>
	/// Static, so ids keep growing across every test in the run and each event gets its own
	/// PlayerPrefs keys.
	/// </summary>
	static int lastId = 100;

	static VideoAdEvent Event(VideoAdsPlace place, AdType adType)
	{
		long now = Utils.UnixTimeMillis();
		// The window opens an hour (3600000 ms) before now and closes an hour after, so the event
		// is live when applied; it pays 5 rubies.
		return new VideoAdEvent
		{
			id = ++lastId,
			eventType = SpecialEventType.VIDEO_AD,
			place = place.ToString(),
			adType = adType,
			rewardType = RewardType.RUBIES,
			rewardAmount = 5,
			startFrom = now - 3600000,
			startTo = now + 3600000
		};
	}

	static VideoAdEvent Apply(VideoAdEvent e)
	{
		Integration.instance.ApplySpecialEvent(e);
		return e;
	}

	/// <summary>
	/// Returns null when ShowAd refuses to start; otherwise the callback must not have fired yet,
	/// and its value after three frames is returned.
	/// </summary>
	static bool? Show(VideoAdsPlace place)
	{
		bool? result = null;
		if (!UnityAdManager.ShowAd(place, ok => result = ok))
		{
			return null;
		}
		Assert.Null(result);
		EngineLoop.Run(3);
		return result;
	}

	[Fact]
	public void VideoAdEventShowsThroughItsProviderAndRewards()
	{
		long now = Utils.UnixTimeMillis();
		// The event goes through the JSON deserializer, with _t selecting VideoAdEvent; it sets a
		// 600 s cooldown, 15 views a day, and limitAtOnce and showPeriod at 0.
		Apply((VideoAdEvent)Boomlagoon.JSON.JsonObject.Deserialize("{\"_t\":\"VideoAdEvent\",\"id\":3,\"eventType\":\"VIDEO_AD\"," +
			"\"startFrom\":" + (now - 60000) + ",\"startTo\":" + (now + 60000) + ",\"place\":\"WorldMapAndShop\",\"rewardType\":\"RUBIES\"," +
			"\"rewardAmount\":5,\"cooldownSeconds\":600,\"adType\":\"UnityAds\",\"limitPerDay\":15,\"limitAtOnce\":0,\"showPeriod\":0}"));
		Assert.True(UnityAdManager.IsReady(VideoAdsPlace.WorldMapAndShop));

		Assert.True(Show(VideoAdsPlace.WorldMapAndShop));
		// The finished view is counted under a key built from the event id, 3 here.
		Assert.Equal(1, PlayerPrefs.GetInt("UnityAdsWithId3WatchedTimes"));
		// The 600 s cooldown started by the view now keeps the place shut.
		Assert.False(UnityAdManager.IsReady(VideoAdsPlace.WorldMapAndShop));

		int rubies = Wealth.Get(WealthType.RUBIES);
		string message = UnityAdManager.Reward(VideoAdsPlace.WorldMapAndShop);
		Assert.Equal(rubies + 5, Wealth.Get(WealthType.RUBIES));
		Assert.Contains("5", message);
		Assert.Contains("[ruby]", message);
	}

	[Fact]
	public void DatesOutsideTheEventKeepThePlaceShut()
	{
		VideoAdEvent e = Event(VideoAdsPlace.WorldMapAndShop, AdType.UnityAds);
		// With startTo equal to startFrom the window is empty, so the event never opens the place.
		e.startTo = e.startFrom;
		Apply(e);
		Assert.False(UnityAdManager.IsReady(VideoAdsPlace.WorldMapAndShop));
		Assert.Null(Show(VideoAdsPlace.WorldMapAndShop));
	}

	[Fact]
	public void CooldownBlocksAndTimeLeftCountsItDown()
	{
		VideoAdEvent e = Event(VideoAdsPlace.WorldMapAndShop, AdType.UnityAds);
		e.cooldownSeconds = 600;
		Apply(e);
		// Before any view no cooldown is running, so no time is left.
		Assert.Equal(0, UnityAdManager.TimeLeft(VideoAdsPlace.WorldMapAndShop));

		Assert.True(Show(VideoAdsPlace.WorldMapAndShop));
		// Right after a view almost the whole 600 s is left; the range allows a few seconds for
		// the test to run.
		Assert.InRange(UnityAdManager.TimeLeft(VideoAdsPlace.WorldMapAndShop), 595, 600);
		Assert.False(UnityAdManager.IsReady(VideoAdsPlace.WorldMapAndShop));
		Assert.Null(Show(VideoAdsPlace.WorldMapAndShop));
	}

	[Fact]
	public void LimitAtOnceHoldsUntilTheNextGame()
	{
		VideoAdEvent e = Event(VideoAdsPlace.BeforeLose, AdType.UnityAds);
		// limitAtOnce 1 allows a single view until OnGameStart clears the count.
		e.limitAtOnce = 1;
		Apply(e);
		Assert.True(Show(VideoAdsPlace.BeforeLose));
		Assert.False(UnityAdManager.IsReady(VideoAdsPlace.BeforeLose));

		UnityAdManager.OnGameStart();
		Assert.True(UnityAdManager.IsReady(VideoAdsPlace.BeforeLose));
	}

	[Fact]
	public void LimitPerDayResetsAfterMidnight()
	{
		VideoAdEvent e = Event(VideoAdsPlace.WorldMapAndShop, AdType.UnityAds);
		e.limitPerDay = 1;
		Apply(e);
		Assert.True(Show(VideoAdsPlace.WorldMapAndShop));
		Assert.False(UnityAdManager.IsReady(VideoAdsPlace.WorldMapAndShop));
		// Seconds from now to the next local midnight, when the daily limit ends; the range allows
		// a few seconds of drift.
		int toMidnight = (int)(DateTime.Today.AddDays(1) - DateTime.Now).TotalSeconds;
		Assert.InRange(UnityAdManager.TimeLeft(VideoAdsPlace.WorldMapAndShop), toMidnight - 5, toMidnight + 5);

		// Moving the stored midnight into the past makes IsReady roll the day over and reset the
		// watch count to 0.
		PlayerPrefs.SetInt("UnityAdsMidnight_" + e.id, Utils.GetUnixTime() - 1);
		Assert.True(UnityAdManager.IsReady(VideoAdsPlace.WorldMapAndShop));
		Assert.Equal(0, PlayerPrefs.GetInt("UnityAdsWithId" + e.id + "WatchedTimes"));
	}

	[Fact]
	public void ShowPeriodCountsAttemptsOnlyWhenAskedToModify()
	{
		VideoAdEvent e = Event(VideoAdsPlace.WinLevelAuto, AdType.UnityAds);
		e.showPeriod = 2;
		Apply(e);
		Assert.False(UnityAdManager.IsReady(VideoAdsPlace.WinLevelAuto));
		Assert.False(UnityAdManager.IsReady(VideoAdsPlace.WinLevelAuto));
		// With showPeriod 2, IsReady calls without true leave the count alone and stay false; this
		// call counts one attempt, so the next call is ready.
		Assert.False(UnityAdManager.IsReady(VideoAdsPlace.WinLevelAuto, true));
		Assert.True(UnityAdManager.IsReady(VideoAdsPlace.WinLevelAuto));
	}

	[Fact]
	public void UnknownAdTypeKeepsTheOldProvider()
	{
		Apply(Event(VideoAdsPlace.WorldMapAndShop, AdType.UnityAds));
		UnityAdManager manager = UnityEngine.Object.FindObjectOfType<UnityAdManager>();
		// adsProviders is keyed by the place's name as a string.
		AbstractAdsProvider provider = manager.adsProviders["WorldMapAndShop"];

		// AdType 99 matches no provider, so the place keeps its old provider and can still show.
		Apply(Event(VideoAdsPlace.WorldMapAndShop, (AdType)99));
		Assert.Same(provider, manager.adsProviders["WorldMapAndShop"]);
		Assert.True(Show(VideoAdsPlace.WorldMapAndShop));
	}

	[Fact]
	public void BoosterRewardIsGrantedByName()
	{
		VideoAdEvent e = Event(VideoAdsPlace.BeforeLose, AdType.UnityAds);
		e.rewardType = RewardType.BOOSTER;
		e.rewardName = "AddTime";
		e.rewardAmount = 2;
		Apply(e);
		// Booster rewards are written to the loaded progress; the finally clears The.progress so
		// later tests start without one.
		Saves.LoadSaveOrCreateNew();
		try
		{
			int boosters = Boosters();
			Assert.Contains("AddTime", UnityAdManager.Reward(VideoAdsPlace.BeforeLose));
			Assert.Equal(boosters + 2, Boosters());

			// Reward reads rewardName from the applied event each time it runs, so the changed
			// name takes effect and an unknown spell name throws.
			e.rewardName = "NoSuchSpell";
			Assert.Throws<ArgumentException>(() => UnityAdManager.Reward(VideoAdsPlace.BeforeLose));
		}
		finally
		{
			The.progress = null;
		}
	}

	static int Boosters()
	{
		pint count;
		// If there is no AddTime entry, count keeps its default value; it is converted to int on
		// return.
		The.progress.Boosters.TryGetValue(SpellKind.AddTime, out count);
		return count;
	}

	[Fact]
	public void AdMobInterstitialsTakeTheirUnitFromTheEventAndPlayToTheirEnd()
	{
		VideoAdEvent e = Event(VideoAdsPlace.LoseLevelAuto, AdType.AdMobInterstitial);
		// For AdMob interstitials the event's data becomes The.config.adUnitId; the finally puts
		// the old unit back for later tests.
		e.data = "unit-from-event";
		string unit = The.config.adUnitId;
		try
		{
			Apply(e);
			Assert.Equal("unit-from-event", The.config.adUnitId);

			// The preload and three frames let the interstitial load before it is shown.
			UnityAdManager.TryPreloadAd(new List<VideoAdsPlace> { VideoAdsPlace.LoseLevelAuto });
			EngineLoop.Run(3);
			Assert.True(Show(VideoAdsPlace.LoseLevelAuto));

			// A mediation interstitial at another place shows after two frames without its own
			// preload call.
			Apply(Event(VideoAdsPlace.WinLevelAuto, AdType.AdMobMediationInterstitial));
			EngineLoop.Run(2);
			Assert.True(Show(VideoAdsPlace.WinLevelAuto));
		}
		finally
		{
			The.config.adUnitId = unit;
		}
	}

	[Fact]
	public void AdMobRewardedVideoCountsTheViewAndPausesWithTheApp()
	{
		VideoAdEvent e = Apply(Event(VideoAdsPlace.BeforeLose, AdType.AdMobAds));
		EngineLoop.Run(2);
		// failToLoad is set only around this show and cleared in the finally, so later loads
		// succeed.
		RewardBasedVideoAd.failToLoad = true;
		try
		{
			Assert.True(Show(VideoAdsPlace.BeforeLose));
		}
		finally
		{
			RewardBasedVideoAd.failToLoad = false;
		}
		Assert.Equal(1, PlayerPrefs.GetInt("UnityAdsWithId" + e.id + "WatchedTimes"));

		EngineLoop.Run(3);
		// Closing early gives false to the callback, yet the view is still counted, which brings
		// the count to 2.
		RewardBasedVideoAd.closeEarly = true;
		try
		{
			Assert.False(Show(VideoAdsPlace.BeforeLose));
		}
		finally
		{
			RewardBasedVideoAd.closeEarly = false;
		}
		Assert.Equal(2, PlayerPrefs.GetInt("UnityAdsWithId" + e.id + "WatchedTimes"));

		List<string> log = new List<string>();
		Application.LogCallback record = (text, trace, type) => log.Add(text);
		Application.logMessageReceived += record;
		// Pausing the engine loop reaches the provider, which logs "Vungle paused"; the log
		// handler is attached only around the pause.
		EngineLoop.Pause(true);
		Application.logMessageReceived -= record;
		Assert.Contains("Vungle paused", log);
	}

	[Fact]
	public void FacebookFailingToLoadFallsBackToAdMobInterstitials()
	{
		VideoAdEvent e = Event(VideoAdsPlace.WinLevelAuto, AdType.FacebookInterstitial);
		e.data = "placement";
		Apply(e);
		// The Facebook placement fails to load, which moves both WinLevelAuto and LoseLevelAuto to
		// AdMob interstitials with showPeriod 2.
		AudienceNetwork.InterstitialAd.failToLoad = true;
		try
		{
			UnityAdManager.TryPreloadAd(new List<VideoAdsPlace> { VideoAdsPlace.WinLevelAuto });
			EngineLoop.Run(3);
		}
		finally
		{
			AudienceNetwork.InterstitialAd.failToLoad = false;
		}
		foreach (VideoAdsPlace place in new[] { VideoAdsPlace.WinLevelAuto, VideoAdsPlace.LoseLevelAuto })
		{
			Assert.Equal(AdType.AdMobInterstitial, UnityAdManager.GetConfig(place).adType);
			Assert.Equal(2, UnityAdManager.GetConfig(place).showPeriod);
		}
		UnityAdManager.TryPreloadAd(new List<VideoAdsPlace> { VideoAdsPlace.WinLevelAuto });
		EngineLoop.Run(3);
		bool? served = null;
		// With showPeriod 2 the first ShowAd only counts an attempt and refuses; the second shows,
		// and the callback gets true after three frames.
		Assert.False(UnityAdManager.ShowAd(VideoAdsPlace.WinLevelAuto, ok => served = ok));
		Assert.True(UnityAdManager.ShowAd(VideoAdsPlace.WinLevelAuto, ok => served = ok));
		EngineLoop.Run(3);
		Assert.True(served);
	}

	[Fact]
	public void ShowAdWhenReadyWaitsWhileTheProviderIsNotReady()
	{
		VideoAdEvent e = Apply(Event(VideoAdsPlace.BeforeLose, AdType.UnityAds));
		Apply(Event(VideoAdsPlace.WorldMapAndShop, AdType.UnityAds));
		Assert.True(UnityAdManager.ShowAd(VideoAdsPlace.WorldMapAndShop, ok => { }));

		bool? called = null;
		// Right after the WorldMapAndShop show the request is not served at once; ShowAdWhenReady
		// waits, and within three frames the ad plays and is counted once.
		UnityAdManager.ShowAdWhenReady(VideoAdsPlace.BeforeLose, ok => called = ok);
		Assert.Null(called);
		EngineLoop.Run(3);
		Assert.True(called);
		Assert.Equal(1, PlayerPrefs.GetInt("UnityAdsWithId" + e.id + "WatchedTimes"));
	}
}
