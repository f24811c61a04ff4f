using System.Collections.Generic;

/// <summary>
/// A goal to clear every piece of one kind from the board: the kind's picture, with no count.
/// </summary>
public abstract class DestroyAllPanel : GoalPanel {
	public string itemSprite;

	public void Sync() {
		ShowItems(new Dictionary<string, int> { { itemSprite, 0 } });
	}
}
