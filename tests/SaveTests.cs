/*
 * Checks that the save round-trips through PlayerPrefs, that unreadable data gives null or a new
 * save, and that older save versions are migrated on load. The constructor resets the engine loop
 * and Auth.currentAuth, wipes PlayerPrefs and creates a save, and Dispose resets the same shared
 * state. Reload writes a hand-built save of a chosen version through The.progress and reads it
 * back. The version-1 test starts a local game server, logs in and reports a win so that the
 * migration has server stars to fetch.
 */
using System;
using System.Net;
using System.Net.Sockets;
using UnityEngine;
using Xunit;

/// <summary>
/// Job 8: the save (ProgressAbstract, Saves) kept in PlayerPrefs, read back and migrated.
/// </summary>
[Collection("Game")]
public class SaveTests : IDisposable
{
	const Campaign First = Campaign.FirstCampaign;

	public SaveTests()
	{
		EngineLoop.Reset();
		Auth.currentAuth = null;
		PlayerPrefs.DeleteAll();
		Wealth.Init();
		Saves.LoadSaveOrCreateNew();
	}

	public void Dispose()
	{
		The.progress = null;
		Saves.isReady = false;
		Auth.currentAuth = null;
		EngineLoop.Reset();
		PlayerPrefs.DeleteAll();
	}

	/// <summary>
	/// Stores a save of the given version with these level scores and reads it back.
	/// </summary>
	static ProgressAbstract Reload(int version, params int[] levelScores)
	{
		ProgressAbstract old = new Progress { SaveVersion = version };
		// levelScores holds pairs of level index and score. Version-0 saves mark every level
		// Locked, so loading has to work out completion from the scores, while later versions mark
		// them Completed.
		for (int i = 0; i < levelScores.Length; i += 2)
		{
			old.GetCampaignProgress(First).levelProgress[levelScores[i]] = new LevelProgress { MaxScores = levelScores[i + 1], state = version == 0 ? LevelStatus.Locked : LevelStatus.Completed };
		}
		The.progress = old;
		Saves.SaveProgress();
		return Saves.LoadSave(false);
	}

	[Fact]
	public void ASaveIsKeptAndReadBackWithItsProgress()
	{
		ProgressLogic.SetLevelCompleted(First, 1, 2500);
		The.progress.AddGold(300);
		The.progress.InvitedFriends["f1"] = new FriendInvitation { invitedOn = DateTime.Now.Ticks };
		ProgressLogic.AddArtifact(ArtifactKind.DoubleGold, 600);

		ProgressAbstract loaded = Saves.LoadSave(false);
		Assert.Equal(300, loaded.GetCurrentGold());
		Assert.Equal(2500, loaded.GetCampaignProgress(First).levelProgress[1].MaxScores);
		Assert.True(loaded.GetCampaignProgress(First).IsLevelUnlocked(2));
		Assert.Equal(3, (int)loaded.Boosters[SpellKind.AddMoves]);
		Assert.Equal(ArtifactKind.DoubleGold, Assert.Single(loaded.Artifacts).ArtifactKind);
		Assert.Equal("Completed: 1", loaded.GetDescription());
		Assert.True(loaded.IsBetterThan(new Progress()));

		The.progress = loaded;
		Assert.False(loaded.CanInvite("f1"));
		// Moving invitedOn back one day more than GlobalSetup.InviteOnceInDays makes the friend
		// invitable again.
		loaded.InvitedFriends["f1"].invitedOn -= TimeSpan.FromDays(GlobalSetup.InviteOnceInDays + 1).Ticks;
		Assert.True(loaded.CanInvite("f1"));
	}

	[Fact]
	public void AnUnreadableSaveGivesWayToANewOne()
	{
		PlayerPrefs.SetString("save", "{not json");
		// Text that does not parse gives null when no fallback is asked for, and a new default
		// save with level 1 unlocked when it is.
		Assert.Null(Saves.LoadSave(false));
		Assert.True(Saves.LoadSave(true).GetCampaignProgress(First).IsLevelUnlocked(1));
	}

	[Fact]
	public void AVersion0SaveUnlocksFromItsScores()
	{
		// Pairs: level 1 scored 1500, level 2 scored 0, level 4 scored 1800. Loading should raise
		// the version to 1, mark level 1 Completed, unlock level 3 and open the second campaign.
		ProgressAbstract loaded = Reload(0, 1, 1500, 2, 0, 4, 1800);

		Assert.Equal(1, loaded.SaveVersion);
		Assert.Equal(LevelStatus.Completed, loaded.GetCampaignProgress(First).levelProgress[1].state);
		Assert.True(loaded.GetCampaignProgress(First).IsLevelUnlocked(3));
		Assert.True(loaded.GetCampaignProgress(Campaign.SecondCampaign).IsLevelUnlocked(1));
	}

	[Fact]
	public void AVersion1SaveTakesTheStarsTheServerKeeps()
	{
		// Binding port 0 lets the OS pick a free port, which is released and then given to the
		// game server.
		TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
		probe.Start();
		int port = ((IPEndPoint)probe.LocalEndpoint).Port;
		probe.Stop();
		GameServerHost server = GameServerHost.Start(port);
		string address = The.config.lobbyServerAddress;
		The.config.lobbyServerAddress = "http://127.0.0.1:" + port + "/";
		try
		{
			GameObject host = new GameObject("host");
			Server.SetInstance(host.AddComponent<Server>());
			ServerPaymentService login = host.AddComponent<ServerPaymentService>();
			login.StartCoroutine(login.RequestAuthCoroutine(new AuthRequest("stars", "device")));
			// The server must hold the login and the 3-star win for level 1 before the version-1
			// save is loaded.
			TestLoop.RunUntil(Auth.IsAuthorized);
			bool reported = false;
			login.StartCoroutine(Server.instance.SendPostRequestCoroutine(new LevelWinRequest { campaign = First, level = 1, scores = 1500, stars = 3 }, r => reported = true));
			TestLoop.RunUntil(() => reported);

			ProgressAbstract loaded = Reload(1, 1, 1500, 2, 2500);
			// This migration finishes on later loop steps, so the loop runs until SaveVersion is
			// 2. Level 1 then has the 3 stars the server keeps, and level 2, never reported, has
			// 2.
			TestLoop.RunUntil(() => loaded.SaveVersion == 2);
			Assert.Equal(3, loaded.GetCampaignProgress(First).levelProgress[1].stars);
			Assert.Equal(2, loaded.GetCampaignProgress(First).levelProgress[2].stars);
		}
		finally
		{
			// The address and the server are restored even when an assertion fails, because other
			// tests share them.
			The.config.lobbyServerAddress = address;
			server.Stop();
		}
	}
}
