using UnityEngine;

/// <summary>
/// Marks the camera of the selection menu. The menus only look it up.
/// </summary>
public class PlayerSelectionCamera : MonoBehaviour
{
}
