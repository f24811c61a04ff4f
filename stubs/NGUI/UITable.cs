// Stand-in for NGUI's UITable: the scripts only hold one.
using UnityEngine;

public class UITable : MonoBehaviour
{
}
