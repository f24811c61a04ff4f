using System.Collections.Generic;

/// <summary>
/// Boosters, from the "spellSetup" part of settings.json: what a new save starts with.
/// </summary>
public class SpellSetup
{
	private Dictionary<SpellKind, int> initialBoosters = new Dictionary<SpellKind, int>();

	public IEnumerable<KeyValuePair<SpellKind, int>> GetInitialBoosters()
	{
		return initialBoosters;
	}
}
