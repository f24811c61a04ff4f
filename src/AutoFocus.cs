using UnityEngine;

/// <summary>
/// Marks the button a popup selects once it has opened, for keys and controllers.
/// </summary>
public class AutoFocus : MonoBehaviour
{
	private GameObject target;

	/// <summary>
	/// Selects another object instead of this one.
	/// </summary>
	public void Set(GameObject newTarget)
	{
		target = newTarget;
	}

	internal void Focus()
	{
		UICamera.selectedObject = target != null ? target : gameObject;
	}
}
