/*
 * Abstract base for leaderboard and achievement backends: optional Init, authentication, showing
 * leaderboards or UI, and mapping a campaign and index to IDs.
 */
using System;

public abstract class LeaderboardAchievementAbstract
{
	public virtual void Init() {}
	public abstract void Authenticate();
	public abstract void ShowLeaderboard(String leaderboardName);
	public abstract String GetLeaderboardId(String campaign, int index);
	public abstract String GetAchievementId(String campaign, int index);
	public abstract void ShowUI();
}
