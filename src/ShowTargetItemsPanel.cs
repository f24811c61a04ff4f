/// <summary>
/// The goal that brings the level's target items into view.
/// </summary>
public class ShowTargetItemsPanel : TargetItemsPanel {
}
