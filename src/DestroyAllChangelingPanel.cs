/// <summary>
/// The goal to clear all changelings.
/// </summary>
public class DestroyAllChangelingPanel : DestroyAllPanel {
}
