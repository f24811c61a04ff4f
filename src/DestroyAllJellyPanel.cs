/// <summary>
/// The goal to clear all jelly.
/// </summary>
public class DestroyAllJellyPanel : DestroyAllPanel {
}
