/*
 * Chooses and drives the panel for the level's win condition, reading winCondition and
 * currentLevel from the base class. EnableDisable hides all ten panels and shows the matching one.
 * Sync passes that panel the level and targetItemPrefab, then refreshes it. Animate gives it its
 * counterpart on GameGui.instance and Close as the callback. All three methods switch on the same
 * winCondition, so adding a condition needs a panel field and a case in each of them.
 */
using UnityEngine;

public class WinConditionPanelCod : WinConditionPanel {
	/// <summary>
	/// Handed to whichever panel Sync selects, together with currentLevel.
	/// </summary>
	public TargetItem targetItemPrefab;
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

	protected override void EnableDisable() {
		// Every panel field must be assigned, because each one is dereferenced here regardless of
		// the condition. Hiding all ten first means at most one is visible afterwards.
		NGUITools.SetActive (scoresPanel.gameObject, false);
		NGUITools.SetActive (destroyTargetItemsPanel.gameObject, false);
		NGUITools.SetActive (destroyAllJellyPanel.gameObject, false);
		NGUITools.SetActive (destroyAllChocolatePanel.gameObject, false);
		NGUITools.SetActive (destroyAllMovingJellyPanel.gameObject, false);
		NGUITools.SetActive (destroyAllCakeCandyPanel.gameObject, false);
		NGUITools.SetActive (collectTargetItemsPanel.gameObject, false);
		NGUITools.SetActive (showTargetItemsPanel.gameObject, false);
		NGUITools.SetActive (destroyAllCremePanel.gameObject, false);
		NGUITools.SetActive (destroyAllChangelingPanel.gameObject, false);

		switch (winCondition) {
		// None logs an error and leaves every panel hidden.
		case WinCondition.None:
			Debug.LogError ("No winCondition!");
			break;
		case WinCondition.DestroyAllCreme:
			NGUITools.SetActive (destroyAllCremePanel.gameObject, true);
			break;
		case WinCondition.DestroyAllChangeling:
			NGUITools.SetActive (destroyAllChangelingPanel.gameObject, true);
			break;
		case WinCondition.Scores:
			NGUITools.SetActive (scoresPanel.gameObject, true);
			break;
		case WinCondition.DestroyTargetItems:
			NGUITools.SetActive (destroyTargetItemsPanel.gameObject, true);
			break;
		case WinCondition.DestroyAllJelly:
			NGUITools.SetActive (destroyAllJellyPanel.gameObject, true);
			break;
		case WinCondition.DestroyAllChocolate:
			NGUITools.SetActive (destroyAllChocolatePanel.gameObject, true);
			break;
		case WinCondition.DestroyAllMovingJelly:
			NGUITools.SetActive (destroyAllMovingJellyPanel.gameObject, true);
			break;
		case WinCondition.DestroyAllCakeCandy:
			NGUITools.SetActive (destroyAllCakeCandyPanel.gameObject, true);
			break;
		case WinCondition.CollectTargetItems:
			NGUITools.SetActive (collectTargetItemsPanel.gameObject, true);
			break;
		case WinCondition.ShowTargetItems:
			NGUITools.SetActive (showTargetItemsPanel.gameObject, true);
			break;
		}
	}
	
