using UnityEngine;

/// <summary>
/// The level's HUD; its goal panels are where the level-start goal panels fly to.
/// </summary>
public class GameGui : MonoBehaviour {
	public static GameGui instance;

	public ScoresPanel scoresPanel;
	public DestroyTargetItemsPanel destroyTargetItemsPanel;
	public DestroyAllJellyPanel destroyAllJellyPanel;
	public DestroyAllChocolatePanel destroyAllChocolatePanel;
	public DestroyAllMovingJellyPanel destroyAllMovingJellyPanel;
	public DestroyAllCakeCandyPanel destroyAllCakeCandyPanel;
	public CollectTargetItemsPanel collectTargetItemsPanel;
	public ShowTargetItemsPanel showTargetItemsPanel;
	public DestroyAllCremePanel destroyAllCremePanel;
	public DestroyAllChangelingPanel destroyAllChangelingPanel;

	private void Awake() {
		instance = this;
	}

	private void OnDestroy() {
		if (instance == this) {
			instance = null;
		}
	}
}
