// Stand-in for NGUI's NGUITools: adding children, (de)activating objects, the clipboard.
using UnityEngine;

public static class NGUITools
{
	/// <summary>
	/// Kept in memory; no system clipboard here.
	/// </summary>
	public static string clipboard { get; set; }

	/// <summary>
	/// A new empty object under parent, at its origin.
	/// </summary>
	public static GameObject AddChild(GameObject parent)
	{
		GameObject go = new GameObject();
		if (parent != null)
		{
			go.transform.parent = parent.transform;
			go.transform.localPosition = Vector3.zero;
			go.transform.localRotation = Quaternion.identity;
			go.transform.localScale = Vector3.one;
		}
		return go;
	}

	/// <summary>
	/// A copy of prefab made under parent, keeping the prefab's local position, rotation and scale.
	/// </summary>
	public static GameObject AddChild(GameObject parent, GameObject prefab)
	{
		return Object.Instantiate(prefab, parent != null ? parent.transform : null, false);
	}

	public static void SetActive(GameObject go, bool state)
	{
		SetActiveSelf(go, state);
	}

	public static void SetActiveSelf(GameObject go, bool state)
	{
		if (go && go.activeSelf != state)
		{
			go.SetActive(state);
		}
	}
}
