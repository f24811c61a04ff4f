// Stand-in for NGUI's UIToggle (a checkbox): a click flips its value; a change runs onChange.
using System.Collections.Generic;
using UnityEngine;

public class UIToggle : MonoBehaviour
{
	public List<EventDelegate> onChange = new List<EventDelegate>();
	[SerializeField] private bool mValue;

	public bool value
	{
		get { return mValue; }
		set
		{
			if (mValue != value)
			{
				mValue = value;
				EventDelegate.Execute(onChange);
			}
		}
	}

	private void OnClick()
	{
		if (enabled)
		{
			value = !value;
		}
	}
}
