using UnityEngine;

/// <summary>
/// Marks the garage camera that turns around the preview bike; the menu only keeps a reference to it.
/// </summary>
public class CameraOrbit : MonoBehaviour
{
}
