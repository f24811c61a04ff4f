using System;

/// <summary>
/// A goal of given items: one target item per item of the level, with its count. The HUD panel it
/// flies to is filled the same way.
/// </summary>
public abstract class TargetItemsPanel : GoalPanel {
	public void SyncPanel() {
		ShowItems(level.targetItems);
	}

	public void Animate(TargetItemsPanel target, Action onDone) {
		Animate(target.gameObject, () => {
			target.SetLevel(level);
			target.SetTargetItemPrefab(targetItemPrefab);
			target.SyncPanel();
			onDone();
		});
	}
}
