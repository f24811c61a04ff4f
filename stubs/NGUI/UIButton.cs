// Stand-in for NGUI's UIButton: a click runs its onClick list unless the button is disabled.
using System.Collections.Generic;
using UnityEngine;

public class UIButton : MonoBehaviour
{
	public List<EventDelegate> onClick = new List<EventDelegate>();

	public bool isEnabled
	{
		get { return enabled; }
		set { enabled = value; }
	}

	private void OnClick()
	{
		if (isEnabled)
		{
			EventDelegate.Execute(onClick);
		}
	}
}
