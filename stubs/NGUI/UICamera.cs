// Stand-in for NGUI's UICamera event dispatch: the host delivers a touch event (e.g. "OnClick") to an
// object, which reaches every script on it as NGUI's events do; the selected object gets OnSelect.
using UnityEngine;

public class UICamera : MonoBehaviour
{
	private static GameObject mSelected;

	/// <summary>
	/// Selecting an object sends OnSelect(false) to the one selected before and OnSelect(true) to it.
	/// </summary>
	public static GameObject selectedObject
	{
		get { return mSelected; }
		set
		{
			if (mSelected != value)
			{
				GameObject old = mSelected;
				mSelected = value;
				Notify(old, "OnSelect", false);
				Notify(value, "OnSelect", true);
			}
		}
	}

	/// <summary>
	/// Sends funcName to the object's components; an inactive object gets nothing.
	/// </summary>
	public static void Notify(GameObject go, string funcName, object obj)
	{
		if (go != null && go.activeInHierarchy)
		{
			if (obj == null)
			{
				go.SendMessage(funcName, SendMessageOptions.DontRequireReceiver);
			}
			else
			{
				go.SendMessage(funcName, obj, SendMessageOptions.DontRequireReceiver);
			}
		}
	}
}
