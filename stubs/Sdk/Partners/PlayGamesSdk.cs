// Stands in for the Google Play Games SDK (sign-in and leaderboards), as GooglePlus calls it: there is no Google account here.
using System;

public static class PlayGamesSdk
{
	/// <summary>
	/// The id of the last leaderboard asked to be shown.
	/// </summary>
	public static string shownLeaderboard;

	public static void Authenticate(Action<string> onDone)
	{
		onDone(null);
	}

	public static void ShowLeaderboard(string leaderboardId)
	{
		shownLeaderboard = leaderboardId;
	}
}
