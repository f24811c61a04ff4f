/*
 * Holds a player's saved progress, currencies, rewards, invitations and mailbox, with Serialize
 * left to each subclass. After loading, OnDeserialized repairs and upgrades the data. It makes
 * sure level 1 of the first campaign is unlocked, converts version 0 saves to version 1 by
 * deriving level states from scores, and recomputes unlocked levels. When a login exists, it then
 * starts MigrateStars, which upgrades version 1 to 2 asynchronously by filling missing level stars
 * from the server or from scores. Level keys are 1-based indexes within each campaign.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

using UnityEngine;


public abstract class ProgressAbstract
{
    /// <summary>
    /// Newest save version; MigrateStars is the step that raises SaveVersion to it.
    /// </summary>
    public const int CurrentSaveFormat = 2;

	/// <summary>
	/// 0 means the save still needs the score-based migration, 1 means it awaits star migration,
	/// and 2 is current.
	/// </summary>
	public int SaveVersion;
	public int bonusGold;
	public int bonusStars;
	public Dictionary<SpellKind, pint> Boosters = new Dictionary<SpellKind, pint>();
	public Dictionary<Campaign, CampaignProgress> ProgressByCampaign = new Dictionary<Campaign, CampaignProgress>();
	public List<Artifact> Artifacts = new List<Artifact>();
	public List<Challenge> Challenges = new List<Challenge>();
	public Dictionary<BonusKind, RewardsStatus> RewardStatus = new Dictionary<BonusKind, RewardsStatus>();
	public Dictionary<string, FriendInvitation> InvitedFriends = new Dictionary<string, FriendInvitation>();
	public Mailbox mailbox = new Mailbox();


	public abstract string Serialize();

	public virtual void AddGold(int amount)
	{
		bonusGold += amount;
	}

	public virtual int GetCurrentGold()
	{
		return bonusGold;
	}

	public virtual void Check() { }

	/// <summary>
	/// Three semicolon-joined fields: local time as yyyy-MM-dd HH:mm, the device name, and the
	/// total number of completed levels.
	/// </summary>
	public string GetPackedNiceDescription()
	{
		StringBuilder sb = new StringBuilder();
		Utils.AppendSemicolon(sb, string.Format("{0:yyyy-MM-dd HH:mm}", DateTime.Now));
		Utils.AppendSemicolon(sb, Utils.GetDeviceName());
		Utils.AppendSemicolon(sb, ProgressLogic.GetTotalCompletedLevelsCount(this).ToString());
		return sb.ToString();
	}

	public string GetDescription()
	{
		return string.Format("Completed: {0}", ProgressLogic.GetTotalCompletedLevelsCount(this));
	}

	/// <summary>
	/// A missing bonus kind yields RewardsStatus.GetEmpty(), which is not added to RewardStatus.
	/// </summary>
	public RewardsStatus GetRewardStatus(BonusKind bonusKind)
	{
		if (RewardStatus.ContainsKey(bonusKind))
		{
			return RewardStatus[bonusKind];
		}

	    UnityEngine.Debug.Log("No reward state for " + bonusKind);
		return RewardsStatus.GetEmpty();
	}

	public int GetInvitedFriendsCount()
	{
		return InvitedFriends.Count;
	}

	public bool CanInvite(string uid)
	{
		FriendInvitation invitation;
		bool hasFound = The.progress.InvitedFriends.TryGetValue(uid, out invitation);

		if (!hasFound)
		{
			return true;
		}

		// invitedOn is compared as DateTime ticks. Re-inviting is allowed only after strictly more
		// than InviteOnceInDays days: with a limit of 7, a gap of 7.5 days returns true and
		// exactly 7 returns false.
		long deltaTicks = DateTime.Now.Ticks - invitation.invitedOn;
		if ((new TimeSpan(deltaTicks)).TotalDays > GlobalSetup.InviteOnceInDays)
		{
			return true;
		}

		return false;
	}

	/// <summary>
	/// Never returns null. A campaign without progress gets an empty record that is stored, so
	/// later calls return the same object.
	/// </summary>
	public CampaignProgress GetCampaignProgress(Campaign campaign)
	{
		CampaignProgress campaignProgress;

		if (!ProgressByCampaign.TryGetValue(campaign, out campaignProgress))
		{
			campaignProgress = new CampaignProgress();
			ProgressByCampaign.Add(campaign, campaignProgress);
		}

		return campaignProgress;
	}

	public bool IsBetterThan(ProgressAbstract otherProgress)
	{
		// A tie counts as not better.
		return ProgressLogic.GetTotalCompletedLevelsCount(this) > ProgressLogic.GetTotalCompletedLevelsCount(otherProgress);
	}

	public void OnDeserialized()
	{
		// Level 1 of the first campaign is unlocked on every load, whatever the save contains.
		CampaignProgress campaignProgress = GetCampaignProgress(Campaign.FirstCampaign);
		campaignProgress.UnlockLevel(1);

		if (SaveVersion == 0)
		{
            UnityEngine.Debug.Log("Migrating save from version 0 to 1");

			SaveVersion = 1;

			// ProgressByCampaign is copied because the loop may add a next campaign to it, and
			// adding to a Dictionary while enumerating it throws.
			foreach (KeyValuePair<Campaign, CampaignProgress> campaignProgressPair in ProgressByCampaign.ToList())
			{
				// Levels are enumerated from a copy, so the loop does not depend on UnlockLevel
				// leaving levelProgress unchanged.
				Dictionary<int, LevelProgress> toBeSaved = new Dictionary<int, LevelProgress>(campaignProgressPair.Value.levelProgress);

				foreach (KeyValuePair<int, LevelProgress> levelProgressPair in toBeSaved)
				{
					// In old saves, any score counts as completion.
					if (levelProgressPair.Value.MaxScores > 0)
					{
						levelProgressPair.Value.state = LevelStatus.Completed;

						// A level key equal to the campaign's level count marks its last level.
						// For example, completing level 20 of a 20-level campaign unlocks level 1
						// of the next campaign.
						if (The.campaigns.GetLevelCount(campaignProgressPair.Key) == levelProgressPair.Key)
						{
							// Last level. Unlock next campaign.
							Campaign nextCampaign = The.campaignSetup.GetNextCampaign(campaignProgressPair.Key);
							if (nextCampaign != Campaign.Undefined)
							{
								CampaignProgress nextProgress = null;
								if (!ProgressByCampaign.TryGetValue(nextCampaign, out nextProgress))
								{
									nextProgress = new CampaignProgress();
									ProgressByCampaign.Add(nextCampaign, nextProgress);
								}

								nextProgress.UnlockLevel(1);
							}
						}
						else
						{
							// Otherwise the following level is unlocked only when it has no
							// requirements.
							if (ProgressLogic.GetRequirements(campaignProgressPair.Key, levelProgressPair.Key + 1).IsEmpty())
							{
								campaignProgressPair.Value.UnlockLevel(levelProgressPair.Key + 1);
							}
						}
					}
					else if (campaignProgressPair.Value.maxUnlockedLevelIndex > levelProgressPair.Key)
					{
						// The level has no score but lies below maxUnlockedLevelIndex, so it was
						// reachable in the old save.
						levelProgressPair.Value.state = LevelStatus.Unlocked;
						Debug.Log("Level " + levelProgressPair.Key + " unlocked");
					}
				}
			}
		}

		// Runs on every load, not only after the version 0 migration.
		UnlockNewLevels();

		// Star migration needs the server, so it starts only when a login exists; otherwise
		// SaveVersion stays at 1 until MigrateStars runs later.
		if (Auth.currentAuth != null)
		{
            UnityEngine.Debug.Log("Migrate stars from OnDeserialized");
			MigrateStars();
		}
	}

	private void UnlockNewLevels()
	{
		// Next campaigns are collected here and unlocked after the loop, because
		// GetCampaignProgress can add to ProgressByCampaign, which the loop is enumerating.
		List<Campaign> nextCampaign = new List<Campaign>();

		if (ProgressByCampaign == null)
		{
            UnityEngine.Debug.LogError("ProgressByCampaign is null");
			return;
		}

		if (The.config.levelCountDict == null)
		{
            UnityEngine.Debug.LogError("The.config.levelCountDict is null");
			return;
		}

		foreach (KeyValuePair<Campaign, CampaignProgress> campaignProgress in ProgressByCampaign)
		{
			if (campaignProgress.Value.levelProgress == null)
			{
                UnityEngine.Debug.LogError("campaignProgress.Value.levelProgress is null");
				continue;
			}

			int maxCompletedLevel = 0;
			List<int> unlockedLevel = new List<int>();

			Dictionary<int, LevelProgress> toBeSaved = new Dictionary<int, LevelProgress>(campaignProgress.Value.levelProgress);
			foreach (KeyValuePair<int, LevelProgress> levelProgress in toBeSaved)
			{
				if (levelProgress.Value.state == LevelStatus.Completed)
				{
					maxCompletedLevel = Mathf.Max(maxCompletedLevel, levelProgress.Key);

					// Last level. Unlock next campaign.
					if (The.config.levelCountDict.ContainsKey(campaignProgress.Key) && The.config.levelCountDict[campaignProgress.Key] < levelProgress.Key + 1)
					{
						// Reached when the completed level is at or past the campaign's level
						// count, for example level 10 of 10. Campaigns absent from levelCountDict
						// never take this path.
						Campaign nextProgressCampaign = The.campaignSetup.GetNextCampaign(campaignProgress.Key);
						if (nextProgressCampaign != Campaign.Undefined)
						{
							nextCampaign.Add(nextProgressCampaign);
						}
					}
					else
					{
						// Otherwise level key+1 is queued if it has no requirements.
						if (ProgressLogic.GetRequirements(campaignProgress.Key, levelProgress.Key + 1).IsEmpty())
						{
							unlockedLevel.Add(levelProgress.Key + 1);
						}
					}
				}
			}

			if (The.config.levelCountDict.ContainsKey(campaignProgress.Key))
			{
				// Every level from 1 up to the highest completed one, capped at the level count,
				// is also queued. For example, with a count of 10 and levels 3 and 5 completed,
				// this queues 1 to 5, plus 4 and 6 if they have no requirements.
				for (int i = 1; i <= The.config.levelCountDict[campaignProgress.Key] && i <= maxCompletedLevel; i++)
				{
					unlockedLevel.Add(i);
				}
			}

			foreach (int unlockedLevelIndex in unlockedLevel)
			{
				// Duplicates in the queue do no harm, because levels that are already unlocked are
				// skipped.
				if (!campaignProgress.Value.IsLevelUnlocked(unlockedLevelIndex))
				{
					Debug.Log("Unlocking: " + unlockedLevelIndex);
					campaignProgress.Value.UnlockLevel(unlockedLevelIndex);
				}
			}
		}

		foreach (Campaign campaign in nextCampaign)
		{
			// A next campaign opens only if its first level has no requirements.
			if (ProgressLogic.GetRequirements(campaign, 1).IsEmpty())
			{
				CampaignProgress campaignProgress = GetCampaignProgress(campaign);
				if (campaignProgress == null)
				{
                    UnityEngine.Debug.LogError("campaignProgress is null");
					continue;
				}

				campaignProgress.UnlockLevel(1);
			}
		}
	}

	/// <summary>
	/// Uses the GetStars request to fill in the stars of completed levels that have none yet,
	/// taking the server's value where present.
	/// 
	/// Migration
	/// </summary>
	public void MigrateStars()
	{
		// Only version 1 saves are upgraded. A version 0 save must pass through OnDeserialized
		// first, and version 2 needs no change.
		if (SaveVersion != 1)
		{
			return;
		}

		Server.SendPostRequest(GetStarsRequest.GetGetStarsRequest(), delegate(WWWRequest req)
		{
			// Runs when the response arrives, after MigrateStars has returned; SaveVersion becomes
			// 2 only here.
			GetStarsResponse gsr = WWWRequestEncoder.DecodeResponse<GetStarsResponse>(req, GetStarsResponse.Deserialize);

            UnityEngine.Debug.Log(string.Format("SAVE: Migrating save from version {0} to 2", SaveVersion));

			SaveVersion = 2;

			foreach (KeyValuePair<Campaign, CampaignProgress> pair in ProgressByCampaign)
			{
				CampaignProgress cp = pair.Value;
				if (cp == null)
				{
					continue;
				}

				foreach (KeyValuePair<int, LevelProgress> pair2 in cp.levelProgress)
				{
					LevelProgress levelProgress = pair2.Value;
					if (levelProgress == null)
					{
						continue;
					}

					// If not completed, we don't care
					if (levelProgress.state != LevelStatus.Completed)
					{
						continue;
					}

					// Don't wanna mess it
					if (levelProgress.StarsInitialized())
					{
						continue;
					}

					// Has the stars on the server..
					if (gsr.stars.ContainsKey(pair.Key) && gsr.stars[pair.Key].ContainsKey(pair2.Key))
					{
						int serverStars = gsr.stars[pair.Key][pair2.Key];

						// A zero from the server counts as missing, so stars are computed from
						// MaxScores, the same as when the server has no entry.
						if (serverStars > 0)
						{
							UnityEngine.Debug.Log("Set server stars: " + serverStars);
							levelProgress.stars = serverStars;
						}
						else
						{
							UnityEngine.Debug.Log("Set new stars: " + ProgressLogic.GetStars(pair.Key, pair2.Key, levelProgress.MaxScores));
							levelProgress.stars = ProgressLogic.GetStars(pair.Key, pair2.Key, levelProgress.MaxScores);
						}
					}
					else
					{
						UnityEngine.Debug.Log("Set new stars (no server info): " + ProgressLogic.GetStars(pair.Key, pair2.Key, levelProgress.MaxScores));
						levelProgress.stars = ProgressLogic.GetStars(pair.Key, pair2.Key, levelProgress.MaxScores);
					}
				}
			}
		});
	}
}
