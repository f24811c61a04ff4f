using UnityEngine;

/// <summary>
/// One goal item of a panel: its picture and the count asked for, hidden when the goal is all of
/// them.
/// </summary>
public class TargetItem : MonoBehaviour {
	public UISprite icon;
	public UILabel count;

	public void Set(string spriteName, int amount) {
		icon.spriteName = spriteName;
		count.text = amount.ToString();
		NGUITools.SetActive(count.gameObject, amount > 0);
	}
}
