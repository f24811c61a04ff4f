/*
 * Exercises the level-progress rules on a freshly created save: stars from score thresholds, level
 * and campaign unlocking, keys, challenges, artifacts, bought stars and building a default save.
 * The constructor wipes PlayerPrefs, initialises Wealth and loads or creates a save, so every test
 * starts from the same The.progress. Dispose clears the shared statics and puts back
 * The.setup.maxStars, which one test lowers. The Collection attribute places these tests in one
 * xUnit collection with the other classes that share this global state, so they never run in
 * parallel.
 */
using System;
using UnityEngine;
using Xunit;

/// <summary>
/// Job 7: level progress (ProgressLogic) on a new default save and the levels of src/levels.json.
/// </summary>
[Collection("Game")]
public class ProgressTests : IDisposable
{
	const Campaign First = Campaign.FirstCampaign, Second = Campaign.SecondCampaign, Third = Campaign.ThirdCampaign;

	public ProgressTests()
	{
		// PlayerPrefs must be empty before LoadSaveOrCreateNew runs, or a save left by an earlier
		// test would be read instead of a new default one.
		PlayerPrefs.DeleteAll();
		Wealth.Init();
		Saves.LoadSaveOrCreateNew();
	}

	public void Dispose()
	{
		The.gameLogic = null;
		The.progress = null;
		Saves.isReady = false;
		// One test caps maxStars at 2, so restoring 3 keeps later star counts uncapped.
		The.setup.maxStars = 3;
		PlayerPrefs.DeleteAll();
	}

	static LevelConfigAbstract Level(Campaign campaign, int index)
	{
		return ProgressLogic.GetLevelConfig(campaign, index);
	}

	static void Win(Campaign campaign, int index, int scores)
	{
		ProgressLogic.SetLevelCompleted(campaign, index, scores);
	}

	static ChallengeEvent Event(int id, int gold)
	{
		// The window opened a second ago and closes a minute from now, so the challenge is active
		// when it is added.
		long now = Utils.UnixTimeMillis();
		return new ChallengeEvent { id = id, levels = 1, startFrom = now - 1000, startTo = now + 60000, reward = new Reward { rewardType = RewardType.GOLD, amount = gold } };
	}

	[Fact]
	public void WinningALevelGivesItsStarsUnlocksTheNextAndSaves()
	{
		// With a game record in The.gameLogic, a 2500 win on level 1 should give 2 stars, stamp a
		// completion time, unlock level 2, make it current and write a save with one completed
		// level.
		The.gameLogic = new GameLogic { completedInMoves = 12 };
		Win(First, 1, 2500);

		Assert.Equal(2, ProgressLogic.GetStars(First, 1));
		Assert.NotEqual(0, ProgressLogic.GetLevelProgress(First, 1).completionTime);
		Assert.Equal(UnlockState.Unlocked, ProgressLogic.GetLevelUnlockState(Level(First, 2)));
		Assert.Equal(2, ProgressLogic.GetCurrentLevelAndCampaign().levelIndex);
		Assert.Equal(1, ProgressLogic.GetTotalCompletedLevelsCount(Saves.LoadSave(false)));
	}

	[Fact]
	public void StarsFollowTheThresholdsUpToMaxStarsAndTheBestScoreStays()
	{
		LevelConfigAbstract level = Level(First, 1);
		// On this level 999 gives 0 stars, 1000 gives 1 and 3000 gives 3, and maxStars 2 caps the
		// 3000 score at 2.
		Assert.Equal(0, ProgressLogic.GetStars(level, 999));
		Assert.Equal(1, ProgressLogic.GetStars(level, 1000));
		Assert.Equal(3, ProgressLogic.GetStars(level, 3000));
		The.setup.maxStars = 2;
		Assert.Equal(2, ProgressLogic.GetStars(level, 3000));

		// The stored score keeps the best result, so 1200 followed by 900 leaves 1200.
		ProgressLogic.SetLevelCompletedRaw(First, 1, 1200);
		ProgressLogic.SetLevelCompletedRaw(First, 1, 900);
		Assert.Equal(1200, ProgressLogic.GetLevelScores(First, 1));
	}

	[Fact]
	public void ACampaignOpensAfterTheOneBeforeOnlyWhenItsRequirementsFit()
	{
		// Winning level 4 of the first campaign opens the second. The third stays
		// RequirementsNotMet after a second-campaign win and only becomes Unlocked once bonusStars
		// is 9.
		Assert.Equal(UnlockState.Locked, ProgressLogic.GetCampaignUnlockState(Second));
		Win(First, 4, 4500);
		Assert.True(ProgressLogic.IsLevelUnlocked(Second, 1));
		Assert.Equal(Second, ProgressLogic.GetMaxUnlockedCampaign());

		Win(Second, 3, 7500);
		Assert.False(ProgressLogic.IsLevelUnlocked(Third, 1));
		Assert.Equal(UnlockState.RequirementsNotMet, ProgressLogic.GetCampaignUnlockState(Third));
		The.progress.bonusStars = 9;
		Assert.Equal(UnlockState.Unlocked, ProgressLogic.GetCampaignUnlockState(Third));

		Win(Third, 2, 9000);
		// A win in the third campaign must not create a progress entry under Campaign.Undefined.
		Assert.False(The.progress.ProgressByCampaign.ContainsKey(Campaign.Undefined));
	}

