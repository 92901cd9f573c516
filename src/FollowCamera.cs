using UnityEngine;

/// <summary>
/// Keeps its object where it stood from the target when it started, so the camera stays behind it.
/// </summary>
public class FollowCamera : MonoBehaviour
{
    public Transform target;

    private Vector3 _offset;

    private void Start()
    {
        _offset = transform.position - target.position;
    }

    private void Update()
    {
        transform.position = target.position + _offset;
    }
}