	protected override void Sync() {
		// None and any unlisted condition leave all panels untouched.
		switch (winCondition) {
		case WinCondition.None:
			break;
		case WinCondition.DestroyAllCreme:
			destroyAllCremePanel.SetLevel (currentLevel);
			destroyAllCremePanel.SetTargetItemPrefab (targetItemPrefab);
			destroyAllCremePanel.Sync ();
			break;
		case WinCondition.DestroyAllChangeling:
			destroyAllChangelingPanel.SetLevel (currentLevel);
			destroyAllChangelingPanel.SetTargetItemPrefab (targetItemPrefab);
			destroyAllChangelingPanel.Sync ();
			break;
		case WinCondition.Scores:
			scoresPanel.SetLevel (currentLevel);
			scoresPanel.SetTargetItemPrefab (targetItemPrefab);
			scoresPanel.Sync ();
			break;
		case WinCondition.DestroyTargetItems:
			destroyTargetItemsPanel.SetLevel (currentLevel);
			destroyTargetItemsPanel.SetTargetItemPrefab (targetItemPrefab);
			// The three target-item panels refresh through SyncPanel; the others use Sync.
			destroyTargetItemsPanel.SyncPanel ();
			break;
		case WinCondition.DestroyAllJelly:
			destroyAllJellyPanel.SetLevel (currentLevel);
			destroyAllJellyPanel.SetTargetItemPrefab (targetItemPrefab);
			destroyAllJellyPanel.Sync ();
			break;
		case WinCondition.DestroyAllChocolate:
			destroyAllChocolatePanel.SetLevel (currentLevel);
			destroyAllChocolatePanel.SetTargetItemPrefab (targetItemPrefab);
			destroyAllChocolatePanel.Sync ();
			break;
		case WinCondition.DestroyAllMovingJelly:
			destroyAllMovingJellyPanel.SetLevel (currentLevel);
			destroyAllMovingJellyPanel.SetTargetItemPrefab (targetItemPrefab);
			destroyAllMovingJellyPanel.Sync ();
			break;
		case WinCondition.DestroyAllCakeCandy:
			destroyAllCakeCandyPanel.SetLevel (currentLevel);
			destroyAllCakeCandyPanel.SetTargetItemPrefab (targetItemPrefab);
			destroyAllCakeCandyPanel.Sync ();
			break;
		case WinCondition.CollectTargetItems:
			collectTargetItemsPanel.SetLevel (currentLevel);
			collectTargetItemsPanel.SetTargetItemPrefab (targetItemPrefab);
			collectTargetItemsPanel.SyncPanel ();
			break;
		case WinCondition.ShowTargetItems:
			showTargetItemsPanel.SetLevel (currentLevel);
			showTargetItemsPanel.SetTargetItemPrefab (targetItemPrefab);
			showTargetItemsPanel.SyncPanel ();
			break;
		}
	}
	
	protected override void Animate() {
		// The in-game GUI singleton supplies, for each condition, the panel object that the
		// matching panel here animates with.
		GameGui gameGui = GameGui.instance;
		if (gameGui != null) {
			switch (winCondition) {
			case WinCondition.None:
				break;
			case WinCondition.DestroyAllCreme:
				destroyAllCremePanel.Animate (gameGui.destroyAllCremePanel.GetGameObject(), Close);
				break;
			case WinCondition.DestroyAllChangeling:
				destroyAllChangelingPanel.Animate (gameGui.destroyAllChangelingPanel.GetGameObject(), Close);
				break;
			case WinCondition.Scores:
				scoresPanel.Animate (gameGui.scoresPanel.GetGameObject(), Close);
				break;
			case WinCondition.DestroyTargetItems:
				// The three target-item panels receive the GameGui panel itself, while the others
				// receive its GetGameObject() result.
				destroyTargetItemsPanel.Animate (gameGui.destroyTargetItemsPanel, Close);
				break;
			case WinCondition.DestroyAllJelly:
				destroyAllJellyPanel.Animate (gameGui.destroyAllJellyPanel.GetGameObject(), Close);
				break;
			case WinCondition.DestroyAllChocolate:
				destroyAllChocolatePanel.Animate (gameGui.destroyAllChocolatePanel.GetGameObject(), Close);
				break;
			case WinCondition.DestroyAllMovingJelly:
				destroyAllMovingJellyPanel.Animate (gameGui.destroyAllMovingJellyPanel.GetGameObject(), Close);
				break;
			case WinCondition.DestroyAllCakeCandy:
				destroyAllCakeCandyPanel.Animate (gameGui.destroyAllCakeCandyPanel.GetGameObject(), Close);
				break;
			case WinCondition.CollectTargetItems:
				collectTargetItemsPanel.Animate (gameGui.collectTargetItemsPanel, Close);
				break;
			case WinCondition.ShowTargetItems:
				showTargetItemsPanel.Animate (gameGui.showTargetItemsPanel, Close);
				break;
			}
		} else {
			// Without a GameGui instance only this error is logged: no panel animates and Close is
			// not handed on. The same holds for None.
			Debug.LogError ("No instance wound for animating@!");
		}
	}
}