	[Fact]
	public void ALevelWithRequirementsOpensOnceTheyFit()
	{
		Win(First, 1, 1000);
		Win(First, 2, 1200);
		Assert.Equal(UnlockState.Unlocked, ProgressLogic.GetLevelUnlockState(Level(First, 2)));
		// Level 4 stays Locked because level 3 is not won. Level 3 waits on keys: 2 leave 1
		// remaining, and 3 more bring it to 0, not below. It then reads RequirementsMet, and only
		// UnlockLevel moves it on.
		Assert.Equal(UnlockState.Locked, ProgressLogic.GetLevelUnlockState(Level(First, 4)));
		Assert.Equal(UnlockState.RequirementsNotMet, ProgressLogic.GetLevelUnlockState(Level(First, 3)));

		ProgressLogic.AddKeys(2, First, 3);
		Assert.Equal(1, ProgressLogic.GetRemainingKeys(First, 3));
		ProgressLogic.AddKeys(3, First, 3);
		Assert.Equal(0, ProgressLogic.GetRemainingKeys(First, 3));
		Assert.Equal(UnlockState.RequirementsMet, ProgressLogic.GetLevelUnlockState(Level(First, 3)));

		ProgressLogic.UnlockLevel(First, 3);
		Assert.Equal(UnlockState.RequirementsMetUnlocked, ProgressLogic.GetLevelUnlockState(Level(First, 3)));
	}

	[Fact]
	public void AChallengeRewardsWinningItsLevelAndIsRemoved()
	{
		ProgressLogic.AddChallenge(Event(7, 500));
		// On a new save, a one-level challenge targets level 2. Winning level 1 leaves it in
		// place, and winning level 2 pays its 500 gold and removes it.
		Assert.Equal(2, Assert.Single(The.progress.Challenges).targetLevel);

		Win(First, 1, 1000);
		Assert.Single(The.progress.Challenges);
		Win(First, 2, 1200);
		Assert.Empty(The.progress.Challenges);
		Assert.Equal(500, The.progress.GetCurrentGold());
	}

	[Fact]
	public void CleanupKeepsOnlyTheChallengesAddedAgainAfterInvalidating()
	{
		ProgressLogic.AddChallenge(Event(1, 10));
		ProgressLogic.AddChallenge(Event(2, 10));
		// After InvalidateChallenges, only a challenge added again (id 2) survives
		// CleanupChallenges.
		ProgressLogic.InvalidateChallenges();
		ProgressLogic.AddChallenge(Event(2, 10));
		ProgressLogic.CleanupChallenges();
		Assert.Equal(2, Assert.Single(The.progress.Challenges).id);
	}

	[Fact]
	public void AnArtifactWithADurationExpiresAndIsRemoved()
	{
		ProgressLogic.AddArtifact(ArtifactKind.DoubleGold, 60);
		ProgressLogic.AddArtifact(ArtifactKind.ExtraMoves);
		Assert.True(ProgressLogic.HasArtifact(ArtifactKind.DoubleGold));

		// Pushing createdAt back past the 60 duration makes DoubleGold read as absent and removes
		// it, while ExtraMoves, added without a duration, stays.
		ProgressLogic.GetArtifact(ArtifactKind.DoubleGold).createdAt -= 61;
		Assert.False(ProgressLogic.HasArtifact(ArtifactKind.DoubleGold));
		Assert.Equal(ArtifactKind.ExtraMoves, Assert.Single(The.progress.Artifacts).ArtifactKind);
	}

	[Fact]
	public void BoughtStarsGoAtMostTwoToEachCompletedLevel()
	{
		Win(First, 1, 1000);
		Win(First, 2, 1200);
		// Each level starts with 1 star. Level 1 takes two bought stars to reach 3, and level 2
		// takes the last one to reach 2, for 5 in total.
		ProgressLogic.AssignBoughtStars(3);
		Assert.Equal(3, ProgressLogic.GetStars(First, 1));
		Assert.Equal(2, ProgressLogic.GetStars(First, 2));
		Assert.Equal(5, ProgressLogic.GetTotalStars());
	}

	[Fact]
	public void TheDefaultSaveIsBuiltApartFromThePlayersSave()
	{
		ProgressAbstract player = The.progress;
		player.Boosters.Clear();
		ProgressAbstract fresh = new Progress();
		// SetupDefaultSave fills only the object it is given. The player's save, with its boosters
		// cleared, stays in The.progress, and nothing is written to PlayerPrefs.
		ProgressLogic.SetupDefaultSave(fresh);

		Assert.Same(player, The.progress);
		Assert.Empty(player.Boosters);
		Assert.Equal(3, (int)fresh.Boosters[SpellKind.AddMoves]);
		Assert.True(fresh.GetCampaignProgress(First).IsLevelUnlocked(1));
		Assert.Equal(ProgressAbstract.CurrentSaveFormat, fresh.SaveVersion);
		Assert.Null(Saves.LoadSave(false));
	}
}
