using UnityEngine;

/// <summary>
/// Base of the game's plain buttons; NGUI sends OnClick to the subclass on the button's object.
/// </summary>
public class SimpleButton : MonoBehaviour
{
}
