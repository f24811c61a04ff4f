using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Base of the goal panels: the level and the target item prefab they show, and the flight to
/// their HUD counterpart, which then shows.
/// </summary>
public abstract class GoalPanel : MonoBehaviour {
	public float flyTime = .5f;

	protected LevelConfigAbstract level;
	protected TargetItem targetItemPrefab;
	private readonly List<TargetItem> items = new List<TargetItem>();

	public void SetLevel(LevelConfigAbstract level) {
		this.level = level;
	}

	public void SetTargetItemPrefab(TargetItem targetItemPrefab) {
		this.targetItemPrefab = targetItemPrefab;
	}

	public GameObject GetGameObject() {
		return gameObject;
	}

	public void Animate(GameObject target, Action onDone) {
		StartCoroutine(Fly(target, onDone));
	}

	private IEnumerator Fly(GameObject target, Action onDone) {
		Vector3 from = transform.position;
		for (float t = 0; t < 1; t += Time.deltaTime / flyTime) {
			transform.position = Vector3.Lerp(from, target.transform.position, t);
			yield return null;
		}
		transform.position = target.transform.position;
		NGUITools.SetActive(target, true);
		onDone();
	}

	/// <summary>
	/// Replaces the shown items with one per goal: its sprite and the count asked for (0: all).
	/// </summary>
	protected void ShowItems(IEnumerable<KeyValuePair<string, int>> goals) {
		foreach (TargetItem old in items) {
			Destroy(old.gameObject);
		}
		items.Clear();
		foreach (KeyValuePair<string, int> goal in goals) {
			TargetItem item = NGUITools.AddChild(gameObject, targetItemPrefab.gameObject).GetComponent<TargetItem>();
			item.Set(goal.Key, goal.Value);
			items.Add(item);
		}
	}
}
