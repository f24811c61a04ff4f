using UnityEngine;

public enum WinCondition {
	None,
	Scores,
	DestroyTargetItems,
	DestroyAllJelly,
	DestroyAllChocolate,
	DestroyAllMovingJelly,
	DestroyAllCakeCandy,
	CollectTargetItems,
	ShowTargetItems,
	DestroyAllCreme,
	DestroyAllChangeling
}

/// <summary>
/// The goal shown as a level starts: the current level's win condition picks the panel, the panel
/// is filled, and after showTime it is handed to the game's HUD, which closes this one.
/// </summary>
public abstract class WinConditionPanel : MonoBehaviour {
	public float showTime = 2f;

	protected WinCondition winCondition;
	protected LevelConfigAbstract currentLevel;

	private void Start() {
		currentLevel = The.levelAbstract;
		winCondition = currentLevel.winCondition;
		EnableDisable();
		Sync();
		Invoke("Animate", showTime);
	}

	protected abstract void EnableDisable();

	protected abstract void Sync();

	protected abstract void Animate();

	protected void Close() {
		NGUITools.SetActive(gameObject, false);
	}
}
