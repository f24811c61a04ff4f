/// <summary>
/// The goal to destroy the level's target items.
/// </summary>
public class DestroyTargetItemsPanel : TargetItemsPanel {
}
