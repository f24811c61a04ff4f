/// <summary>
/// The goal to collect the level's target items.
/// </summary>
public class CollectTargetItemsPanel : TargetItemsPanel {
}
