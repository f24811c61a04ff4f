/*
 * Static helpers that read and change the player's saved progress held in The.progress. The
 * progress is organised as CampaignProgress records per campaign, each holding LevelProgress
 * records per level, and lookups create missing records on demand. Stars come from a level's best
 * score compared with its thresholds. Completing a level records the score, raises the campaign's
 * maxUnlockedLevelIndex, unlocks the next level or the next campaign's first level, pays out
 * matching challenges and reports the win. Campaign and level unlock states are derived from that
 * data plus requirement objects. Artifacts, keys and challenges live in the same progress object
 * and are saved through Saves after most changes.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public static class ProgressLogic
{
	internal static HashSet<LevelConfigAbstract> gotStar1 = new HashSet<LevelConfigAbstract>();
	internal static HashSet<LevelConfigAbstract> gotStar2 = new HashSet<LevelConfigAbstract>();
	internal static HashSet<LevelConfigAbstract> gotStar3 = new HashSet<LevelConfigAbstract>();
	/// <summary>
	/// Bought stars that could not be spent yet, keyed by campaign; AssignBoughtStars(int) adds the
	/// unspent remainder to the entry of the highest unlocked campaign.
	/// </summary>
	private static Dictionary<Campaign, int> StarsBought = new Dictionary<Campaign, int>();

	/// <summary>
	/// Scans every campaign and keeps the one with the greatest enum value whose unlock state is
	/// exactly Unlocked. It returns None when no progress is loaded or no campaign is unlocked.
	/// </summary>
	public static Campaign GetMaxUnlockedCampaign()
	{
		if (The.progress == null)
		{
			Debug.Log("No progress");
			return Campaign.None;
		}

		var campaign = Campaign.None;
		var campaigns = new List<Campaign>(The.campaigns.GetCampaigns());
		foreach (var camp in campaigns)
		{
			if (IsCampaignUnlocked(camp) && campaign < camp)
			{
				campaign = camp;
			}
		}
		
		return campaign;
	}

	/// <summary>
	/// Returns the campaign with the greatest enum value, whether unlocked or not, or None when no
	/// progress is loaded.
	/// </summary>
	public static Campaign GetLastCampaign()
	{
		if (The.progress == null)
		{
			return Campaign.None;
		}

		var campaign = Campaign.None;
		var campaigns = new List<Campaign>(The.campaigns.GetCampaigns());
		foreach (var camp in campaigns)
		{
			if (campaign < camp)
			{
				campaign = camp;
			}
		}

		return campaign;
	}

	/// <summary>
	/// Looks up a friend's best score for the level by the level's campaign and index, and returns
	/// 0 for a null friend, null level or missing entry.
	/// </summary>
	public static int GetScore(FriendInfo thisFriendInfo, LevelConfigAbstract levelConfig)
	{
		if (levelConfig == null)
		{
			return 0;
		}

		if (thisFriendInfo == null)
		{
			return 0;
		}

		var camp = levelConfig.Campaign;
		var levelId = levelConfig.Index;

		Dictionary<int, int> scores = GetScoreList(thisFriendInfo, camp);


		if (!scores.ContainsKey(levelId))
		{
			return 0;
		}

		return scores[levelId];
	}

	/// <summary>
	/// Walks the friend's response down to the per-campaign score map and returns a new empty
	/// dictionary if any link is null or the campaign is absent. Otherwise it returns the friend's
	/// own dictionary, so callers must not edit it.
	/// </summary>
	public static Dictionary<int, int> GetScoreList(FriendInfo thisFriendInfo, Campaign currentCampaign)
	{
		if (thisFriendInfo == null
		    || thisFriendInfo.friendInfoResponse == null
		    || thisFriendInfo.friendInfoResponse.campaigns == null
		    || thisFriendInfo.friendInfoResponse.campaigns.levels == null
		    || !thisFriendInfo.friendInfoResponse.campaigns.levels.ContainsKey(currentCampaign)
		    || thisFriendInfo.friendInfoResponse.campaigns.levels[currentCampaign].levelScores == null)
		{
			return new Dictionary<int, int>();
		}

		return thisFriendInfo.friendInfoResponse.campaigns.levels[currentCampaign].levelScores;
	}

	public static long GetCurrentScore()
	{
		return The.gameLogicAbstract.score.GetValue();
	}

	public static long GetLeaderboardScore()
	{
		return The.gameLogicAbstract.GetLeaderboardScores();
	}

	/// <summary>
	/// The loop does not break, so it returns the last unlocked, uncompleted level in list order
	/// within the highest unlocked campaign, or null if there is none.
	/// </summary>
	public static LevelConfigAbstract GetNextUnlockedLevel()
	{
		LevelConfigAbstract nextLevel = null;
		Campaign maxCampaign = GetMaxUnlockedCampaign();
		var levels = new List<LevelConfigAbstract>(The.campaigns.GetLevels(maxCampaign));
		foreach (var level in levels)
		{
			if (IsLevelUnlocked(level) && !IsLevelCompleted(level))
			{
				nextLevel = level;
			}
		}
		return nextLevel;
	}

	/// <summary>
	/// This has a side effect. If the campaign is completed it unlocks and returns the last level.
	/// If maxUnlockedLevelIndex is 0 it returns level 1 without unlocking anything. Otherwise it
	/// unlocks that index and returns it, so a max of 5 yields (campaign, 5) with level 5 unlocked.
	/// </summary>
	public static CampaignLevelIndex GetMaxUnlockedLevelAndCampaign()
	{
		Campaign maxCampaign = GetMaxUnlockedCampaign();
		int maxLevelIndex = (int)GetCampaignProgress(maxCampaign).maxUnlockedLevelIndex;

		if (IsCampaignCompleted(maxCampaign))
		{
			UnlockLevel(maxCampaign, The.campaigns.GetLevelCount(maxCampaign));
			return CampaignLevelIndex.ConstructValidLevelIndex(maxCampaign,
			                                                   The.campaigns.GetLevelCount(maxCampaign));
		}

		if (maxLevelIndex == 0)
		{
			return CampaignLevelIndex.ConstructValidLevelIndex(maxCampaign, 1);
		}
		UnlockLevel(maxCampaign, maxLevelIndex);
		return CampaignLevelIndex.ConstructValidLevelIndex(maxCampaign, maxLevelIndex);
	}

	/// <summary>
	/// Returns the first level, in GetAllLevels order, that IsLevelCurrent accepts; i only counts
	/// scanned levels for the log. It falls back to the highest unlocked level.
	/// </summary>
	public static CampaignLevelIndex GetCurrentLevelAndCampaign()
	{
		int i = 0;
		var levels = new List<LevelConfigAbstract>(The.campaigns.GetAllLevels());
		foreach (var level in levels)
		{
			if (IsLevelCurrent(level))
			{
				return CampaignLevelIndex.ConstructValidLevelIndex(level.Campaign, level.Index);
			}

			i++;
		}

		UnityEngine.Debug.Log("GetNextLevelAndCampaign:" + i);
		return GetMaxUnlockedLevelAndCampaign();
	}

	/// <summary>
	/// Goes through unlocked campaigns in order and returns their first level with fewer than 3
	/// stars, or null when all have 3. GetStars caps at The.setup.maxStars, so a cap below 3 makes
	/// the first level always match.
	/// </summary>
	public static CampaignLevelIndex GetMinIncompleteUnlockedLevelAndCampaign()
	{
		int i = 0;
		var campaigns = new List<Campaign>(The.campaigns.GetCampaigns());
		foreach (var campaign in campaigns)
		{
			if (IsCampaignUnlocked(campaign))
			{
				var levels = new List<LevelConfigAbstract>(The.campaigns.GetLevels(campaign));
				foreach (var level in levels)
				{
					if (GetStars(level) < 3)
					{
						UnityEngine.Debug.Log("Min incomplete found:" + i);
						return CampaignLevelIndex.ConstructValidLevelIndex(level.Campaign, level.Index);
					}

					i++;
				}
			}
		}

		UnityEngine.Debug.Log("Min incomplete not found:" + i);
		return null;
	}

	/// <summary>
	/// The game counts as completed when the last campaign by enum order has its last level
	/// completed.
	/// </summary>
	public static bool IsGameCompleted()
	{
		return IsCampaignCompleted(GetLastCampaign());
	}

	/// <summary>
	/// Returns the stored best score for a level, or 0 when there is no progress or no record. It
	/// does not create a record.
	/// </summary>
	public static int GetLevelScores(Campaign campaign, int levelIndex)
	{
		CampaignProgress campaignProgress = GetCampaignProgress(campaign);
		if (campaignProgress == null)
		{
			Debug.LogError("CampaignPogress - null");
			return 0;
		}
		LevelProgress levelProgress;
		if (campaignProgress.levelProgress.TryGetValue(levelIndex, out levelProgress))
		{
			return levelProgress.MaxScores;
		}
		return 0;
	}

	/// <summary>
	/// The int best score is widened to float for the threshold comparison.
	/// </summary>
	public static int GetStars(LevelConfigAbstract level)
	{
		float score = GetLevelScores(level.Campaign, level.Index);
		return GetStars(level, score);
	}

	/// <summary>
	/// Caps the raw 0..3 result at the configured maximum star count.
	/// </summary>
	public static int GetStars(LevelConfigAbstract level, float levelScores)
	{
		return Mathf.Min(The.setup.maxStars, GetStarsRaw(level, levelScores));
	}

	public static int GetStars(Campaign campaign, int levelIndex)
	{
		var config = GetLevelConfig(campaign, levelIndex);

		if (config == null)
		{
			return 0;
		}

		return GetStars(config);
	}

	public static LevelConfigAbstract GetLevelConfig(CampaignLevelIndex index)
	{
		return GetLevelConfig(index.campaign, index.levelIndex);
	}

	public static LevelConfigAbstract GetLevelConfig(Campaign campaign, int levelIndex)
	{
		return The.campaigns.GetLevelByIndex(campaign, levelIndex, true);
	}

	public static int GetStars(Campaign campaign, int levelIndex, int scores)
	{
		var config = GetLevelConfig(campaign, levelIndex);

		if (config == null)
		{
			return 0;
		}

		return GetStars(config, scores);
	}

	/// <summary>
	/// A score equal to a threshold earns that star. With thresholds 100/200/300, a score of 99
	/// gives 0, 200 gives 2, and 300 or more gives 3.
	/// </summary>
	private static int GetStarsRaw(LevelConfigAbstract level, float levelScores)
	{
		if (levelScores < level.GetNeededScoreFor(1))
		{
			return 0;
		}

		if (levelScores < level.GetNeededScoreFor(2))
		{
			return 1;
		}

		if (levelScores < level.GetNeededScoreFor(3))
		{
			return 2;
		}

		return 3;
	}

	/// <summary>
	/// On a miss it stores a new record in the Locked state, so even a read adds an entry to the
	/// campaign's levelProgress.
	/// </summary>
	public static LevelProgress GetLevelProgress(Campaign campaign, int index)
	{
		var campaignProgress = GetCampaignProgress(campaign);
		LevelProgress levelProgress;
		if (campaignProgress.levelProgress.TryGetValue(index, out levelProgress))
		{
			return levelProgress;
		}
		levelProgress = new LevelProgress();
		levelProgress.state = LevelStatus.Locked;
		campaignProgress.levelProgress[index] = levelProgress;
		return levelProgress;
	}

	/// <summary>
	/// Logs and returns null when no progress or no per-campaign map exists. Otherwise it returns
	/// the campaign's record, adding a fresh CampaignProgress the first time a campaign is asked
	/// for.
	/// </summary>
	public static CampaignProgress GetCampaignProgress(Campaign campaign)
	{
		if (The.progress == null)
		{
			Debug.LogError("The.progress = null");
			return null;
		}

		if (The.progress.ProgressByCampaign == null)
		{
			Debug.LogError("The.progress.ProgressByCampaign = null");
			return null;
		}

		{
			CampaignProgress campaignProgress;
			if (!The.progress.ProgressByCampaign.TryGetValue(campaign, out campaignProgress))
			{
				campaignProgress = new CampaignProgress();
				The.progress.ProgressByCampaign.Add(campaign, campaignProgress);
			}

			return campaignProgress;
		}
	}

	/// <summary>
	/// Only the first completion is stamped, and 0 means no stamp yet. The call to GetLevelProgress
	/// creates the level record if it is missing.
	/// </summary>
	private static void SetLevelTimestamp(Campaign campaign, int levelIndex)
	{
		var levelProgress = GetLevelProgress(campaign, levelIndex);
		if (levelProgress.completionTime != 0)
		{
			//already have timestamp of first completion
			return;
		}

		levelProgress.completionTime = Utils.GetUnixTime();
	}

	/// <summary>
	/// The order matters. The timestamp step creates the level record, so SetLevelCompletedRaw then
	/// finds an existing record and only raises MaxScores and sets Completed. Challenges are
	/// checked before any unlocking happens.
	/// </summary>
	public static void SetLevelCompleted(Campaign campaign, int levelIndex, int scores)
	{
		Wealth.ReturnLife();
		SetLevelTimestamp(campaign, levelIndex); 
		SetLevelCompletedRaw(campaign, levelIndex, scores);
		TriggerChallenge(campaign, levelIndex);

		CampaignProgress campaignProgress = GetCampaignProgress(campaign);
		campaignProgress.maxUnlockedLevelIndex = (pint)Mathf.Max((int)campaignProgress.maxUnlockedLevelIndex,
		                                                   levelIndex + 1);

		// On the last level of a campaign, the next campaign's level 1 is unlocked only when it
		// has no requirements. Without a next campaign, the same index+1 rule as the else branch
		// is used. Levels with requirements stay locked here.
		if (The.campaigns.GetLevelCount(campaign) == levelIndex)
		{
			Campaign nextCampaign = The.campaignSetup.GetNextCampaign(campaign);
			if (nextCampaign != Campaign.Undefined)
			{
				if (GetRequirements(nextCampaign, 1).IsEmpty())
				{
					GetCampaignProgress(nextCampaign).UnlockLevel(1);
				}
			}
			else
			{
				if (GetRequirements(campaign, levelIndex + 1).IsEmpty())
				{
					campaignProgress.UnlockLevel(levelIndex + 1);
				}
			}
		}
		else
		{
			if (GetRequirements(campaign, levelIndex + 1).IsEmpty())
			{
				campaignProgress.UnlockLevel(levelIndex + 1);
			}
		}
		int stars = GetStars(campaign, levelIndex, scores);
		LevelConfigAbstract level = GetLevelConfig(campaign, levelIndex);
		if (The.gameLogic != null)
		{
			// -1 marks a limit type the level does not use. The win is reported and progress is
			// pushed to the server only while The.gameLogic exists.
			int completedInMoves = level.IsMoveLimit ? The.gameLogic.completedInMoves : -1;
			int completedInTime = level.IsTimeLimit ? The.gameLogic.completedInTime : -1;
			Server.ReportLevelWin(level.Campaign, level.Index, level.version, level.patchVersion, 
			                      scores, stars, completedInMoves, completedInTime, The.gameLogic.usedBoosters);
			Saves.SaveProgressToServer();
		}
	}

	/// <summary>
	/// For a level that does not exist, it logs a warning and returns a fresh LevelRequirements
	/// instead of null.
	/// </summary>
	public static LevelRequirements GetRequirements(Campaign campaign, int index)
	{
		LevelConfigAbstract level = GetLevelConfig(campaign, index);
		if (level == null)
		{
			Debug.LogWarning("Requested requirements for non-existing level (" + campaign + "-" + index + ") - returning empty");
			return new LevelRequirements();
		}
		return level.GetRequirements();
	}

	/// <summary>
	/// Raises maxUnlockedLevelIndex to levelIndex+1. A new record gets the score and stars. An
	/// existing one keeps the higher score (best 1200, new 900 stays 1200) and has its stored stars
	/// left as they were.
	/// </summary>
	public static void SetLevelCompletedRaw(Campaign campaign, int levelIndex, int scores)
	{
		CampaignProgress campaignProgress = GetCampaignProgress(campaign);
		campaignProgress.maxUnlockedLevelIndex = (pint)Mathf.Max((int)campaignProgress.maxUnlockedLevelIndex,
		                                                   levelIndex + 1);
		Debug.Log("Level completed:" + campaign + " #" + levelIndex + ":" + scores);
		CampaignProgress camp = GetCampaignProgress(campaign);
		LevelProgress levelProgress;
		int stars = GetStars(campaign, levelIndex, scores);
		if (!camp.levelProgress.TryGetValue(levelIndex, out levelProgress))
		{
			// first completion
			levelProgress = new LevelProgress(scores, stars);
			levelProgress.state = LevelStatus.Completed;
			camp.levelProgress[levelIndex] = levelProgress;
		}
		else
		{
			levelProgress.MaxScores = Mathf.Max(levelProgress.MaxScores, scores);
			levelProgress.state = LevelStatus.Completed;
		}
	}

	/// <summary>
	/// Counts, across all campaigns, the level records whose best score is positive. A null
	/// progress logs an error and counts 0.
	/// </summary>
	public static int GetTotalCompletedLevelsCount(ProgressAbstract progress)
	{
		int res = 0;
		if (progress == null)
		{
			Debug.LogError("Progress is null while: GetTotalCompletedLevelsCount");
			return 0;
		}
		foreach (KeyValuePair<Campaign, CampaignProgress> prog in progress.ProgressByCampaign)
		{
			foreach (KeyValuePair<int, LevelProgress> level in prog.Value.levelProgress)
			{
				if (IsCompleted(level.Value))
				{
					res++;
				}
			}
		}
		return res;
	}

	public static bool IsLevelCompleted(LevelConfigAbstract level)
	{
		if (level == null)
		{
			Debug.LogError("Trying to get completed state for null level!");
			return false;
		}
		return IsLevelCompleted(level.Campaign, level.Index);
	}

	public static bool IsLevelCompleted(CampaignLevelIndex campaignLevelIndex)
	{
		return IsLevelCompleted(campaignLevelIndex.campaign, campaignLevelIndex.levelIndex);
	}

	/// <summary>
	/// Completion is judged by a positive best score, not by the record's state field. A missing
	/// record counts as not completed.
	/// </summary>
	public static bool IsLevelCompleted(Campaign campaign, int index)
	{
		LevelProgress value;
		if (GetCampaignProgress(campaign).levelProgress.TryGetValue(index, out value))
		{
			return IsCompleted(value);
		}
		return false;
	}

	/// <summary>
	/// Started means a positive score or at least one failure, and a level without a record is not
	/// started.
	/// </summary>
	public static bool IsLevelStarted(LevelConfigAbstract level)
	{
		if (level == null)
		{
			Debug.LogError("Trying to get started state for null level!");
			return false;
		}
		LevelProgress levelProgress;
		if (GetCampaignProgress(level.Campaign).levelProgress.TryGetValue(level.Index, out levelProgress))
		{
			return IsStarted(levelProgress);
		}
		return false;
	}

	/// <summary>
	/// No level is current in a completed campaign. Otherwise the level at maxUnlockedLevelIndex is
	/// current. In a campaign that is not unlocked, only level 1 is current, and only while the
	/// campaign's requirements are unmet. In an unlocked campaign with max 0, level 1 is current.
	/// </summary>
	public static bool IsLevelCurrent(LevelConfigAbstract level)
	{
		if (level == null)
		{
			Debug.LogError("Trying to get current state for null level!");
			return false;
		}
		if(IsCampaignCompleted(level.Campaign))
		{
		    return false;
		}

		if ((int)GetCampaignProgress(level.Campaign).maxUnlockedLevelIndex == level.Index)
		{
			return true;
		}
		if (!IsCampaignUnlocked(level.Campaign))
		{
			if (level.Index == 1 && IsCampaignRequirementsNotMet(level.Campaign))
			{
				return true;
			}
			return false;
		}
		return (int)GetCampaignProgress(level.Campaign).maxUnlockedLevelIndex == 0 && level.Index == 1;
	}

	/// <summary>
	/// Both Unlocked and RequirementsMetUnlocked count as unlocked; RequirementsMet alone, meaning
	/// not yet unlocked, does not.
	/// </summary>
	public static bool IsLevelUnlocked(LevelConfigAbstract level)
	{
        UnlockState levelUnlockState = GetLevelUnlockState(level);
		return (levelUnlockState == UnlockState.Unlocked || levelUnlockState == UnlockState.RequirementsMetUnlocked);
	}

	/// <summary>
	/// Uses the campaign record's own unlock check and gives false when no progress is loaded.
	/// </summary>
	public static bool IsLevelUnlocked(Campaign campaign, int index)
	{
		var campaignProgress = GetCampaignProgress(campaign);
		if (campaignProgress != null)
		{
			return campaignProgress.IsLevelUnlocked(index);
		}
		return false;
	}

    /// <summary>
    /// In the Auto game kind every level with a non-null requirements object is Unlocked.
    /// Otherwise, a level not unlocked in progress is Locked when it has no requirements,
    /// RequirementsMet when they fit and RequirementsNotMet otherwise. An unlocked level is
    /// Unlocked or RequirementsMetUnlocked depending on whether it has requirements.
    /// </summary>
    public static UnlockState GetLevelUnlockState(LevelConfigAbstract level)
	{
		if (level == null)
		{
			Debug.LogError("Trying to get unlocked state for null level!");
			return UnlockState.Locked;
		}

		CampaignProgress progressOfCampaign = GetCampaignProgress(level.Campaign);
		LevelRequirements levelRequirements = GetRequirements(level.Campaign, level.Index);

		if (levelRequirements == null)
		{
			return UnlockState.Locked;
		}

		if (The.gameKind == GameKind.Auto)
		{
			return UnlockState.Unlocked;
		}

		if (!progressOfCampaign.IsLevelUnlocked(level.Index))
		{
			if (levelRequirements.IsEmpty())
			{
				return UnlockState.Locked;
			}

			if (levelRequirements.Fits(level))
			{
				return UnlockState.RequirementsMet;
			}

			return UnlockState.RequirementsNotMet;
		}
		else
		{
			if (levelRequirements.IsEmpty())
			{
				return UnlockState.Unlocked;
			}

			return UnlockState.RequirementsMetUnlocked;
		}
	}

	/// <summary>
	/// True when the level carries a non-empty requirements object.
	/// </summary>
	public static bool IsLevelWithRequirements(LevelConfigAbstract level)
	{
		if (level == null)
		{
			Debug.LogError("Trying to get unlocked state for null level!");
			return false;
		}		

		LevelRequirements levelRequirements = GetRequirements(level.Campaign, level.Index);

		if (levelRequirements.IsEmpty())
		{
			return false;
		}

		return true;
	}

	/// <summary>
	/// Works from maxUnlockedLevelIndex alone. An index below it is Unlocked, an index equal to it
	/// is Unlocked only if requirements fit, a level 1 above it takes the campaign's state, and
	/// other indexes are Locked.
	/// </summary>
	public static UnlockState GetLevelUnlockStateOld(LevelConfigAbstract level)
	{
		if (level == null)
		{
			Debug.LogError("Trying to get unlocked state for null level!");
			return UnlockState.Locked;
		}
		if ((int)GetCampaignProgress(level.Campaign).maxUnlockedLevelIndex > level.Index)
		{
			return UnlockState.Unlocked;
		}
		if ((int)GetCampaignProgress(level.Campaign).maxUnlockedLevelIndex == level.Index)
		{
			if (GetRequirements(level.Campaign, level.Index).Fits(level))
			{
				return UnlockState.Unlocked;
			}
			return UnlockState.RequirementsNotMet;
		}
		if (level.Index != 1)
		{
			return UnlockState.Locked;
		}
		return GetCampaignUnlockState(level.Campaign);
	}

	public static bool IsCampaignRequirementsNotMet(Campaign campaign)
	{
		return GetCampaignUnlockState(campaign) == UnlockState.RequirementsNotMet;
    }
    
	public static bool IsCampaignUnlocked(Campaign campaign)
	{
		return GetCampaignUnlockState(campaign) == UnlockState.Unlocked;
	}

	/// <summary>
	/// A campaign is unlocked when it is unlocked by default or its level 1 is unlocked. Otherwise
	/// every required campaign must be completed, and an empty requirement list passes. Only then
	/// is availability checked; if a requirement is incomplete the result is Locked.
	/// </summary>
	public static UnlockState GetCampaignUnlockState(Campaign campaign)
	{
		if (The.campaignSetup.IsUnlockedByDefault(campaign))
		{
			return UnlockState.Unlocked;
		}
		if (IsLevelUnlocked(campaign, 1))
		{
			return UnlockState.Unlocked;
		}
		else
		{
			bool campaignsCompletionChecker = true;
		
			List<Campaign> campaignRequirements = The.campaignSetup.GetCampaignRequirements(campaign);

			foreach (var campaignRequirement in campaignRequirements)
			{
				// Once a requirement fails, the && skips IsCampaignCompleted for the remaining
				// entries, though the loop still runs over them.
				campaignsCompletionChecker = campaignsCompletionChecker && IsCampaignCompleted(campaignRequirement);
			}

			if (campaignsCompletionChecker)
			{
				return IsCampaignAvailable(campaign);
			}
			else
			{
				return UnlockState.Locked;
			}
		}
	}

	/// <summary>
	/// Completion means the level whose index equals the level count is completed, which assumes
	/// levels are numbered 1..count.
	/// </summary>
	public static bool IsCampaignCompleted(Campaign campaign)
	{
		var campaignProgress = GetCampaignProgress(campaign);
		if (campaignProgress == null)
		{
			return false;
		}
		return IsLevelCompleted(campaign, The.campaigns.GetLevelCount(campaign));
	}

	/// <summary>
	/// Map skipping is allowed only before any level is completed, and then only when next is null
	/// or its IndexTotal is at most 1. A missing progress logs an error and counts as zero
	/// completed.
	/// </summary>
	public static bool CanSkipMap(LevelConfigAbstract next)
	{
		if(The.progress == null)
		{
			Debug.LogError("The.progress = null!");
		}

		int totalLevelsCompleted = GetTotalCompletedLevelsCount(The.progress);

		if (next != null && totalLevelsCompleted == 0 && (next.IndexTotal > 1))
		{
			return false;
		}
		return totalLevelsCompleted == 0;
	}

	/// <summary>
	/// Builds, per campaign with a record, the best scores of completed levels and the highest
	/// completed index. A campaign with no completed levels still appears, with lastLevel 0.
	/// </summary>
	public static LevelsStatus GetAllLevelScores()
	{
		LevelsStatus levelsStatus = new LevelsStatus();
		levelsStatus.levels = new Dictionary<Campaign, CampaignInfo>();
		foreach (var campaignProgressPair in The.progress.ProgressByCampaign)
		{
			var campaign = campaignProgressPair.Key;
			var campaignProgress = campaignProgressPair.Value;
			if (campaignProgress != null)
			{

				CampaignInfo campaignInfo = new CampaignInfo()
				                            {
					                            levelScores = new Dictionary<int, int>(),
					                            lastLevel = 0
				                            };
				int lastLevel = 0;
				foreach (var progressByLevel in campaignProgress.levelProgress)
				{
					var level = progressByLevel.Value;
					var levelId = progressByLevel.Key;
					if (level != null && IsCompleted(level))
					{
						lastLevel = Math.Max(lastLevel, levelId);
						campaignInfo.levelScores.Add(levelId, level.MaxScores);
					}
				}

				campaignInfo.lastLevel = lastLevel;
				levelsStatus.levels.Add(campaign, campaignInfo);
			}
		}
		return levelsStatus;
	}

	private static bool IsCompleted(LevelProgress level)
	{
		return level.MaxScores > 0;
	}

	private static bool IsStarted(LevelProgress level)
	{
		return level.MaxScores > 0 || level.TimesFailed > 0;
	}


	/// <summary>
	/// Bonus stars plus the capped stars of every non-null level in every campaign.
	/// </summary>
	public static int GetTotalStars()
	{
		var starsTotal = The.progress.bonusStars;

		var levels = new List<LevelConfigAbstract>(The.campaigns.GetAllLevels());
		foreach (var level in levels)
		{
			if (level != null)
			{
				starsTotal += GetStars(level);
			}
		}
		return starsTotal;
	}

	public static int GetStarsInCampaign(Campaign campaign)
	{
		int starsTotal = 0;
		var levels = new List<LevelConfigAbstract>(The.campaigns.GetLevels(campaign));
		foreach (var level in levels)
		{
			if (level!=null)
			{
				starsTotal += GetStars(level);
			}
		}
		return starsTotal;
	}

	/// <summary>
	/// Counts 3 per non-null level and ignores The.setup.maxStars.
	/// </summary>
	public static int GetTotalStarsInCampaign(Campaign campaign)
	{
		int starsTotal = 0;
		var levels = new List<LevelConfigAbstract>(The.campaigns.GetLevels(campaign));
		foreach (var level in levels)
		{
			if (level != null)
			{
				starsTotal += 3;
			}
		}
		return starsTotal;
	}

	private static void AssignBoughtStars()
	{
		StarsBought[GetMaxUnlockedCampaign()] = AssignStars(StarsBought[GetMaxUnlockedCampaign()]);
	}

	/// <summary>
	/// Spends bought stars on completed levels of the highest unlocked campaign and banks what is
	/// left. For example, 5 stars over three completed levels gives 2, 2 and 1, leaving 0. Resource
	/// listeners are refreshed for both stars and campaigns.
	/// </summary>
	public static void AssignBoughtStars(int amount)
	{
		int leftover = AssignStars(amount);

		var campaign = GetMaxUnlockedCampaign();
		if (!StarsBought.ContainsKey(campaign))
		{
			StarsBought.Add(campaign, 0);
			Debug.Log("Stars bought not found for campaign:" + campaign);
		}

		StarsBought[campaign] += leftover;
		GuiBase.UpdateResourceListeners(ResourceType.Star, "AssignBoughtStars");
		GuiBase.UpdateResourceListeners(ResourceType.Campaigns, "AssignBoughtStarsToCampaign");
	}

	/// <summary>
	/// Each completed level takes up to 2 and reduces the amount by 2 even if it already has 3
	/// stars. The remainder is clamped so a final odd unit never goes negative.
	/// </summary>
	private static int AssignStars(int amount)
	{
		Campaign campaign = GetMaxUnlockedCampaign();
		var levels = new List<LevelConfigAbstract>(The.campaigns.GetLevels(campaign));
		foreach (var level in levels)
		{
			if (amount <= 0)
			{
				break;
			}
			if (!IsLevelCompleted(level))
			{
				continue;
			}

			IncreaseStarsCount(level, Math.Min(amount, 2));
			amount -= 2;
		}

		return Mathf.Max(0, amount);
	}

	/// <summary>
	/// Raises the best score to the threshold for the current stars plus the amount, capped at 3,
	/// and never lowers it. A 1-star level given 2 gets the 3-star score.
	/// </summary>
	private static void IncreaseStarsCount(LevelConfigAbstract level, int leftAmount)
	{
		if (!IsLevelCompleted(level))
		{
			return;
		}
		LevelProgress levelProgress = GetLevelProgress(level.Campaign, level.Index);
		levelProgress.MaxScores = Mathf.Max(levelProgress.MaxScores, (int)level.GetNeededScoreFor(Mathf.Min(3, GetStars(level) + leftAmount)));
	}


	/// <summary>
	/// Reached only after all required campaigns are completed. The None campaign, or any campaign
	/// with a completed or started level, is Unlocked. Otherwise the campaign setup's requirements
	/// decide between Unlocked and RequirementsNotMet.
	/// </summary>
	private static UnlockState IsCampaignAvailable(Campaign campaign)
	{
		if (campaign == Campaign.None)
		{
			Debug.Log("'None' campaign is available");
			return UnlockState.Unlocked;
		}
		if (GetCompletedLevelsCount(campaign) > 0)
		{
			return UnlockState.Unlocked;
		}
		if (IsCampaignStarted(campaign))
		{
			return UnlockState.Unlocked;
		}
		var campaignRequirements = The.campaignSetup.GetRequirements(campaign);
		if (campaignRequirements.Fits(campaign))
		{
			return UnlockState.Unlocked;
		}
		return UnlockState.RequirementsNotMet;
	}

	public static int GetCompletedLevelsCount(Campaign campaign)
	{
		int count = 0;
		var levels = new List<LevelConfigAbstract>(The.campaigns.GetLevels(campaign));
		foreach (var level in levels)
		{
			if (IsLevelCompleted(level))
			{
				count++;
			}
		}
		return count;
	}

	private static bool IsCampaignStarted(Campaign campaign)
	{
		var levels = new List<LevelConfigAbstract>(The.campaigns.GetLevels(campaign));
		foreach (var level in levels)
		{
			if (IsLevelStarted(level))
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Expired artifacts are removed from the saved list first, so this query also changes
	/// progress.
	/// </summary>
	public static bool HasArtifact(ArtifactKind artifactKind)
	{
		ExpireArtifacts();
		var artifacts = new List<Artifact>(The.progress.Artifacts);
		foreach (var artifact in artifacts)
		{
			if (artifact.ArtifactKind == artifactKind)
			{
				return true;
			}
		}

		return false;
	}

	/// <summary>
	/// Returns null both when the kind is absent and when two or more of that kind exist, so adding
	/// a duplicate makes this return null.
	/// </summary>
	public static Artifact GetArtifact(ArtifactKind artifactKind)
	{
		ExpireArtifacts();
		Artifact artifact = null;

		var artifacts = new List<Artifact>(The.progress.Artifacts);
		foreach (var artifactIn in artifacts)
		{
			if (artifactIn.ArtifactKind == artifactKind)
			{
				if (artifact != null)
				{
					Debug.LogWarning("Has more than 1 artifact of kind: " + artifactKind);
					return null;
				}
				artifact = artifactIn;
			}
		}
		return artifact;
	}

	/// <summary>
	/// Only artifacts that can expire and have expired are removed.
	/// </summary>
	private static void ExpireArtifacts()
	{
		The.progress.Artifacts.RemoveAll(delegate(Artifact a) { return a.CanExpire() && a.IsExpired(); });
	}

	/// <summary>
	/// Iterates a copy so items can be removed from the real list during the loop. Returns true if
	/// any were removed, and does not save.
	/// </summary>
	public static bool RemoveAllArtifacts(ArtifactKind artifactKind)
	{
		var removed = false;

		var artifacts = new List<Artifact>(The.progress.Artifacts);
		foreach (var artifact in artifacts)
		{
			if (artifact.ArtifactKind == artifactKind)
			{
				removed |= The.progress.Artifacts.Remove(artifact);
			}
		}

		return removed;
	}

	/// <summary>
	/// Duplicates of a kind are allowed. Note that the constructor takes level before duration, the
	/// reverse of this method's parameter order.
	/// </summary>
	public static void AddArtifact(ArtifactKind artifactKind, int duration, int level)
	{
		var artifact = new Artifact(artifactKind, level, duration);
		The.progress.Artifacts.Add(artifact);
		Saves.SaveProgress();
	}

	/// <summary>
	/// Defaults the level to 1.
	/// </summary>
	public static void AddArtifact(ArtifactKind artifactKind, int duration)
	{
		AddArtifact(artifactKind, duration, 1);
	}

	/// <summary>
	/// Defaults the duration to 0.
	/// </summary>
	public static void AddArtifact(ArtifactKind artifactKind)
	{
		AddArtifact(artifactKind, 0);
	}

	/// <summary>
	/// Keys are counted per level inside the campaign record reached through the progress object's
	/// own GetCampaignProgress.
	/// </summary>
	public static int GetKeys(Campaign campaign, int level)
	{
		return The.progress.GetCampaignProgress(campaign).GetKeys(level);
	}

	public static void AddKey(Campaign campaign, int level)
	{
		AddKeys(1, campaign, level);
	}

	public static void AddKeys(int amount, Campaign campaign, int level)
	{
		The.progress.GetCampaignProgress(campaign).AddKeys(level, amount);
		Saves.SaveProgress();
	}
	
	/// <summary>
	/// Returns 0 for levels whose requirement is not a key requirement. Otherwise it returns the
	/// shortfall clamped at 0: needing 5 with 3 gives 2, and with 7 it gives 0.
	/// </summary>
	public static int GetRemainingKeys(Campaign campaign, int level)
	{
		LevelRequirements levelRequirements = GetRequirements(campaign, level);
		if (!levelRequirements.IsKeys())
		{
			return 0;
		}
		int remainingKeys = levelRequirements.GetKeys() - GetKeys(campaign, level);
		return Mathf.Max(0, remainingKeys);
	}

	public static void StartMaxCampaign()
	{
		Campaign campaign = GetMaxUnlockedCampaign();
		StartCampaign(campaign);
	}

	public static void StartCampaign(Campaign campaign)
	{
		WorldMapPopup.ShowPopup(campaign, null);
	}

	/// <summary>
	/// Raises maxUnlockedLevelIndex to at least index, creates the level record if absent, and lets
	/// the record mark itself unlocked.
	/// </summary>
	public static void UnlockLevel(Campaign campaign, int index)
	{
		CampaignProgress campaignProgress = GetCampaignProgress(campaign);
        campaignProgress.maxUnlockedLevelIndex = (pint)Mathf.Max((int)campaignProgress.maxUnlockedLevelIndex,
                                                           index);
        LevelProgress levelProgress;
        if (!campaignProgress.levelProgress.TryGetValue(index, out levelProgress))
        {
            levelProgress = new LevelProgress();
            campaignProgress.levelProgress.Add(index, levelProgress);
        }
        levelProgress.UnlockLevel();
    }

	/// <summary>
	/// Only raises maxUnlockedLevelIndex; no score is stored, so IsLevelCompleted is unaffected.
	/// </summary>
	public static void CompleteLevel(Campaign campaign, int index)
	{
		CampaignProgress campaignProgress = GetCampaignProgress(campaign);
		campaignProgress.maxUnlockedLevelIndex = (pint)Mathf.Max((int)campaignProgress.maxUnlockedLevelIndex, index + 1);
	}

	/// <summary>
	/// Events not yet started are ignored, and a known id is only revalidated. A new challenge
	/// targets the level that lies events' levels count past the highest unlocked one, so max (c,7)
	/// with 3 levels targets (c,10). GetMaxUnlockedLevelAndCampaign may unlock a level here.
	/// </summary>
	public static void AddChallenge(ChallengeEvent challengeEvent)
	{
		if (challengeEvent.NotStarted())
		{
			return;
		}
		foreach (var challenge in The.progress.Challenges)
		{
			if (challenge.id == challengeEvent.id)
			{
				challenge.valid = true;
				return;
			}
		}
		CampaignLevelIndex maximumLevel = GetMaxUnlockedLevelAndCampaign();
		CampaignLevelIndex targetLevel = CampaignLevelIndex.ConstructValidLevelIndex(maximumLevel.campaign, maximumLevel.levelIndex + challengeEvent.levels);
		if (targetLevel == null)
		{
			Debug.LogError("Could not create challenge : bad level: " + maximumLevel.campaign + "-" + (maximumLevel.levelIndex + challengeEvent.levels));
			return;
		}
		The.progress.Challenges.Add(new Challenge(targetLevel.campaign, targetLevel.levelIndex, challengeEvent));
		Saves.SaveProgress();
	}

	/// <summary>
	/// Calling this, then AddChallenge for each current event, then CleanupChallenges drops
	/// challenges whose ids were not added again.
	/// </summary>
	public static void InvalidateChallenges()
	{
		foreach (var challenge in The.progress.Challenges)
		{
			challenge.valid = false;
		}
	}

	/// <summary>
	/// Removes invalidated or expired challenges without saving.
	/// </summary>
	public static void CleanupChallenges()
	{
		The.progress.Challenges.RemoveAll(delegate(Challenge c) { return !c.valid || c.IsExpired(); });
	}

	/// <summary>
	/// Iterates a copy so removals are allowed. Expired challenges are dropped. Started challenges
	/// whose campaign and target level match the completed level pay their reward and are removed.
	/// Progress is saved if anything was removed, and the result tells whether any reward was paid.
	/// </summary>
	private static bool TriggerChallenge(Campaign campaign, int level)
	{
		if (The.progress.Challenges.Count == 0)
		{
			return false;
		}

		var challenges = new List<Challenge>(The.progress.Challenges);

		bool savingNeeded = false;
		bool gotNewChallenge = false;
		foreach (var challenge in challenges)
		{
			if (challenge.IsExpired())
			{
				savingNeeded |= The.progress.Challenges.Remove(challenge);
			}
			else
			{
				if (challenge.NotStarted())
				{
					continue;
				}

				if (challenge.campaign != campaign || challenge.targetLevel != level)
				{
					continue;
				}

				challenge.reward.Process();
				savingNeeded |= The.progress.Challenges.Remove(challenge);
				gotNewChallenge = true;
			}
		}
		if (savingNeeded)
		{
			Saves.SaveProgress();
		}
		return gotNewChallenge;
	}

	/// <summary>
	/// The.progress is swapped for the new object because UnlockLevel reaches progress through
	/// GetCampaignProgress, which reads The.progress. The previous value is put back at the end.
	/// </summary>
	public static void SetupDefaultSave(ProgressAbstract progress)
	{
		ProgressAbstract prevProgress = The.progress;
		progress.SaveVersion = ProgressAbstract.CurrentSaveFormat;
		The.progress = progress;
		UnlockLevel(Campaign.FirstCampaign, 1);

		var defaultBoosters = new List<KeyValuePair<SpellKind, int>>(The.spellSetup.GetInitialBoosters());
		foreach (var defaultBooster in defaultBoosters)
		{
			GlobalLogic.AddBoosterCount(defaultBooster.Key, defaultBooster.Value, true);
		}
		
		The.progress = prevProgress;

	}
}
