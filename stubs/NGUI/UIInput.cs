// Stand-in for NGUI's UIInput: holds the text typed in.
using UnityEngine;

public class UIInput : MonoBehaviour
{
	public string value = "";
}
