/*
 * Builds a manual test scene for popups. It switches on cheat, fake-friend and fake-purchase
 * flags, creates a dummy login, points the integration callbacks at test helpers, and then clones
 * a template button once for each popup type, so each button opens that popup with generated
 * sample data. Each prefab config also gets its own button under `right`. Choosing one empties the
 * prefab library, loads only that config, and refreshes every popup button's enabled state,
 * version label and autofocus marker. Awake fills the actions and buttonList dictionaries before
 * its last step calls SetPrefabConfig, which reads both. Update lets the user drag the panel while
 * no popup is open.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class PopupsTest : MonoBehaviour
{
    /// <summary>
    /// Parent for the prefab-config buttons; popup buttons are added under this object instead.
    /// </summary>
    public GameObject right;
    /// <summary>
    /// Template that every button is cloned from. Clones need a UILabel child, and popup buttons
    /// also need children named "Version" and "NoAutoFocus", because SetPrefabConfig looks these up
    /// by name.
    /// </summary>
    public UIButton button;
    /// <summary>
    /// When this is unassigned, Awake uses the level returned by GuiTestUtils.GetDevLevel.
    /// </summary>
    public LevelConfigAbstract devLevel;
    public UITable table;
	public bool loadLevels;
    /// <summary>
    /// When false, SetPrefabConfig still reloads the prefab library but leaves the popup buttons'
    /// state and labels unchanged.
    /// </summary>
    public bool loadPopups = true;
    /// <summary>
    /// Null entries get no button, but Awake ends by passing element 0 to SetPrefabConfig, so the
    /// list needs at least one entry and the first one must be set.
    /// </summary>
    public List<PrefabConfig> prefabConfig;

    /// <summary>
    /// Target the panel eases toward in Update; it starts at the transform's own position.
    /// </summary>
    private Vector3 position;

    /// <summary>
    /// Maps each popup type to a closure that opens it with sample arguments; these keys drive both
    /// button creation and SetPrefabConfig.
    /// </summary>
    private Dictionary<Type, Action> actions;
    /// <summary>
    /// Holds one button per action key plus two extra buttons keyed by GuiBase and GuiBasePrefabs.
    /// Those two keys are not in actions, so SetPrefabConfig never updates them.
    /// </summary>
    private Dictionary<Type, UIButton> buttonList;

    public PopupsTest()
    {
    }

    private void Awake()
	{
        position = transform.position;

        GuiBase.ResizeScreen();

		GlobalSetup.cheats = true;
        The.setup.fakeFriendsForced = true;
		GlobalSetup.fakePurchases = true;

		// A new token wrapped in LoginData gives Auth.loginData a value without a real login.
		LoginToken token = new LoginToken();
		Auth.loginData = new LoginData(token);

		if (loadLevels)
		{
			AllLevels.InitializeLevels();
		}

        foreach (PrefabConfig config in prefabConfig)
        {
            if (config != null)
            {
                UIButton b = NGUITools.AddChild(right, button.gameObject).GetComponent<UIButton>();
                NGUITools.SetActiveSelf(b.gameObject, true);

                b.GetComponentInChildren<UILabel>().text = config.name.ToString();
                // Copying the loop variable into a local gives each click handler its own config,
                // whatever the compiler's scoping of the foreach variable.
                PrefabConfig config1 = config;
                EventDelegate.Set(b.onClick, () => { SetPrefabConfig(config1); });
            }
        }

		// Every integration callback is assigned a GuiTestUtils handler before Integration.Init is
		// called.
		IntegrationCallbacks.OnProgressReady = GuiTestUtils.OnProgressReady;
		IntegrationCallbacks.OnLoginFailed = GuiTestUtils.OnLoginFailed;
		IntegrationCallbacks.OnConnectionFailed = GuiTestUtils.OnConnectionFailed;
		IntegrationCallbacks.OnLoadFromBackup = GuiTestUtils.OnLoadFromBackup;
		IntegrationCallbacks.OnFriendsReceived = GuiTestUtils.OnFriendsReceived;
        IntegrationCallbacks.OnPaymentSystemInit = GuiTestUtils.OnPaymentSystemInit;
		IntegrationCallbacks.SyncAllLoginButtons = GuiTestUtils.SyncAllLoginButtons;
        IntegrationCallbacks.ShowGiftsAndBonusesPopup = GuiTestUtils.ShowGiftsAndBonusesPopup;

        Integration.Init();

        The.gameLogicAbstract = GuiTestUtils.GenerateRandomGameLogic();
        
        // An inspector-assigned level takes priority over the generated development level.
        if(devLevel == null)
            The.levelAbstract = GuiTestUtils.GetDevLevel();
        else
        {
            The.levelAbstract = devLevel;
        }

        The.partnerSetup.currentPartnerConfig.realMoneyPurchaseDisabled = false;

        actions = new Dictionary<Type, Action>();
        buttonList = new Dictionary<Type, UIButton>();

        // The offer and its duration are generated once here, so every click shows the same offer.
        // Entries such as BuySpellPopup instead call a random helper inside the closure and get a
        // new value on each click.
        OfferData activeOffer = GuiTestUtils.GetRandomSpecialOffer();
        Func<float> activeOfferDuration = GuiTestUtils.GetRandomSpecialOfferDuration();

        // Dictionary.Add throws on a duplicate key, so each popup type can be registered only
        // once.
        actions.Add(typeof(SpecialOfferPopup), () => { SpecialOfferPopup.ShowPopup(activeOffer, activeOfferDuration); });
        actions.Add(typeof(WorldMapPopup), () => { WorldMapPopup.ShowPopup(Campaign.FirstCampaign); });
        actions.Add(typeof(LevelUnlockFitsPopup), () => { LevelUnlockFitsPopup.ShowPopup(The.levelAbstract, null); });
        actions.Add(typeof(LevelUnlockPopup), () => { LevelUnlockPopup.ShowPopup(The.levelAbstract, null, null); });
        actions.Add(typeof(CampaignUnlockPopup), () => { CampaignUnlockPopup.ShowPopup(The.levelAbstract.Campaign); });

        actions.Add(typeof(BuyGoldBigScreenNew), () => { BuyGoldBigScreenNew.ShowPopup(); });
        actions.Add(typeof(BuyGoldScreenNew), () => { BuyGoldScreenNew.ShowPopup(1); });
        actions.Add(typeof(BuyStarsPopup), () => { BuyStarsPopup.ShowPopup(); });
        actions.Add(typeof(BuyStarsScreenPopup), () => { BuyStarsScreenPopup.ShowPopup(); });
        actions.Add(typeof(NotEnoughGoldPopup), () => { NotEnoughGoldPopup.ShowPopup(); });
        actions.Add(typeof(InviteFriendsSimplePopup), () => { InviteFriendsSimplePopup.ShowPopup(); });
        actions.Add(typeof(LoginPopup), () => { LoginPopup.ShowPopup(null, true); });
        actions.Add(typeof(TutorialPopup), () => { TutorialPopup.ShowPopup(); });
        actions.Add(typeof(LifeAndPremiumPopup), () => { LifeAndPremiumPopup.ShowPopup(); });
        actions.Add(typeof(LifePopup), () => { LifePopup.ShowPopup(); });
        actions.Add(typeof(VipPopup), () => { VipPopup.ShowPopup(); });
        actions.Add(typeof(NoAdsPopup), () => { NoAdsPopup.ShowPremiumAndAdsPopup(); });
        actions.Add(typeof(DifficultySelectorPopup), () => { DifficultySelectorPopup.ShowPopup(The.levelAbstract); });

        actions.Add(typeof(GiftNotSentInvitePopup), () => { GiftNotSentInvitePopup.ShowPopup(); });
        actions.Add(typeof(GiftNotSentTimerPopup), () => { GiftNotSentTimerPopup.ShowPopup(); });
        actions.Add(typeof(GiftSentPopup), () => { GiftSentPopup.ShowPopup(); });
        actions.Add(typeof(MultipleGiftSentPopup), () => { MultipleGiftSentPopup.ShowPopup(); });
        actions.Add(typeof(PickAFriendPopup), () => { PickAFriendPopup.ShowPopup(); });

        actions.Add(typeof(BuyScreenNew), () => { BuyScreenNew.ShowPopup(); });
        actions.Add(typeof(BuySpellPopup), () => { BuySpellPopup.ShowPopup(GuiTestUtils.GetRandomSpellKind()); });
        actions.Add(typeof(PreLoseSpellPopup), () => { PreLoseSpellPopup.ShowPopup(LostCondition.MovesOut, GuiTestUtils.GetRandomSpellKind()); });
        actions.Add(typeof(CompletedGamePopup), () => { CompletedGamePopup.ShowPopup(); });
        actions.Add(typeof(ConfirmPopup), () => { ConfirmPopup.ShowPopup("Header", "Button 1"); });
        actions.Add(typeof(BigConfirmPopup), () => { BigConfirmPopup.ShowPopup("Header", "Button 1"); });
        actions.Add(typeof(SpellShopPopup), () => { SpellShopPopup.ShowPopup(SpellKind.AddTime); });
        actions.Add(typeof(DailyBonusPopup), () => { DailyBonusPopup.ShowPopup(GuiTestUtils.GetRandomDailyBonus()); });
        actions.Add(typeof(LanguagePickerPopup), () => { LanguagePickerPopup.ShowPopup(); });
        actions.Add(typeof(LoseLevelPopup), () => { LoseLevelPopup.ShowPopup(LostCondition.MovesOut); });
        actions.Add(typeof(MissionPopup), () => { MissionPopup.ShowPopup(The.levelAbstract); });
        actions.Add(typeof(QuitMissionPopup), () => { QuitMissionPopup.ShowPopup(The.levelAbstract); });
        actions.Add(typeof(RateGamePopup), () => { RateGamePopup.ShowPopup(); });

        // One gift list is generated and shared by all the received and request gift closures
        // below.
        List<GiftResponse> gifts = GuiTestUtils.GetRandomGifts();

        actions.Add(typeof(AskMassGiftPopup), () => { AskMassGiftPopup.ShowPopup(GiftType.GIFT); });
        actions.Add(typeof(AskMassKeysPopup), () => { AskMassKeysPopup.ShowPopup(GiftType.UNLOCK); });
        actions.Add(typeof(ReceivedGiftPopup), () => { ReceivedGiftPopup.ShowPopup(GuiTestUtils.GetRandomGiftResponse(gifts, GiftType.LIFE), gifts, GiftType.LIFE); });
        actions.Add(typeof(ReceivedKeyPopup), () => { ReceivedKeyPopup.ShowPopup(GuiTestUtils.GetRandomGiftResponse(gifts, GiftType.UNLOCK_ACCEPTED), gifts, GiftType.UNLOCK_ACCEPTED); });
        actions.Add(typeof(RequestGiftPopup), () => { RequestGiftPopup.ShowPopup(GuiTestUtils.GetRandomGiftResponse(gifts, GiftType.GIFT), gifts, GiftType.GIFT); });
        actions.Add(typeof(RequestKeyPopup), () => { RequestKeyPopup.ShowPopup(GuiTestUtils.GetRandomGiftResponse(gifts, GiftType.UNLOCK), gifts, GiftType.UNLOCK); });
        actions.Add(typeof(SendGiftPopup), () => { SendGiftPopup.ShowPopup(FriendsTest.GetRandomFriendInfo()); });
        actions.Add(typeof(SendMassGiftPopup), () => { SendMassGiftPopup.ShowPopup(GiftType.LIFE); });

        actions.Add(typeof(SpellPopup), () => { SpellPopup.ShowPopup(GuiTestUtils.GetRandomSpellKind()); });
        actions.Add(typeof(PreWinLevelPopup), () => { PreWinLevelPopup.ShowPopup(); });
        actions.Add(typeof(WinLevelPopup), () => { WinLevelPopup.ShowPopup(); });

        actions.Add(typeof(BonusPopupArtifact), () => { BonusPopupArtifact.ShowPopup(GuiTestUtils.GetRandomBonus()); });
        actions.Add(typeof(BonusPopupGold), () => { BonusPopupGold.ShowPopup(GuiTestUtils.GetRandomBonus()); });
        actions.Add(typeof(BonusPopupLife), () => { BonusPopupLife.ShowPopup(GuiTestUtils.GetRandomBonus()); });
        actions.Add(typeof(BonusPopupRuby), () => { BonusPopupRuby.ShowPopup(GuiTestUtils.GetRandomBonus()); });
        actions.Add(typeof(BonusPopupStars), () => { BonusPopupStars.ShowPopup(GuiTestUtils.GetRandomBonus()); });

        actions.Add(typeof(PaymentErrorPopup), () => { PaymentErrorPopup.ShowPopup(); });
        actions.Add(typeof(FriendProfilePopup), () => { FriendProfilePopup.ShowPopup(FriendsTest.GetRandomFriendInfo()); });
        actions.Add(typeof(FriendProfilePopupNew), () => { FriendProfilePopupNew.ShowPopup(FriendsTest.GetRandomFriendInfo()); });
        actions.Add(typeof(LevelPausePopup), () => { LevelPausePopup.ShowPopup(The.levelAbstract); });
        actions.Add(typeof(LiveLostPopup), () => { LiveLostPopup.ShowPopup(LostCondition.TimeOut); });
        actions.Add(typeof(LevelEditorPopup), () => { LevelEditorPopup.ShowPopup(); });
        actions.Add(typeof(PremiumPopup), () => { PremiumPopup.ShowPremiumAndAdsPopup(); });

        actions.Add(typeof(CampaignSelectionScreen), () => { CampaignSelectionScreen.ShowPopup(Campaign.FirstCampaign); });
        actions.Add(typeof(GiftCardPopup), () => { GiftCardPopup.ShowPopup(); });
        actions.Add(typeof(InviteFriendsPopup), () => { InviteFriendsPopup.ShowPopup(); });
        actions.Add(typeof(PopupBlockedPopup), () => { PopupBlockedPopup.ShowPopup("Chrome"); });
        actions.Add(typeof(ReportBugPopup), () => { ReportBugPopup.ShowPopup(); });
        actions.Add(typeof(SmallItemPopup), () => { SmallItemPopup.ShowPopup(IconsHelper.Get(Icons.Ruby, IconSize.Normal), "You ve got mail!", null); });
        actions.Add(typeof(WaitingForSharePopup), () => { WaitingForSharePopup.ShowPopup(); });
        actions.Add(typeof(WaitingRubyPopup), () => { WaitingRubyPopup.ShowPopup(); });
        actions.Add(typeof(SettingsPopup), () => { SettingsPopup.ShowPopup(); });
        actions.Add(typeof(MenuSettingsPopup), () => { MenuSettingsPopup.ShowPopup(); });
        actions.Add(typeof(KeyboardSettingsPopup), () => { KeyboardSettingsPopup.ShowPopup(); });
        actions.Add(typeof(UserAgreementPopup), () => { UserAgreementPopup.ShowPopup(); });

        actions.Add(typeof(MailBoxPopup), () => { MailBoxPopup.ShowPopup(); });
        actions.Add(typeof(MoreGamesPopup), () => { MoreGamesPopup.ShowPopup(); });

        // The template is hidden so only its activated clones appear.
        NGUITools.SetActiveSelf(button.gameObject, false);

		// Dictionary enumeration order is not specified, so the button order is not guaranteed to
		// match the registration order above.
		foreach (KeyValuePair<Type, Action> pair in actions)
		{
			Type t = pair.Key;
            UIButton newButton = NGUITools.AddChild(gameObject, button.gameObject).GetComponent<UIButton>();

			NGUITools.SetActiveSelf(newButton.gameObject, true);
            buttonList.Add(t, newButton);

			// Type.ToString gives the type's full name, which becomes the button caption.
			newButton.GetComponentInChildren<UILabel>().text = pair.Key.ToString();
            // A per-iteration local so each closure calls its own action.
            Action action1 = pair.Value;
            EventDelegate.Set(newButton.onClick, () => { action1(); });
		}

		// Extra button that replays incoming gifts one popup at a time.
		UIButton GiftResponsePopups = NGUITools.AddChild(gameObject, button.gameObject).GetComponent<UIButton>();
		NGUITools.SetActiveSelf(GiftResponsePopups.gameObject, true);
		buttonList.Add(typeof(GuiBase), GiftResponsePopups);

        GiftResponsePopups.GetComponentInChildren<UILabel>().text = "GiftResponsePopups";
        // Clears the list of gift types already shown, replaces Friends.currentGifts with new
        // random gifts, notifies mail listeners, then starts the chain in recheckGiftsAndBonuses.
        EventDelegate.Set(GiftResponsePopups.onClick, () => {
            GuiBase.shownGiftPopupsList = new List<GiftType>();
            Friends.currentGifts = GuiTestUtils.GetRandomGifts();
            GuiBase.UpdateResourceListeners(ResourceType.Mail, "SyncGiftsAddRandomGifts");
            recheckGiftsAndBonuses();
        });


		// Extra button that runs every registered action in one click, opening all popups
		// together.
		UIButton AllButtonsPopups = NGUITools.AddChild(gameObject, button.gameObject).GetComponent<UIButton>();
		NGUITools.SetActiveSelf(AllButtonsPopups.gameObject, true);
		buttonList.Add(typeof(GuiBasePrefabs), AllButtonsPopups);

        AllButtonsPopups.GetComponentInChildren<UILabel>().text = "buttonAll";
        EventDelegate.Set(AllButtonsPopups.onClick, () => {
			foreach (KeyValuePair<Type, Action> pair in actions)
			{
				pair.Value();
			}
        });

		// The UI switches to the default language from the language setup.
		LanguageUtils.ChangeLanguage(The.languageSetup.GetDefaultLanguage().ToString());

		// Loads an existing save, or creates a new one if none exists.
		Saves.LoadSaveOrCreateNew();

		// This runs last because SetPrefabConfig indexes buttonList by every action key, and those
		// buttons exist only after the loops above.
		SetPrefabConfig(prefabConfig[0]);
	}

    /// <summary>
    /// Opens seven ConfirmPopups in a row, with various second-button texts (null, empty or named).
    /// Each handler it passes opens one more ConfirmPopup.
    /// </summary>
    public void SpawnButtons()
    {
        ConfirmPopup.ShowPopup("1111", null);
        ConfirmPopup.ShowPopup("2222", "button2", () => { ConfirmPopup.ShowPopup("2222-1111", null); }, null);
        ConfirmPopup.ShowPopup("22aa", "", () => { ConfirmPopup.ShowPopup("222aa-1111", null); }, null);
        ConfirmPopup.ShowPopup("3333", null);
        ConfirmPopup.ShowPopup("4444", "button4", () => { ConfirmPopup.ShowPopup("4444-1111", null); }, null);
        ConfirmPopup.ShowPopup("5555", "", () => { ConfirmPopup.ShowPopup("5555-1111", null); }, null);
        ConfirmPopup.ShowPopup("6666", "button6", () => { ConfirmPopup.ShowPopup("6666-1111", null); }, () => { ConfirmPopup.ShowPopup("66666-2222", null); });
    }

    /// <summary>
    /// Shows the first gift and passes this method as the callback, then removes that gift. When
    /// the callback fires, the next gift has become the first, so gifts are shown in order. With
    /// zero gifts it does nothing, which ends the chain.
    /// </summary>
    private void recheckGiftsAndBonuses()
    {
        if (Friends.GiftCount() > 0)
        {
            GiftResponse giftResponse = Friends.GetFirstGift();
            // Создаём попап
            GuiBase.GiftResponsePopups(giftResponse, Friends.currentGifts, recheckGiftsAndBonuses);
            // Удаляем первый
            Friends.RemoveFirstGift();
            // Mail listeners are notified after each removal so the displayed count stays current.
            GuiBase.UpdateResourceListeners(ResourceType.Mail, "RemoveAt0InTestRecheck");
        }
    }

    private void Update()
	{
        // While any popup is open, input is ignored and the panel stops easing.
        if (IngamePopup.PopupsShown())
        {
            return;
        }

        if (Input.GetMouseButton(0))
        {
            // Holding the left button moves the target by mouse delta × 5 × deltaTime. For
            // example, Mouse X 0.2 at deltaTime 0.02 moves it 0.02 units that frame.
            Vector3 move = new Vector3(Input.GetAxis("Mouse X"), Input.GetAxis("Mouse Y"), 0);
            position += move * 5 * Time.deltaTime;
        }
        else if (Input.GetMouseButtonDown(1) || Input.GetMouseButtonDown(2))
        {
            // A right or middle click snaps the target back to the parent's position.
            position = transform.parent.position;
        }

        // The factor 20 × deltaTime is about 0.33 at 60 fps, so each frame closes about a third of
        // the remaining gap. Vector3.Lerp clamps it at 1 once deltaTime reaches 0.05.
        transform.position = Vector3.Lerp(transform.position, position, 20 * Time.deltaTime);
    }

    /// <summary>
    /// Loads one prefab config, then refreshes every popup button against it.
    /// </summary>
    void SetPrefabConfig(PrefabConfig config)
    {
        // Purging before adding leaves only the chosen config in the library.
        PrefabLibrary.Purge();
        Debug.Log("Adding prefab config: " + config.name);
        PrefabLibrary.Add(new List<PrefabConfig>() { config });

        foreach (KeyValuePair<Type, Action> pair in actions)
        {
            Type t = pair.Key;
            UIButton newButton = buttonList[t];
            // Both child lookups run even when loadPopups is false.
            UILabel label = newButton.transform.FindChild("Version").GetComponent<UILabel>();
            GameObject AutofocusObject = newButton.transform.FindChild("NoAutoFocus").gameObject;

            if (loadPopups)
            {
                IngamePopup popup = PopupManager.GetPopup(t);

                // A Unity object tests false when it is null or destroyed. With no popup found,
                // the button is disabled and its autofocus marker hidden.
                if (!popup)
                {
					UIUtils.SetEnabled(newButton, false);

					NGUITools.SetActiveSelf(AutofocusObject, false);
                }
                else
                {
					UIUtils.SetEnabled(newButton, true);

					int minVersion = popup.GetMinVersion();
					int version = popup.GetVersion();

					// The label shows a mismatch only when the minimum version is higher. For
					// example, minVersion 3 and version 2 shows "3>2"; otherwise the label is
					// cleared.
					if (minVersion > version)
					{
						label.text = minVersion + ">" + version;
					}
					else
					{
                        label.text = "";
					}

                    // The NoAutoFocus marker is shown only when the popup has no autofocus of its
                    // own, does have other-button autofocus, and its autofocus is not set from
                    // code.
                    if (PopupManager.HasPopupAutoFocus(popup))
                    {
                        NGUITools.SetActive(AutofocusObject, false);
                    }
                    else if (PopupManager.HasPopupAutoFocusOtherButtons(popup) && !popup.AutofocusSetFromCode())
                    {
                        NGUITools.SetActive(AutofocusObject, true);
                    }
                    else
                    {
                        NGUITools.SetActive(AutofocusObject, false);
                    }
                }
            }
        }
    }
}
