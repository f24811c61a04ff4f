/// <summary>
/// The game being played: its score.
/// </summary>
public abstract class GameLogicAbstract
{
	public pint score;

	/// <summary>
	/// The score the leaderboards get.
	/// </summary>
	public long GetLeaderboardScores()
	{
		return score.GetValue();
	}
}
