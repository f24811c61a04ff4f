// Stand-in for NGUI's UIGrid: lays its children out in cells of a fixed size, in child order.
using System.Collections.Generic;
using UnityEngine;

public class UIGrid : MonoBehaviour
{
	public float cellWidth = 200f;
	public float cellHeight = 200f;
	public bool animateSmoothly;
	public bool hideInactive;
	public UIWidget.Pivot pivot = UIWidget.Pivot.TopLeft;

	private void Start()
	{
		Reposition();
	}

	/// <summary>
	/// Child i (inactive ones left out when hideInactive is set) goes to x = i * cellWidth, y = 0, in one
	/// row; with the Center pivot the row is centred on the grid's origin. z is kept.
	/// </summary>
	public void Reposition()
	{
		List<Transform> list = new List<Transform>();
		foreach (Transform t in transform)
		{
			if (!hideInactive || t.gameObject.activeSelf)
			{
				list.Add(t);
			}
		}
		float shift = pivot == UIWidget.Pivot.Center ? (list.Count - 1) * cellWidth * 0.5f : 0f;
		for (int i = 0; i < list.Count; i++)
		{
			list[i].localPosition = new Vector3(i * cellWidth - shift, 0f, list[i].localPosition.z);
		}
	}
}
