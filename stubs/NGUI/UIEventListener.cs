// Stand-in for NGUI's UIEventListener: per-object click delegate.
using UnityEngine;

public class UIEventListener : MonoBehaviour
{
	public delegate void VoidDelegate(GameObject go);

	public VoidDelegate onClick;

	private void OnClick()
	{
		if (onClick != null)
		{
			onClick(gameObject);
		}
	}

	/// <summary>
	/// Finds the object's listener or adds one.
	/// </summary>
	public static UIEventListener Get(GameObject go)
	{
		UIEventListener listener = go.GetComponent<UIEventListener>();
		return listener != null ? listener : go.AddComponent<UIEventListener>();
	}
}
