/// <summary>
/// The goal to clear all creme.
/// </summary>
public class DestroyAllCremePanel : DestroyAllPanel {
}
