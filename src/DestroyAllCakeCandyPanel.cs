/// <summary>
/// The goal to clear all cake candies.
/// </summary>
public class DestroyAllCakeCandyPanel : DestroyAllPanel {
}
