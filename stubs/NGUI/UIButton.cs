// Stand-in for NGUI's UIButton: a click runs its onClick list unless the button is disabled; a disabled
// button shows disabledColor on its tween target's widget.
using System.Collections.Generic;
using UnityEngine;

public class UIButton : MonoBehaviour
{
	public List<EventDelegate> onClick = new List<EventDelegate>();
	public GameObject tweenTarget;
	public Color disabledColor = Color.grey;

	private UIWidget mTarget;
	/// <summary>
	/// The target widget's colour when the button is first switched, shown while it is enabled.
	/// </summary>
	private Color? mDefaultColor;

	public bool isEnabled
	{
		get { return enabled; }
		set
		{
			if (mDefaultColor == null)
			{
				mTarget = (tweenTarget != null ? tweenTarget : gameObject).GetComponent<UIWidget>();
				mDefaultColor = mTarget != null ? mTarget.color : Color.white;
			}
			enabled = value;
			if (mTarget != null)
			{
				mTarget.color = value ? mDefaultColor.Value : disabledColor;
			}
		}
	}

	private void OnClick()
	{
		if (isEnabled)
		{
			EventDelegate.Execute(onClick);
		}
	}
}
