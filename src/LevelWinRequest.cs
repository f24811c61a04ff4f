using System.Collections.Generic;

/// <summary>
/// Reports a won level to the server (Server.ReportLevelWin).
/// </summary>
public class LevelWinRequest : AbstractRequest
{
	public Campaign campaign;
	public int level;
	public int version;
	public int patchVersion;
	public int scores;
	public int stars;
	public int completedInMoves;
	public int completedInTime;
	public Dictionary<SpellKind, int> boosters;
}
