/// <summary>
/// The goal to clear all moving jelly.
/// </summary>
public class DestroyAllMovingJellyPanel : DestroyAllPanel {
}
