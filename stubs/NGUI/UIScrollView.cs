// Stand-in for NGUI's UIScrollView and UIDragScrollView: the scripts only tie the list's buttons to it.
using UnityEngine;

public class UIScrollView : MonoBehaviour
{
}

public class UIDragScrollView : MonoBehaviour
{
	public UIScrollView scrollView;
}
