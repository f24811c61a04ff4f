using System;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Job 1: the popup test screen built as its scene holds it (the example's scene builder) and run
/// on the engine loop.
/// </summary>
[Collection("Game")]
public class PopupsTestScreenTests : IDisposable
{
	private readonly Action progressReady = IntegrationCallbacks.OnProgressReady;
	private readonly Action<string> loginFailed = IntegrationCallbacks.OnLoginFailed;
	private readonly Action<string> connectionFailed = IntegrationCallbacks.OnConnectionFailed;
	private readonly Action loadFromBackup = IntegrationCallbacks.OnLoadFromBackup;
	private readonly Action friendsReceived = IntegrationCallbacks.OnFriendsReceived;
	private readonly Action paymentSystemInit = IntegrationCallbacks.OnPaymentSystemInit;
	private readonly Action syncLoginButtons = IntegrationCallbacks.SyncAllLoginButtons;
	private readonly Action showGifts = IntegrationCallbacks.ShowGiftsAndBonusesPopup;
	private readonly string lobbies = The.setup.LobbyServersUrl;

	public PopupsTestScreenTests()
	{
		EngineLoop.Reset();
		PlayerPrefs.DeleteAll();
		Integration.Deactivate();
		// No lobby list: the game's server is not needed for the screen.
		The.setup.LobbyServersUrl = null;
	}

	public void Dispose()
	{
		Integration.Deactivate();
		EngineLoop.Reset();
		PlayerPrefs.DeleteAll();
		The.setup.LobbyServersUrl = lobbies;
		GlobalSetup.cheats = GlobalSetup.fakePurchases = The.setup.fakeFriendsForced = false;
		IntegrationCallbacks.OnProgressReady = progressReady;
		IntegrationCallbacks.OnLoginFailed = loginFailed;
		IntegrationCallbacks.OnConnectionFailed = connectionFailed;
		IntegrationCallbacks.OnLoadFromBackup = loadFromBackup;
		IntegrationCallbacks.OnFriendsReceived = friendsReceived;
		IntegrationCallbacks.OnPaymentSystemInit = paymentSystemInit;
		IntegrationCallbacks.SyncAllLoginButtons = syncLoginButtons;
		IntegrationCallbacks.ShowGiftsAndBonusesPopup = showGifts;
	}

	private static void Click(GameObject go)
	{
		UICamera.Notify(go, "OnClick", null);
		EngineLoop.Run(30);
	}

	private static IngamePopup[] Shown()
	{
		return GuiBase.GetPopupParent().GetComponentsInChildren<IngamePopup>();
	}

	[Fact]
	public void ScreenMakesAMarkedButtonPerPopupOpensItAndRunsTheGiftChain()
	{
		PopupsTest screen = SceneBuilder.Build();
		EngineLoop.Run(30);
		Assert.NotNull(The.progress);
		UIButton[] buttons = screen.GetComponentsInChildren<UIButton>();
		Func<string, UIButton> button = text => buttons.Single(b => b.GetComponentInChildren<UILabel>().text == text);
		Assert.Equal(73 + 2, buttons.Length);
		Assert.True(buttons.All(b => b.isEnabled));
		Assert.Equal("", button("NotEnoughGoldPopup").transform.FindChild("Version").GetComponent<UILabel>().text);

		// A prefab older than the code's minimum is marked when its config is applied again.
		PrefabConfig config = screen.prefabConfig[0];
		config.Popups.Single(p => p is NotEnoughGoldPopup).version = 0;
		Click(screen.right.GetComponentInChildren<UIButton>().gameObject);
		Assert.Equal("1>0", button("NotEnoughGoldPopup").transform.FindChild("Version").GetComponent<UILabel>().text);

		Click(button("NotEnoughGoldPopup").gameObject);
		Assert.IsType<NotEnoughGoldPopup>(Shown().Single());
		Shown().Single().Close();
		EngineLoop.Run(2);

		// The prefabs as the scene holds them: the small popup's cancel button closes it, the offer
		// draws its image, and the simple invite popup's own button invites.
		Assert.False(button("GiftResponsePopups").transform.FindChild("NoAutoFocus").gameObject.activeSelf);
		Click(button("SmallItemPopup").gameObject);
		Click(((SmallItemPopup)Shown().Single()).CancelButton.gameObject);
		Assert.Empty(Shown());
		Click(button("SpecialOfferPopup").gameObject);
		SpecialOfferPopup offer = (SpecialOfferPopup)Shown().Single();
		Assert.True(offer.rewardPanel.activeInHierarchy);
		Assert.NotNull(offer.rewardPanel.GetComponent<UI2DSprite>().sprite2D);
		offer.Close();
		EngineLoop.Run(2);
		Click(button("InviteFriendsSimplePopup").gameObject);
		InviteFriendsSimplePopup invite = (InviteFriendsSimplePopup)Shown().Single();
		Assert.Same(invite.inviteButton, invite.inviteButtons.inviteButton);
		invite.Close();
		EngineLoop.Run(2);

		// Each gift popup opens the next one as it closes, until no gift is left.
		Click(button("GiftResponsePopups").gameObject);
		int opened = 0;
		while (Shown().Length > 0)
		{
			Assert.True(++opened < 10);
			Shown().Single().Close();
			EngineLoop.Run(30);
		}
		Assert.True(opened > 0);
		Assert.Equal(0, Friends.GiftCount());

		// With no popup open, a held left mouse pans the list.
		float x = screen.transform.position.x;
		Input.SetMouseButton(0, true);
		Input.SetAxis("Mouse X", 1f);
		EngineLoop.Run(10);
		Assert.True(screen.transform.position.x > x);
	}
}
