/// <summary>
/// A bonus the server gives the player (at login or with a ping).
/// </summary>
public class Bonus
{
	public BonusKind kind;
	public int amount;
}
