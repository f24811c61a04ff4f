using UnityEngine;

/// <summary>
/// Marks a popup's header section, which the popup hides when it has no header text.
/// </summary>
public class PanelHeader : MonoBehaviour
{
}
