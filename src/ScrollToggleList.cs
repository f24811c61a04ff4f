using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Pages shown one at a time with a toggle each; the next button turns the page, and past the last
/// one onFinished runs.
/// </summary>
public class ScrollToggleList : MonoBehaviour
{
	public UIButton nextButton;
	public UIToggle toggleTemplate;
	public Action onFinished;

	private readonly List<GameObject> pages = new List<GameObject>();
	private readonly List<UIToggle> toggles = new List<UIToggle>();
	private int current;

	public void Add(List<GameObject> newPages)
	{
		foreach (GameObject page in newPages)
		{
			pages.Add(page);
			if (toggleTemplate != null)
			{
				toggles.Add(NGUITools.AddChild(toggleTemplate.transform.parent.gameObject, toggleTemplate.gameObject).GetComponent<UIToggle>());
			}
		}
		if (toggleTemplate != null) NGUITools.SetActive(toggleTemplate.gameObject, false);
		EventDelegate.Set(nextButton.onClick, Next);
		Show(0);
	}

	private void Next()
	{
		if (current + 1 < pages.Count)
		{
			Show(current + 1);
		}
		else if (onFinished != null)
		{
			onFinished();
		}
	}

	private void Show(int page)
	{
		current = page;
		for (int i = 0; i < pages.Count; i++)
		{
			NGUITools.SetActive(pages[i], i == page);
			if (i < toggles.Count) toggles[i].value = i == page;
		}
	}
}
