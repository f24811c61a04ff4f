/*
 * Opens the game's popups through their static ShowPopup methods, after registering prefabs built
 * by PrefabBuilder in PrefabLibrary. It clicks their controls by sending NGUI OnClick through
 * UICamera.Notify and steps EngineLoop so the handlers and any follow-up popups run. Clean runs in
 * both the constructor and Dispose: it resets the shared statics and empties PopupManager's
 * private registries by reflection so each test registers its own prefabs. Dispose also restores
 * the login-button callback, the payment service and a 1280×720 screen, because some tests change
 * them. Popups are found in the scene with Shown, which matches the exact type among the active
 * children of the popup parent.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>
/// Jobs 4, 5 and 9 to 13: the first commit's popups opened as the game opens them, from prefabs
/// registered in the prefab library, clicked through their NGUI events on the engine loop.
/// </summary>
[Collection("Game")]
public class PopupTests : IDisposable
{
	/// <summary>
	/// Captured before any test runs, so Dispose can undo the replacement made by the login popup
	/// test.
	/// </summary>
	private readonly Action syncLoginButtons = IntegrationCallbacks.SyncAllLoginButtons;

	public PopupTests()
	{
		Clean();
		// A fresh Integration instance and save for each test, because popups read progress and
		// wealth from them.
		Integration.CreateInstance();
		Saves.LoadSaveOrCreateNew();
	}

	public void Dispose()
	{
		Clean();
		Integration.instance = null;
		IntegrationCallbacks.SyncAllLoginButtons = syncLoginButtons;
		The.setup.fakeFriendsForced = false;
		The.paymentService = null;
		Screen.width = 1280;
		Screen.height = 720;
		GuiBase.ResizeScreen();
	}

	/// <summary>
	/// The popups and preloadedPopups registries are private statics of PopupManager. Clearing them
	/// makes the next lookup use only the prefabs this test registers.
	/// </summary>
	private static void Clean()
	{
		EngineLoop.Reset();
		PlayerPrefs.DeleteAll();
		Wealth.Init();
		Registry("popups").Clear();
		Registry("preloadedPopups").Clear();
		Auth.currentAuth = null;
		Friends.friends = new List<FriendInfo>();
		Friends.currentGifts = new List<GiftResponse>();
		Friends.ClearFriendsKeys();
		GuiBase.shownGiftPopupsList.Clear();
		StatisticCollector.events.Clear();
		StoreSdk.purchases.Clear();
	}

	private static IDictionary Registry(string name)
	{
		// Reads a private static field by name. GetField returns null for an unknown name, so a
		// mistyped name fails here with a NullReferenceException.
		return (IDictionary)typeof(PopupManager).GetField(name, BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
	}

	/// <summary>
	/// Empties the one-time registry and fills it with a prefab of each type.
	/// </summary>
	private static void Register(params Type[] types)
	{
		// Clearing the registry is what lets this Add take effect. Without it, a second Add is
		// ignored, as the registry test shows with TutorialPopup.
		Registry("popups").Clear();
		PrefabLibrary.Add(new List<PrefabConfig> { PrefabBuilder.BuildConfig(types) });
	}

	private static T Prefab<T>() where T : IngamePopup
	{
		// Returns the registered prefab itself, so changes to it show up in every popup later
		// opened from it. The reward-panels test depends on this.
		return (T)PopupManager.GetPopup(typeof(T));
	}

	/// <summary>
	/// The popup of exactly type T showing under the popup parent, or null.
	/// </summary>
	private static T Shown<T>() where T : IngamePopup
	{
		// Without includeInactive, GetComponentsInChildren skips inactive objects, so hidden
		// preloaded popups count as not shown. The exact type match also leaves out subclasses of
		// T.
		return GuiBase.GetPopupParent().GetComponentsInChildren<T>().FirstOrDefault(p => p.GetType() == typeof(T));
	}

	private static void Click(Component c)
	{
		Click(c.gameObject);
	}

	private static void Click(GameObject go)
	{
		UICamera.Notify(go, "OnClick", null);
		// Two frames let the click handler and any popup it opens or closes finish before the next
		// assertion.
		EngineLoop.Run(2);
	}

	[Fact]
	public void GoldShortfallAndStarsAreExchangedForRubiesOrSendToTheShop()
	{
		Register(typeof(BuyGoldScreenNew), typeof(BuyStarsPopup), typeof(SmallItemPopup), typeof(BuyScreenNew));
		Wealth.Add(WealthType.RUBIES, 25, TransactionType.Reward);
		int gold = The.progress.GetCurrentGold();
		BuyGoldScreenNew.ShowPopup(gold + 250);
		EngineLoop.Run(2);
		BuyGoldScreenNew popup = Shown<BuyGoldScreenNew>();
		// The shortfall of 250 gold is shown as 3 rubies, and those 3 rubies give 300 gold, so the
		// shortfall is rounded up to whole rubies.
		Assert.Equal("3 [ruby]", popup.rubyCount.text);
		Click(popup.exchangeButton);
		Assert.Equal(22, Wealth.Get(WealthType.RUBIES));
		Assert.Equal(gold + 300, The.progress.GetCurrentGold());
		SmallItemPopup message = Shown<SmallItemPopup>();
		Assert.Equal("You got 300 gold!", message.PopupDescr.text);
		Click(message.CloseButton);
		Assert.Null(Shown<BuyGoldScreenNew>());

		BuyStarsPopup.ShowPopup();
		EngineLoop.Run(2);
		// The star exchange spends the 20 rubies set here, leaving 22 - 20 = 2.
		Shown<BuyStarsPopup>().SetRubies(20);
		Click(Shown<BuyStarsPopup>().exchangeButton);
		Assert.Equal(2, Wealth.Get(WealthType.RUBIES));

		BuyGoldScreenNew.ShowPopup(gold + 10000);
		EngineLoop.Run(2);
		// A 10000 gold shortfall costs more than the 2 rubies left, so the exchange opens the shop
		// and spends nothing.
		Click(Shown<BuyGoldScreenNew>().exchangeButton);
		Assert.NotNull(Shown<BuyScreenNew>());
		Assert.Equal(2, Wealth.Get(WealthType.RUBIES));
	}

	[Fact]
	public void GoldPacksTakeClicksOnlyOnceShownAndBuyGold()
	{
		Register(typeof(BuyGoldBigScreenNew), typeof(SmallItemPopup), typeof(BuyScreenNew));
		Wealth.Add(WealthType.RUBIES, 60, TransactionType.Reward);
		int gold = The.progress.GetCurrentGold();
		BuyGoldBigScreenNew.ShowPopup();
		EngineLoop.Run(2);
		List<BuyGoldButton> packs = Shown<BuyGoldBigScreenNew>().buyGold;
		Assert.Equal("5500 [gold]", packs[1].transform.FindChild("Money").GetComponent<UILabel>().text);
		Assert.Equal("+500 [gold]", packs[1].transform.FindChild("BonusButton/BonusLabel").GetComponent<UILabel>().text);
		Assert.Equal("50 [ruby]", packs[1].transform.FindChild("PriceButton/ButtonLabel").GetComponent<UILabel>().text);
		// The first click comes before the popup has finished showing and is ignored. After 0.5
		// seconds the same pack takes 50 of the 60 rubies and grants 5500 gold.
		Click(packs[1]);
		Assert.Equal(60, Wealth.Get(WealthType.RUBIES));

		EngineLoop.RunSeconds(0.5f);
		Click(packs[1]);
		Assert.Equal(10, Wealth.Get(WealthType.RUBIES));
		Assert.Equal(gold + 5500, The.progress.GetCurrentGold());
		Assert.Equal("You got 5500 gold!", Shown<SmallItemPopup>().PopupDescr.text);
		// Pack 2 costs more than the 10 rubies left, so clicking it opens the shop.
		Click(packs[2]);
		Assert.NotNull(Shown<BuyScreenNew>());
	}

	[Fact]
	public void StarPacksShowTheirBonusAndBuyStars()
	{
		Register(typeof(BuyStarsScreenPopup), typeof(SmallItemPopup), typeof(BuyScreenNew));
		Wealth.Add(WealthType.RUBIES, 100, TransactionType.Reward);
		BuyStarsScreenPopup.ShowPopup();
		EngineLoop.RunSeconds(0.6f);
		List<GameObject> packs = Shown<BuyStarsScreenPopup>().buyGold;
		Assert.Equal("9 [star]", packs[0].transform.FindChild("Money").GetComponent<UILabel>().text);
		Assert.Equal("+1 [star]", packs[0].transform.FindChild("BonusButton/BonusLabel").GetComponent<UILabel>().text);
		Assert.Equal("20 [star]", packs[1].transform.FindChild("Money").GetComponent<UILabel>().text);
		Assert.Equal("35 [star]", packs[2].transform.FindChild("Money").GetComponent<UILabel>().text);
		// Pack 0 shows 9 stars plus a bonus of 1, costs 90 of the 100 rubies and reports 10 stars.
		// Pack 1 is then unaffordable and opens the shop.
		Click(packs[0]);
		Assert.Equal(10, Wealth.Get(WealthType.RUBIES));
		Assert.Equal("You got 10 stars!", Shown<SmallItemPopup>().PopupDescr.text);
		Click(packs[1]);
		Assert.NotNull(Shown<BuyScreenNew>());
	}

	[Fact]
	public void SpecialOfferNeedsTimeClosesWhenItRunsOutAndBuysUnpaid()
	{
		Register(typeof(SpecialOfferPopup), typeof(PaymentErrorPopup));
		OfferData offer = new OfferData { originProductId = PurchaseKind.Rubies1, targetProductId = PurchaseKind.Rubies3 };
		// With no time remaining the offer never opens.
		SpecialOfferPopup.ShowPopup(offer, () => 0f);
		Assert.Null(Shown<SpecialOfferPopup>());

		float end = Time.time + 2f;
		SpecialOfferPopup.ShowPopup(offer, () => end - Time.time);
		EngineLoop.Run(2);
		SpecialOfferPopup popup = Shown<SpecialOfferPopup>();
		Assert.Equal("00:02", popup.remainingTimer.label.text);
		Assert.Equal("10 rubies", popup.buyScreenButton.productLabel.text);
		Assert.Equal("120 rubies", popup.buyScreenButton.offerLabel.text);
		// On opening, the buy button becomes NGUI's selected object.
		Assert.Same(popup.buyScreenButton.gameObject, UICamera.selectedObject);
		// Once the 2 seconds run out, the popup closes by itself.
		EngineLoop.RunSeconds(2f);
		Assert.Null(Shown<SpecialOfferPopup>());

		// 3 days, 5 hours and 30 minutes is 77.5 hours, so the timer shows total hours, "77:",
		// rather than wrapping at 24.
		end = Time.time + 3 * 86400f + 5 * 3600f + 1800f;
		SpecialOfferPopup.ShowPopup(offer, () => end - Time.time);
		EngineLoop.Run(2);
		Assert.StartsWith("77:", Shown<SpecialOfferPopup>().remainingTimer.label.text);
		// The click buys the origin product Rubies1 while the statistics event names the target
		// Rubies3. The purchase is unpaid, so the offer gives way to PaymentErrorPopup and no
		// rubies arrive.
		Click(Shown<SpecialOfferPopup>().buyScreenButton);
		Assert.Equal(new[] { "Rubies1" }, StoreSdk.purchases);
		Assert.Contains("SpecialSale|Rubies3|BuyClick|-1", StatisticCollector.events);
		Assert.Null(Shown<SpecialOfferPopup>());
		Assert.NotNull(Shown<PaymentErrorPopup>());
		Assert.Equal(0, Wealth.Get(WealthType.RUBIES));
	}

	[Fact]
	public void SpecialOfferRewardPanelsSkipRewardsWithoutImage()
	{
		Register(typeof(SpecialOfferPopup));
		SpecialOfferPopup prefab = Prefab<SpecialOfferPopup>();
		// Changes the prefab so the shown popup gets an image lookup with gold and ruby sprites
		// only, plus a sprite and a label on each reward panel.
		SpecialOfferViewRewards view = prefab.offerView.gameObject.AddComponent<SpecialOfferViewRewards>();
		Sprite gold = Sprite.Create(new Texture2D(8, 8), new Rect(0, 0, 8, 8), Vector2.zero), ruby = Sprite.Create(new Texture2D(8, 8), new Rect(0, 0, 8, 8), Vector2.zero);
		view.rewardImages = new List<RewardTypeTextureEntry>
		{
			new RewardTypeTextureEntry { rewardType = RewardType.GOLD, image = gold },
			new RewardTypeTextureEntry { rewardType = RewardType.RUBIES, image = ruby },
		};
		prefab.offerView = view;
		foreach (OfferRewardEntry entry in prefab.rewardPanels)
		{
			entry.rewardImage.AddComponent<UI2DSprite>();
			entry.rewardCounter.AddComponent<UILabel>();
		}
		OfferData offer = new OfferData { originProductId = PurchaseKind.Rubies1, targetProductId = PurchaseKind.Rubies2 };
		// The ITEM reward has no image entry. Gold therefore fills panel 0 and rubies fill panel
		// 1, skipping over the ITEM, and panel 2 is left hidden.
		offer.rewards.Add(new Reward { rewardType = RewardType.GOLD, amount = 500 });
		offer.rewards.Add(new Reward { rewardType = RewardType.ITEM, amount = 1 });
		offer.rewards.Add(new Reward { rewardType = RewardType.RUBIES, amount = 5 });

		SpecialOfferPopup.ShowPopup(offer, () => 60f);
		List<OfferRewardEntry> panels = Shown<SpecialOfferPopup>().rewardPanels;
		Assert.Same(gold, panels[0].rewardImage.GetComponent<UI2DSprite>().sprite2D);
		Assert.Equal(RewardHelper.GetRewardAmount(RewardType.GOLD, 500), panels[0].rewardCounter.GetComponent<UILabel>().text);
		Assert.Same(ruby, panels[1].rewardImage.GetComponent<UI2DSprite>().sprite2D);
		Assert.Equal(RewardHelper.GetRewardAmount(RewardType.RUBIES, 5), panels[1].rewardCounter.GetComponent<UILabel>().text);
		Assert.False(panels[2].rewardImage.activeSelf);
		Assert.False(panels[2].rewardCounter.activeSelf);
	}

	[Fact]
	public void InvitePopupShowsTenFriendsInRowsOfThreeAndInvitesTheChecked()
	{
		Register(typeof(InviteFriendsPopup));
		The.setup.fakeFriendsForced = true;
		// Twelve friends, of which only the first 10 get buttons. buttons[4] is the fifth button,
		// placed in the second row of three.
		Friends.friends = Enumerable.Range(1, 12).Select(i => new FriendInfo { id = "f" + i, name = "Friend " + i }).ToList();
		InviteFriendsPopup.ShowPopup();
		EngineLoop.Run(2);
		InviteFriendsPopup popup = Shown<InviteFriendsPopup>();
		FriendButton[] buttons = popup.existingFriendsPanel.GetComponentsInChildren<FriendButton>();
		Assert.Equal(10, buttons.Length);
		Assert.True(buttons[4].transform.localPosition == new Vector3(144, -190, -1));
		Assert.Equal("Friend 5", buttons[4].nameLabel.text);
		Assert.Equal(string.Format(Localization.Get("InviteAndGetNextReward"), 0, 10, 1), popup.invitedTotalLabel.text);

		// The select-all toggle starts on, so toggling it once unchecks every button and toggling
		// again checks them all.
		popup.selectAll.value = !popup.selectAll.value;
		Assert.All(buttons, b => Assert.False(b.checkbox.value));
		popup.selectAll.value = !popup.selectAll.value;
		Assert.All(buttons, b => Assert.True(b.checkbox.value));
		Click(buttons[0].checkbox);
		Click(popup.inviteAllButton);
		// Unchecking f1 leaves f2 to f10 invited. Keys are sorted by their numeric suffix because
		// dictionary order is not fixed.
		Assert.Equal(Enumerable.Range(2, 9).Select(i => "f" + i), The.progress.InvitedFriends.Keys.OrderBy(k => int.Parse(k.Substring(1))));
		Assert.Null(Shown<InviteFriendsPopup>());
		InviteFriendsPopup.ShowPopup();
		EngineLoop.Run(2);
		Click(Shown<InviteFriendsPopup>().CloseButton);
		Assert.Null(Shown<InviteFriendsPopup>());

		// With the popup preloaded, a second ShowPopup rebuilds from the current friends: only f11
		// and f12 get buttons, bringing the invited total to 11.
		PopupManager.PreloadAllPopups();
		InviteFriendsPopup.ShowPopup();
		Friends.friends = Friends.friends.Skip(10).ToList();
		InviteFriendsPopup.ShowPopup();
		EngineLoop.Run(2);
		popup = Shown<InviteFriendsPopup>();
		Assert.Equal(2, popup.existingFriendsPanel.GetComponentsInChildren<FriendButton>().Length);
		Click(popup.inviteAllButton);
		Assert.Equal(11, The.progress.InvitedFriends.Count);
		Assert.False(The.progress.InvitedFriends.ContainsKey("f1"));
	}

	[Fact]
	public void UnlockFitsPopupShowsThreeFriendsThenUnlocksAndClearsTheirKeys()
	{
		Register(typeof(LevelUnlockFitsPopup), typeof(DifficultySelectorPopup));
		for (int i = 1; i <= 4; i++)
		{
			// Four friends send unlock keys. The popup lists three, but the unlock clears all four
			// keys.
			Friends.AddFriendKey(new GiftResponse { type = GiftType.UNLOCK_ACCEPTED, fromId = "f" + i, fromName = "Friend " + i });
		}
		LevelConfigAbstract level = The.campaigns.GetLevelByIndex(Campaign.FirstCampaign, 3, true);
		int closed = 0;
		PopupManager.PreloadAllPopups();
		// Opened twice, yet only one popup shows and closed ends at 1. It stays 0 until the
		// DifficultySelectorPopup that follows the unlock is closed.
		LevelUnlockFitsPopup.ShowPopup(level, () => closed++);
		LevelUnlockFitsPopup.ShowPopup(level, () => closed++);
		EngineLoop.Run(2);
		LevelUnlockFitsPopup popup = Shown<LevelUnlockFitsPopup>();
		Assert.Equal(3, popup.friendListPanel.GetComponentsInChildren<FriendScore>().Length);

		Click(popup.unlockButton);
		Assert.True(ProgressLogic.IsLevelUnlocked(level));
		Assert.Empty(Friends.ListFriendsKeys());
		Assert.Null(Shown<LevelUnlockFitsPopup>());
		Assert.Equal(0, closed);
		Click(Shown<DifficultySelectorPopup>().CloseButton);
		Assert.Equal(1, closed);
	}

	[Fact]
	public void LoginPopupClosesOnLoginIsSkippedAfterItAndShowsWhenForced()
	{
		Register(typeof(LoginPopup));
		IntegrationCallbacks.SyncAllLoginButtons = GuiTestUtils.SyncAllLoginButtons;
		int logins = 0;
		// Not logged in, so the popup shows its login buttons. SyncAllLoginButtons is replaced so
		// the buttons can sync.
		LoginPopup.ShowPopup(() => logins++);
		EngineLoop.Run(1);
		Assert.True(Shown<LoginPopup>().loginButtons.facebookLoginButton.gameObject.activeSelf);

		// Logging in closes the popup and runs its callback once.
		Auth.SetLogin(new LoginData(new LoginToken { uid = "u1" }), PartnerKind.Facebook);
		Assert.Null(Shown<LoginPopup>());
		Assert.Equal(1, logins);

		// While logged in, ShowPopup runs the callback right away without showing anything, unless
		// forced with true, which shows the popup and runs no callback.
		LoginPopup.ShowPopup(() => logins++);
		Assert.Null(Shown<LoginPopup>());
		Assert.Equal(2, logins);

		LoginPopup.ShowPopup(() => logins++, true);
		Assert.NotNull(Shown<LoginPopup>());
		Assert.Equal(2, logins);
	}

	[Fact]
	public void LevelUnlockPopupSyncsItsWaysAndClosesOnceTheLevelUnlocks()
	{
		Register(typeof(LevelUnlockPopup), typeof(BuyScreenNew));
		LevelConfigAbstract level = The.campaigns.GetLevelByIndex(Campaign.FirstCampaign, 3, true);
		int rechecks = 0;
		LevelUnlockPopup.ShowPopup(level, () => rechecks++, null);
		EngineLoop.Run(2);
		LevelUnlockPopup popup = Shown<LevelUnlockPopup>();
		// With no stars, rubies or keys the labels read 0/4 stars, 40 rubies and 0/3 keys, and the
		// VIP way is hidden.
		Assert.Equal("0/4 [star]", popup.buttonStars.label.text);
		Assert.Equal("40 [ruby]", popup.buttonRuby.label.text);
		Assert.Equal("0/3 [key]", popup.buttonKeys.label.text);
		Assert.False(popup.buttonVip.gameObject.activeSelf);
		// Without 40 rubies the ruby way closes the popup and opens the shop.
		Click(popup.buttonRuby);
		Assert.Null(Shown<LevelUnlockPopup>());
		Assert.NotNull(Shown<BuyScreenNew>());

		LevelUnlockPopup.ShowPopup(level, () => rechecks++, null);
		ProgressLogic.UnlockLevel(level.Campaign, level.Index);
		// The campaigns listener notices the unlocked level, closes the popup and calls the
		// recheck callback once.
		GuiBase.UpdateResourceListeners(ResourceType.Campaigns, "test");
		Assert.Null(Shown<LevelUnlockPopup>());
		Assert.Equal(1, rechecks);

		// For a level that is already unlocked the popup opens only when forced.
		LevelUnlockPopup.ShowPopup(level, null, null);
		Assert.Null(Shown<LevelUnlockPopup>());
		LevelUnlockPopup.ShowPopup(level, null, null, true);
		Assert.NotNull(Shown<LevelUnlockPopup>());
	}

	[Fact]
	public void SmallPopupsFallBackWhenTheirPrefabIsMissing()
	{
		Register(typeof(ConfirmPopup), typeof(SpellPopup), typeof(BuyScreenNew));
		// With SmallItemPopup unregistered, the message falls back to ConfirmPopup with the
		// description text. The spell popup falls back to SpellPopup and NoAdsPopup to the shop.
		SmallItemPopup.ShowPopup(IconsHelper.Get(Icons.Ruby, IconSize.Normal), "Header", "Description");
		Assert.Equal("Description", Shown<ConfirmPopup>().text.text);
		PreLoseSpellPopup.ShowPopup(LostCondition.MovesOut, SpellKind.Hammer);
		Assert.Equal("Hammer", Shown<SpellPopup>().text.text);
		NoAdsPopup.ShowPopup();
		Assert.NotNull(Shown<BuyScreenNew>());

		Register(typeof(NoAdsPopup), typeof(SmallItemPopup));
		NoAdsPopup.ShowPopup();
		Assert.Equal("Remove the ads for good", Shown<NoAdsPopup>().text.text);
		SmallItemPopup.ShowPopup(IconsHelper.Get(Icons.Ruby, IconSize.Normal), "Header", "Description");
		Assert.Equal("IconRubyNormal", Shown<SmallItemPopup>().PopupItem.spriteName);
		Assert.Equal("Header", Shown<SmallItemPopup>().PopupName.text);
	}

	[Fact]
	public void WaitingRubyPopupClosesWhenRubiesArriveAndTutorialWhenPagedThrough()
	{
		Register(typeof(WaitingRubyPopup), typeof(SmallItemPopup), typeof(TutorialPopup));
		WaitingRubyPopup.ShowPopup();
		// Adding zero rubies keeps the popup open. A real purchase of 50 closes it and reports the
		// rubies.
		Wealth.Add(WealthType.RUBIES, 0, TransactionType.Purchase);
		Assert.NotNull(Shown<WaitingRubyPopup>());
		Wealth.Add(WealthType.RUBIES, 50, TransactionType.Purchase);
		Assert.Null(Shown<WaitingRubyPopup>());
		Assert.Equal("You got 50 rubies!", Shown<SmallItemPopup>().PopupDescr.text);

		bool closed = false;
		TutorialPopup.ShowPopup(() => closed = true);
		TutorialPopup tutorial = Shown<TutorialPopup>();
		Assert.Equal(new[] { true, false, false }, tutorial.tutorials.Select(t => t.activeSelf));
		// Two clicks on next move from page one to page three. A third click past the last page
		// closes the tutorial and runs its callback.
		Click(tutorial.toggleList.nextButton);
		Click(tutorial.toggleList.nextButton);
		Assert.Equal(new[] { false, false, true }, tutorial.tutorials.Select(t => t.activeSelf));
		Click(tutorial.toggleList.nextButton);
		Assert.True(closed);
	}

	[Fact]
	public void ReportBugMailsSupportAndCopiesTheUid()
	{
		Register(typeof(ConfirmPopup), typeof(ReportBugPopup));
		// A payment service is created first so the popup has a client id to display.
		Payments.CreatePaymentService(Integration.instance.gameObject);
		List<string> log = new List<string>();
		Application.LogCallback record = (text, trace, type) => log.Add(text);
		Application.logMessageReceived += record;
		// The try/finally removes the log handler even when an assertion fails. The confirm click
		// is only observable through the OpenURL line it logs.
		try
		{
			ReportBugPopup.ShowPopup();
			ConfirmPopup confirm = Shown<ConfirmPopup>();
			Assert.Equal("UID: " + The.paymentService.GetClientIdToDisplay(), confirm.text.text);
			Click(confirm.confirmButton);
			Assert.Contains(log, l => l.StartsWith("OpenURL: mailto:support@game-studio.example?subject=com.example.game&body=Game: game\nVersion: 1.0"));
		}
		finally
		{
			Application.logMessageReceived -= record;
		}

		ReportBugPopup popup = (ReportBugPopup)PopupManager.GetPreloadedPopup(typeof(ReportBugPopup));
		// StartAnimation fills in the uid. SendReport records a Support event with the message and
		// closes the popup.
		popup.StartAnimation();
		Assert.Equal(Payments.GetClientSystemUid(), popup.myUid.text);
		popup.CopyUid();
		Assert.Equal(Payments.GetClientSystemUid(), NGUITools.clipboard);
		popup.message.value = "Broken";
		popup.SendReport();
		Assert.Contains(StatisticCollector.events, e => e.StartsWith("Support|Broken|"));
		Assert.Null(Shown<ReportBugPopup>());
	}

	[Fact]
	public void GiftPopupsOpenOncePerTypeOneAfterAnother()
	{
		Register(typeof(ReceivedGiftPopup), typeof(RequestKeyPopup), typeof(BonusPopupRuby), typeof(BonusPopupGold));
		Saves.LoadSaveOrCreateNew();
		Auth.loginData = new LoginData(new LoginToken());
		Auth.loginData.bonuses.Add(new Bonus { kind = BonusKind.Ruby, amount = 9 });
		Auth.loginData.bonuses.Add(new Bonus { kind = BonusKind.Gold, amount = 250 });
		Friends.currentGifts = new List<GiftResponse>
		{
			new GiftResponse { type = GiftType.LIFE, fromName = "Anna" },
			new GiftResponse { type = GiftType.LIFE, fromName = "Ben" },
			new GiftResponse { type = GiftType.UNLOCK, fromName = "Clara" },
		};
		// Gifts of one type share a single popup showing the first sender. Closing it opens the
		// key request for the UNLOCK gift. Afterwards every gift is consumed and the bonuses, 9
		// rubies and 250 gold, are applied and cleared.
		GuiTestUtils.ShowGiftsAndBonusesPopup();
		Assert.Equal("Anna", Shown<ReceivedGiftPopup>().text.text);
		Click(Shown<ReceivedGiftPopup>().CloseButton);
		Assert.Null(Shown<ReceivedGiftPopup>());
		Assert.Equal("Clara", Shown<RequestKeyPopup>().text.text);
		Assert.Empty(Friends.currentGifts);
		Assert.Equal(9, Wealth.Get(WealthType.RUBIES));
		Assert.Equal(250, The.progress.GetCurrentGold());
		Assert.Empty(Auth.loginData.bonuses);
	}

	[Fact]
	public void RegistryPicksTheWidestFittingPrefabAndIsFilledOnce()
	{
		// Three variants of one popup with minimum widths 0, 1200 and 960. At width 1024 the
		// lookup picks 960, at 1366 it picks 1200, and at 800 it picks the 0-width default, so it
		// takes the widest variant that fits.
		PrefabConfig config = PrefabBuilder.BuildConfig(new[] { typeof(PaymentErrorPopup), typeof(PaymentErrorPopup), typeof(PaymentErrorPopup) });
		config.Popups[1].minWideScreenWidth = 1200;
		config.Popups[2].minWideScreenWidth = 960;
		PrefabLibrary.Add(new List<PrefabConfig> { config });
		Screen.width = 1024;
		Screen.height = 768;
		GuiBase.ResizeScreen();
		Assert.Equal(960, PopupManager.GetPopup(typeof(PaymentErrorPopup)).minWideScreenWidth);
		Screen.width = 1366;
		GuiBase.ResizeScreen();
		Assert.Equal(1200, PopupManager.GetPopup(typeof(PaymentErrorPopup)).minWideScreenWidth);
		Screen.width = 800;
		GuiBase.ResizeScreen();
		Assert.Equal(0, PopupManager.GetPopup(typeof(PaymentErrorPopup)).minWideScreenWidth);

		// The registry is already filled, so this later Add is ignored.
		PrefabLibrary.Add(new List<PrefabConfig> { PrefabBuilder.BuildConfig(new[] { typeof(TutorialPopup) }) });
		Assert.False(PrefabLibrary.PopupExists(typeof(TutorialPopup)));
	}

	[Fact]
	public void PreloadedPopupIsReusedWhileAliveAndDroppedOnceDestroyed()
	{
		Register(typeof(PaymentErrorPopup));
		PopupManager.PreloadAllPopups();
		IngamePopup live = (IngamePopup)Registry("preloadedPopups")[typeof(PaymentErrorPopup)];
		// A preloaded popup sits inactive under the popup parent. Fetching it hands back the same
		// object and clears its onClose.
		Assert.False(live.gameObject.activeSelf);
		Assert.Same(GuiBase.GetPopupParent(), live.transform.parent.gameObject);
		live.onClose = () => { };
		Assert.Same(live, PopupManager.GetPreloadedPopup(typeof(PaymentErrorPopup)));
		Assert.Null(live.onClose);

		UnityEngine.Object.Destroy(live.gameObject);
		// Unity destroys objects at the end of the frame, so one step is needed before the dead
		// entry is noticed, replaced with another object and dropped from the registry.
		EngineLoop.Step();
		Assert.NotSame(live, PopupManager.GetPreloadedPopup(typeof(PaymentErrorPopup)));
		Assert.False(Registry("preloadedPopups").Contains(typeof(PaymentErrorPopup)));
	}

	[Fact]
	public void IntegrityCheckNamesMissingAndOutdatedPopups()
	{
		PopupManager manager = new GameObject("PopupManager").AddComponent<PopupManager>();
		manager.Popups = new List<IngamePopup>();
		Assert.Equal("No popups found!!", manager.GetIntegrityCheckError());
		manager.Popups = PrefabBuilder.BuildConfig(new[] { typeof(SpecialOfferPopup), typeof(PaymentErrorPopup) }).Popups;
		// Each problem line begins with a space and ends in CRLF. The check reports the missing
		// MenuSettingsPopup and the outdated PaymentErrorPopup, and returns null once nothing is
		// wrong.
		Assert.Equal(" Popup not found:MenuSettingsPopup\r\n Outdated Popup Found:PaymentErrorPopup: Outdated popup\r\n", manager.GetIntegrityCheckError());
		manager.Popups = PrefabBuilder.BuildConfig(new[] { typeof(SpecialOfferPopup), typeof(MenuSettingsPopup) }).Popups;
		Assert.Null(manager.GetIntegrityCheckError());
	}
}
