// Stand-in for the Cartoon FX demo script CFX_Demo_Translate: moves its object along an axis while enabled.
using UnityEngine;

public class CFX_Demo_Translate : MonoBehaviour
{
	[SerializeField] private float speed = 30f;
	[SerializeField] private Vector3 axis = Vector3.forward;

	private void Update()
	{
		transform.localPosition += axis * speed * Time.deltaTime;
	}
}
