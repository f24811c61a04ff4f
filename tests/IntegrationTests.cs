/*
 * Runs the game's Integration end to end against a GameServerHost started in-process on a loopback
 * port, driving coroutines and callbacks through EngineLoop and TestLoop.RunUntil. The constructor
 * resets the static game state the tests share (Integration, Auth, Saves, Friends, Wealth,
 * PlayerPrefs) and points the lobby settings at the host. Dispose puts back the settings and
 * callbacks the fields captured before any test changed them. Most tests start with StartAndLogIn
 * and then read save, auth and ad state, often through LevelsOnTheServer. The xUnit "Game"
 * collection keeps these tests from running in parallel with the popup tests, which share the same
 * statics.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

/// <summary>
/// Jobs 2, 3, 8 and 14 and the rubies exchange: Integration started on the engine loop against the
/// game's server stand-in, run in-process on a free port.
/// </summary>
[Collection("Game")]
public class IntegrationTests : IDisposable
{
	readonly GameServerHost server;
	readonly string address;
	/// <summary>
	/// Field initializers run before the constructor body, so these hold the lobby settings from
	/// before the constructor overwrites them; Dispose writes them back by index.
	/// </summary>
	readonly string[] settings = { The.setup.LobbyServersUrl, The.setup.LobbyServerAddress, The.config.lobbyServerAddress };
	/// <summary>
	/// Filled by Log from Application.logMessageReceived and searched by Logged; the lock keeps an
	/// Add and a Contains from overlapping.
	/// </summary>
	readonly List<string> log = new List<string>();
	/// <summary>
	/// The original callbacks, kept because several tests replace them with counters and Dispose
	/// must restore them.
	/// </summary>
	readonly Action<string> loginFailed = IntegrationCallbacks.OnLoginFailed;
	readonly Action gifts = IntegrationCallbacks.ShowGiftsAndBonusesPopup;
	readonly Action loadFromBackup = IntegrationCallbacks.OnLoadFromBackup;

	public IntegrationTests()
	{
		// Clears all static state before the host starts, so nothing left by an earlier test
		// reaches this one.
		EngineLoop.Reset();
		PlayerPrefs.DeleteAll();
		Integration.Deactivate();
		Integration.customPrices.Clear();
		Saves.isReady = false;
		Auth.isReady = false;
		Auth.loginData = null;
		Friends.currentGifts.Clear();
		Friends.ClearFriendsKeys();
		StatisticCollector.events.Clear();
		Wealth.Init();
		Application.logMessageReceived += Log;

		// Binding to port 0 lets the system pick a free port. The probe is stopped at once so that
		// GameServerHost can bind the same number.
		TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
		probe.Start();
		int port = ((IPEndPoint)probe.LocalEndpoint).Port;
		probe.Stop();
		server = GameServerHost.Start(port);
		address = "http://127.0.0.1:" + port + "/";
		The.setup.LobbyServersUrl = address + "lobby";
		The.setup.LobbyServerAddress = address;
		// Pointed at port 1 on purpose, so the first test can see Init replace it with the address
		// chosen from the lobby.
		The.config.lobbyServerAddress = "http://127.0.0.1:1/";
	}

	public void Dispose()
	{
		// Unsubscribed first, so teardown messages are not appended to a log that belongs to a
		// finished test.
		Application.logMessageReceived -= Log;
		Integration.Deactivate();
		EngineLoop.Reset();
		server.Stop();
		PlayerPrefs.DeleteAll();
		StoreSdk.paid = false;
		HTTP.Request.LogAllRequests = HTTP.Request.VerboseLogging = false;
		The.setup.levelOfStatistic = 0;
		The.setup.LobbyServersUrl = settings[0];
		The.setup.LobbyServerAddress = settings[1];
		The.config.lobbyServerAddress = settings[2];
		The.partnerSetup.SetPartner(PartnerKind.None);
		IntegrationCallbacks.OnLoginFailed = loginFailed;
		IntegrationCallbacks.ShowGiftsAndBonusesPopup = gifts;
		IntegrationCallbacks.OnLoadFromBackup = loadFromBackup;
		IntegrationCallbacks.ShowMergeDialog = null;
		IntegrationCallbacks.UpdateMergeDialog = null;
		PlayGamesSdk.account = KakaoSdk.account = AmazonSdk.account = null;
	}

	/// <summary>
	/// Keeps only the message text. The stack and log type are dropped because Logged compares
	/// exact strings.
	/// </summary>
	void Log(string text, string stack, LogType type)
	{
		lock (log)
		{
			log.Add(text);
		}
	}

	bool Logged(string text)
	{
		lock (log)
		{
			return log.Contains(text);
		}
	}


	void StartAndLogIn()
	{
		// Login is done only when all three conditions hold. The custom prices are checked too
		// because they arrive after authorization.
		Integration.Init();
		TestLoop.RunUntil(() => Saves.isReady && Auth.IsAuthorized() && Integration.customPrices.Count > 0);
	}

	/// <summary>
	/// Stores a new local save with the first levels completed.
	/// </summary>
	static void StoreSaveWithLevels(int count)
	{
		// Deleting the stored save makes LoadSaveOrCreateNew start from a fresh save. The loop
		// then completes levels 1 to count of the highest unlocked campaign, so count 4 gives a
		// total of 4.
		PlayerPrefs.DeleteKey("save");
		Saves.LoadSaveOrCreateNew();
		Campaign campaign = ProgressLogic.GetMaxUnlockedCampaign();
		for (int i = 1; i <= count; i++)
		{
			ProgressLogic.SetLevelCompleted(campaign, i, (int)ProgressLogic.GetLevelConfig(campaign, i).GetNeededScoreFor(1));
		}
		Saves.SaveProgress();
	}

	/// <summary>
	/// The completed levels of the save that the server keeps for the current login.
	/// </summary>
	static int LevelsOnTheServer()
	{
		GetSaveResponse kept = null;
		// The callback decodes the reply. kept stays null until it runs, which is what RunUntil
		// waits for.
		Server.SendPostRequest(new GetSaveRequest(), r => kept = WWWRequestEncoder.DecodeResponse(r, GetSaveResponse.Deserialize));
		TestLoop.RunUntil(() => kept != null);
		ProgressAbstract save = Saves.ReadSave(kept.save);
		// Returns -1 when the server's save cannot be read, which lets callers that wait for a
		// level count keep polling.
		return save == null ? -1 : ProgressLogic.GetTotalCompletedLevelsCount(save);
	}

	static UnityAdManager Ads()
	{
		// May return null until the integration has created the ad manager, so callers check for
		// null before reading config.
		return (UnityAdManager)Object.FindObjectOfType(typeof(UnityAdManager));
	}

	[Fact]
	public void InitPicksTheLobbyLogsInAndAppliesTheServersEventsAndPrices()
	{
		StartAndLogIn();

		Assert.Equal(address, The.config.lobbyServerAddress);
		Assert.IsType<ServerPaymentService>(The.paymentService);
		Assert.NotEmpty(Auth.GetClientUid());
		Assert.True(Integration.FastRefillActive());
		// The ad config arrives after login, so the test polls for a server key and then checks
		// that a key from the built-in config is absent.
		TestLoop.RunUntil(() => Ads() != null && Ads().config.ContainsKey("WorldMapAndShop"));
		Assert.False(Ads().config.ContainsKey("BeforeLose"));
		CustomPrice price = Assert.Single(Integration.customPrices);
		// This single custom price is the one the purchase test relies on, where Rubies2 is bought
		// as Rubies2Sale.
		Assert.Equal("Rubies2Sale", price.targetProductId);
		Assert.DoesNotContain(StatisticCollector.events, e => e.Contains("FailedToAuthorize"));
	}

	[Fact]
	public void WithoutTheServerAuthFailsAndTheBuiltInEventsApply()
	{
		// Stopping the host before Init makes the login fail. Init must still reach a ready state
		// and call OnLoginFailed exactly once.
		server.Stop();
		int failures = 0;
		IntegrationCallbacks.OnLoginFailed = s => failures++;
		Integration.Init();
		TestLoop.RunUntil(() => Saves.isReady);

		Assert.True(Auth.isReady);
		Assert.False(Auth.IsAuthorized());
		Assert.Equal(1, failures);
		Assert.Contains("Error|Warning|FailedToAuthorize|-1", StatisticCollector.events);
		// The built-in ad config has four entries, and WinLevelAuto uses AdMob interstitials.
		Assert.Equal(AdType.AdMobInterstitial, Ads().config["WinLevelAuto"].adType);
		Assert.Equal(4, Ads().config.Count);
		Assert.Empty(Integration.customPrices);
	}

	[Fact]
	public void ARememberedPartnerLoginSwitchesServiceAndWaitsForItsLogin()
	{
		// SetLogin records Facebook as the remembered partner. Clearing currentAuth and isReady
		// makes Init start as if on a fresh launch with that login remembered.
		Auth.SetLogin(new LoginData(new LoginToken()), PartnerKind.Facebook);
		Auth.currentAuth = null;
		Auth.isReady = false;
		StartAndLogIn();

		Assert.IsType<FacebookPlugin>(The.paymentService);
		Assert.False(Auth.HasLogedInWithPartner());
		Assert.True(Logged("Facebook: no partner account"));
	}

	[Fact]
	public void ALostSaveComesBackFromTheServer()
	{
		StoreSaveWithLevels(4);
		StartAndLogIn();
		TestLoop.RunUntil(() => LevelsOnTheServer() == 4);

		// A fresh local store on the same device.
		string device = DeviceUniqueIdentifier.Get();
		Integration.Deactivate();
		EngineLoop.Reset();
		PlayerPrefs.DeleteAll();
		PlayerPrefs.SetString("DeviceUniqueIdentifier", device);
		Saves.isReady = false;
		int restored = 0;
		IntegrationCallbacks.OnLoadFromBackup = () => restored++;
		StartAndLogIn();
		// OnLoadFromBackup fires once the backup is applied. After that the in-memory progress,
		// the stored save and the server all show the 4 levels.
		TestLoop.RunUntil(() => restored == 1);
		Assert.Equal(4, ProgressLogic.GetTotalCompletedLevelsCount(The.progress));
		Assert.Equal(4, ProgressLogic.GetTotalCompletedLevelsCount(Saves.LoadSave(false)));
		Assert.Equal(4, LevelsOnTheServer());
	}

	[Fact]
	public void APartnerLoginMergesTheSavesAndShowsLeaderboards()
	{
		StartAndLogIn();
		PlayGamesSdk.account = "g-player";
		Action<string, string, Action, Action> dialog = null;
		string[] shown = null;
		string user = null;
		// Wraps dialog so every merge prompt records its two texts in shown. dialog is reassigned
		// before each step, and the closure reads the current value.
		Action<string, string, Action, Action> ask = (local, account, merge, reject) => { shown = new[] { local, account }; dialog(local, account, merge, reject); };
		IntegrationCallbacks.ShowMergeDialog = ask;
		IntegrationCallbacks.UpdateMergeDialog = id => user = id;
		// Each login stores a local save with the given levels and clears currentAuth so
		// SwitchPaymentSystem must log in again. It also resets shown, so a null afterwards means
		// no merge prompt appeared.
		Action<int, PartnerKind> login = (levels, partner) =>
		{
			StoreSaveWithLevels(levels);
			Auth.currentAuth = null;
			shown = null;
			Integration.SwitchPaymentSystem(partner);
			TestLoop.RunUntil(Auth.IsAuthorized);
		};

		// An account with no save takes the local one.
		login(3, PartnerKind.GooglePlus);
		TestLoop.RunUntil(() => LevelsOnTheServer() == 3);
		// The first account has no save, so the local 3-level save is uploaded without a prompt.
		Assert.Null(shown);

		// Another save: the merge request takes the account's.
		dialog = (local, account, merge, reject) => merge();
		login(1, PartnerKind.GooglePlus);
		TestLoop.RunUntil(() => shown != null);
		Assert.Equal("g-player", user);
		// The prompt texts end in ";" and the level count: the local save has 1 and the account
		// has 3. Merging keeps the account's 3.
		Assert.EndsWith(";1", shown[0]);
		Assert.EndsWith(";3", shown[1]);
		Assert.Equal(3, ProgressLogic.GetTotalCompletedLevelsCount(Saves.LoadSave(false)));

		// The reject sends the local one to the account.
		dialog = (local, account, merge, reject) => reject();
		// Rejecting the merge uploads the local 4-level save over the account's 3.
		login(4, PartnerKind.GooglePlus);
		TestLoop.RunUntil(() => LevelsOnTheServer() == 4);
		Assert.Equal(4, ProgressLogic.GetTotalCompletedLevelsCount(The.progress));

		// Without a dialog the better save is kept.
		IntegrationCallbacks.ShowMergeDialog = null;
		// With no dialog callback, a local 2 against the account's 4 keeps the 4 without asking.
		login(2, PartnerKind.GooglePlus);
		TestLoop.RunUntil(() => ProgressLogic.GetTotalCompletedLevelsCount(The.progress) == 4);
		Assert.Equal(4, ProgressLogic.GetTotalCompletedLevelsCount(Saves.LoadSave(false)));

		Assert.True(Integration.EnabledLeaderboards());
		Integration.ShowLeaderboard(Campaign.FirstCampaign, 3);
		Assert.Equal("FirstCampaign_3", PlayGamesSdk.shownLeaderboard);

		// A start with the login remembered offers the account's save, which the older local one
		// never overwrites.
		StoreSaveWithLevels(1);
		Integration.Deactivate();
		EngineLoop.Reset();
		IntegrationCallbacks.ShowMergeDialog = ask;
		dialog = (local, account, merge, reject) => merge();
		StartAndLogIn();
		TestLoop.RunUntil(() => shown != null);
		Assert.EndsWith(";1", shown[0]);
		Assert.Equal(4, ProgressLogic.GetTotalCompletedLevelsCount(The.progress));
		Assert.Equal(4, LevelsOnTheServer());

		// Kakao and Amazon accounts with no save take the local one.
		KakaoSdk.account = "k-player";
		AmazonSdk.account = "a-player";
		// Kakao and Amazon accounts are new, so each takes the 2-level local save without a merge.
		foreach (PartnerKind partner in new[] { PartnerKind.Kakao, PartnerKind.Amazon })
		{
			login(2, partner);
			TestLoop.RunUntil(() => LevelsOnTheServer() == 2);
		}
	}

	[Fact]
	public void SecondInitReplaysAndDeactivateResets()
	{
		StartAndLogIn();
		int shown = 0;
		IntegrationCallbacks.ShowGiftsAndBonusesPopup = () => shown++;
		// A second Init on a running integration replays the gifts popup right away, without any
		// engine frames.
		Integration.Init();
		Assert.Equal(1, shown);

		Integration.Deactivate();
		// Deactivate drops the instance and the login together.
		Assert.Null(Integration.instance);
		Assert.False(Auth.IsAuthorized());
	}

	[Fact]
	public void PingDeliversBonusesGiftsAndSignalLevelAndOverloadTurnsOnLightMode()
	{
		StartAndLogIn();
		int shown = 0;
		IntegrationCallbacks.ShowGiftsAndBonusesPopup = () => shown++;
		// Queued in this order so that whichever pings they come by, the gifts come last.
		server.SetSignalLevel(GlobalSetup.deviceID, 10);
		server.QueueBonus(GlobalSetup.deviceID, "Ruby", 7);
		server.QueueGift(GlobalSetup.deviceID, "UNLOCK_ACCEPTED", "TEST_FRIEND");
		server.QueueGift(GlobalSetup.deviceID, "LIFE", "TEST_OTHER");
		TestLoop.RunUntil(() => Friends.GiftCount() == 2);

		Bonus bonus = Assert.Single(Auth.loginData.bonuses);
		Assert.Equal(BonusKind.Ruby, bonus.kind);
		Assert.Equal(7, bonus.amount);
		Assert.Equal(1, shown);
		Assert.Equal(GiftType.LIFE, Friends.currentGifts[1].type);
		FriendInfo key = Assert.Single(Friends.ListFriendsKeys());
		Assert.Equal("TEST_FRIEND", key.id);
		// Signal level 10 from the server sets levelOfStatistic and turns on logging of all
		// requests.
		Assert.Equal(10, The.setup.levelOfStatistic);
		Assert.True(HTTP.Request.LogAllRequests);

		// An overloaded server turns on light mode. After the overload clears, light mode stays on
		// for at least 600 seconds of game time.
		server.overloaded = true;
		TestLoop.RunUntil(() => Logged("LightMode active"));
		server.overloaded = false;
		float start = Time.time;
		TestLoop.RunUntil(() => Logged("LightMode inactive"));
		Assert.True(Time.time - start >= 600f);
	}

	[Fact]
	public void EachPartnerKeepsTheFormerServiceWhichLogsInWithoutAPartnerAccount()
	{
		StartAndLogIn();
		string uid = Auth.GetClientUid();
		foreach (PartnerKind partner in new[] { PartnerKind.Facebook, PartnerKind.GooglePlus, PartnerKind.Kakao, PartnerKind.Amazon })
		{
			// Clearing currentAuth forces a new login per partner. Without partner accounts the
			// uid stays the same and leaderboards stay off.
			Auth.currentAuth = null;
			Integration.SwitchPaymentSystem(partner);
			TestLoop.RunUntil(Auth.IsAuthorized);
			Assert.Equal(uid, Auth.GetClientUid());
			Assert.False(Integration.EnabledLeaderboards());
		}

		Assert.IsType<AmazonPaymentService>(The.paymentService);
		// Five services: the server service from the login plus the four partners, each added
		// beside the former ones.
		Assert.Equal(5, Integration.instance.GetComponents<PaymentServiceAbstract>().Length);
		Integration.ReportCampaignCompleted(Campaign.FirstCampaign);
		Assert.Contains("Campaign|FirstCampaign|Completed|-1", StatisticCollector.events);
		// Using up one life means the lives are not full. NotifyWhenLivesFull(true) then schedules
		// nothing, while false schedules exactly one notification.
		Assert.True(Wealth.Consume(WealthType.LIVES, 1, TransactionType.Reward));
		Integration.NotifyWhenLivesFull(true);
		Assert.Empty(Notifications.scheduled);
		Integration.NotifyWhenLivesFull(false);
		Assert.Single(Notifications.scheduled);
	}

	[Fact]
	public void CheatsReplaceTheServiceWithAnAccountOfTheirOwnAndBuyNothing()
	{
		StartAndLogIn();
		string uid = Auth.GetClientUid();
		Integration.SwitchPaymentSystem(PartnerKind.Cheats);
		Auth.currentAuth = null;
		// Waits until the Cheats service has replaced every other service and logged in with an
		// account of its own.
		TestLoop.RunUntil(() => Auth.IsAuthorized() && Integration.instance.GetComponents<PaymentServiceAbstract>().Length == 1);

		Assert.NotEqual(uid, Auth.GetClientUid());
		Assert.True(Auth.HasLogedInWithPartner());
		StoreSdk.paid = true;
		StoreSdk.purchases.Clear();
		Payments.Purchase(PurchaseKind.Rubies1);
		Assert.Empty(StoreSdk.purchases);
	}

	[Fact]
	public void PurchasesAreGrantedOnlyWhenPaidAndUseTheCustomPrice()
	{
		StartAndLogIn();
		StoreSdk.purchases.Clear();
		// Not paid yet, so the purchase grants no rubies, although the SDK still records the
		// request.
		Payments.Purchase(PurchaseKind.Rubies2);
		Assert.Equal(0, Wealth.Get(WealthType.RUBIES));

		StoreSdk.paid = true;
		Payments.Purchase(PurchaseKind.Rubies2);
		Payments.Purchase(PurchaseKind.Premium);
		// Both Rubies2 requests go out as Rubies2Sale because of the custom price, but only the
		// paid one adds rubies: 50.
		Assert.Equal(new[] { "Rubies2Sale", "Rubies2Sale", "Premium" }, StoreSdk.purchases);
		Assert.Equal(50, Wealth.Get(WealthType.RUBIES));
		Assert.True(Wealth.IsPremiumAccount());
		Assert.True(Wealth.IsNoAdsAccount());
	}

	[Fact]
	public void RubiesExchangesNeedEnoughRubies()
	{
		StartAndLogIn();
		Campaign campaign = ProgressLogic.GetMaxUnlockedCampaign();
		// Level 1 is completed before any exchange, then the balance is topped up to 40 rubies.
		ProgressLogic.SetLevelCompleted(campaign, 1, (int)ProgressLogic.GetLevelConfig(campaign, 1).GetNeededScoreFor(1));
		Wealth.Add(WealthType.RUBIES, 40, TransactionType.Reward);
		int gold = The.progress.GetCurrentGold();

		Assert.True(Integration.ConvertRubies(2));
		Assert.Equal(gold + 2 * The.rubySetup.RubiesToGoldRatio, The.progress.GetCurrentGold());
		GoldPackConfig pack = The.rubySetup.GoldExchangeRates[0];
		Assert.True(Integration.ConvertRubiesToGold(pack.Pack));
		Assert.Equal(gold + 2 * The.rubySetup.RubiesToGoldRatio + pack.Gold, The.progress.GetCurrentGold());
		int stars = ProgressLogic.GetTotalStars();
		Assert.True(Integration.ConvertRubiesToStars(2 * The.rubySetup.StarToRubyRatio));
		Assert.Equal(stars + 2, ProgressLogic.GetTotalStars());
		// 40 minus the 2 rubies turned into gold, the gold pack's ruby price, and the rubies spent
		// on 2 stars.
		int left = 40 - 2 - pack.Ruby - 2 * The.rubySetup.StarToRubyRatio;
		Assert.Equal(left, Wealth.Get(WealthType.RUBIES));

		// Each refused exchange, including one of zero rubies, returns false and leaves the
		// balance at left.
		Assert.False(Integration.ConvertRubies(left + 1));
		Assert.False(Integration.ConvertRubiesToStars(left + 1));
		Assert.False(Integration.ConvertRubiestoStarsWithBonus(The.rubySetup.StarsExchangeRates[0].Key));
		Assert.False(Integration.ConvertRubies(0));
		Assert.Equal(left, Wealth.Get(WealthType.RUBIES));
	}

	[Fact]
	public void FakeFriendsSyncTheTestAccountsWithTheirScores()
	{
		StartAndLogIn();
		Integration.StartCoroutine(Integration.FakeFriends());
		// FakeFriends fills exactly 10 friends, each with FirstCampaign level scores. FakeAuth
		// fills 10 again after the list is emptied.
		TestLoop.RunUntil(() => Friends.friends.Count == 10);

		Assert.All(Friends.friends, f => Assert.NotEmpty(f.friendInfoResponse.campaigns.levels[Campaign.FirstCampaign].levelScores));
		Friends.friends = new List<FriendInfo>();
		Integration.StartCoroutine(Integration.FakeAuth());
		TestLoop.RunUntil(() => Friends.friends.Count == 10);
	}

	[Fact]
	public void LivesRefillByPeriod()
	{
		Assert.True(Wealth.Consume(WealthType.LIVES, 2, TransactionType.Reward));
		// Moves the refill start back 5400 seconds (3 × 1800), which is enough for
		// CheckAndGiveLives to return both consumed lives.
		PlayerPrefs.SetInt("WealthLifeRefillFrom", Utils.GetUnixTime() - 3 * 1800);
		Wealth.CheckAndGiveLives();
		Assert.Equal(Wealth.MaxLives, Wealth.Get(WealthType.LIVES));
	}

	[Fact]
	public void ServerErrorsThrowAndUnknownTypesAreRefused()
	{
		StartAndLogIn();
		WWWRequest answer = null;
		// A session the server does not know makes the reply decode into an ErrorException
		// carrying NotAuthorized.
		Auth.currentAuth.session = "expired";
		Server.SendPostRequest(GetStarsRequest.GetGetStarsRequest(), r => answer = r);
		TestLoop.RunUntil(() => answer != null);

		Assert.Equal("NotAuthorized", Assert.Throws<ErrorException>(() => WWWRequestEncoder.DecodeResponse(answer, GetStarsResponse.Deserialize)).error);
		// A JSON object whose _t names a type the deserializer does not accept raises
		// FormatException.
		Assert.Throws<FormatException>(() => Boomlagoon.JSON.JsonObject.Deserialize("{\"_t\":\"Integration\"}"));
	}
}
