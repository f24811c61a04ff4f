// Stand-in for NGUI's UICamera event dispatch: the host delivers a touch event (e.g. "OnClick") to an
// object, which reaches every script on it as NGUI's events do; selectedObject holds the selection.
using UnityEngine;

public class UICamera : MonoBehaviour
{
	public static GameObject selectedObject;

	/// <summary>
	/// Sends funcName to the object's components; an inactive object gets nothing.
	/// </summary>
	public static void Notify(GameObject go, string funcName, object obj)
	{
		if (go != null)
		{
			go.SendMessage(funcName, obj, SendMessageOptions.DontRequireReceiver);
		}
	}
}
