// Stands in for the Google Play Games SDK (sign-in and leaderboards), as GooglePlus calls it: no Google account is there unless a test gives one.
using System;

public static class PlayGamesSdk
{
	/// <summary>
	/// The signed-in account's id; null, no account. Only a test's own call may set it.
	/// </summary>
	public static string account;

	/// <summary>
	/// The id of the last leaderboard asked to be shown.
	/// </summary>
	public static string shownLeaderboard;

	public static void Authenticate(Action<string> onDone)
	{
		onDone(account);
	}

	public static void ShowLeaderboard(string leaderboardId)
	{
		shownLeaderboard = leaderboardId;
	}
}
