using System.Collections.Generic;

/// <summary>
/// A level of the game as levels.json gives it: the scores of stars 1 to 3 and a move or time
/// limit (0: none).
/// </summary>
public class LevelConfig : LevelConfigAbstract
{
	public List<int> scores = new List<int>();
	public int moves;
	public int time;

	public override float GetNeededScoreFor(int star)
	{
		return scores[star - 1];
	}

	public override bool IsMoveLimit
	{
		get { return moves > 0; }
	}

	public override bool IsTimeLimit
	{
		get { return time > 0; }
	}
}
