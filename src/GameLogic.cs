using System.Collections.Generic;

/// <summary>
/// A level being played: the moves and seconds it took and the boosters used, reported with a
/// win.
/// </summary>
public class GameLogic : GameLogicAbstract
{
	public int completedInMoves;
	public int completedInTime;
	public Dictionary<SpellKind, int> usedBoosters = new Dictionary<SpellKind, int>();
}
