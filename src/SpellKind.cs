/// <summary>
/// Spell kinds that key the booster counts and the spell popups; None comes first as the default.
/// </summary>
public enum SpellKind
{
	None,
	AddMoves,
	AddTime,
	Hammer
}
