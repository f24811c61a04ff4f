/// <summary>
/// The goal to clear all chocolate.
/// </summary>
public class DestroyAllChocolatePanel : DestroyAllPanel {
}
