// Stand-in for NGUI's UIGrid: lays its children out in cells of a fixed size, in child order.
using System.Collections.Generic;
using UnityEngine;

public class UIGrid : MonoBehaviour
{
	public enum Arrangement { Horizontal, Vertical }

	public Arrangement arrangement = Arrangement.Horizontal;
	public int maxPerLine;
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
	/// Child i (inactive ones left out when hideInactive is set) goes to line i / maxPerLine, place
	/// i % maxPerLine (one line when maxPerLine is 0); lines are rows for Horizontal, columns for
	/// Vertical. The block is then moved so that its pivot point sits at the grid's origin; z is kept.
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
		float maxX = 0f, maxY = 0f;
		for (int i = 0; i < list.Count; i++)
		{
			int line = maxPerLine > 0 ? i / maxPerLine : 0, place = maxPerLine > 0 ? i % maxPerLine : i;
			float x = (arrangement == Arrangement.Horizontal ? place : line) * cellWidth;
			float y = (arrangement == Arrangement.Horizontal ? line : place) * cellHeight;
			list[i].localPosition = new Vector3(x, -y, list[i].localPosition.z);
			maxX = Mathf.Max(maxX, x);
			maxY = Mathf.Max(maxY, y);
		}
		int p = (int)pivot;
		Vector3 shift = new Vector3(maxX * (p % 3) * 0.5f, -maxY * (p / 3) * 0.5f, 0f);
		foreach (Transform t in list)
		{
			t.localPosition -= shift;
		}
	}
}
