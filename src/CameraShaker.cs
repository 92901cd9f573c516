using UnityEngine;

/// <summary>
/// Shakes its camera while enabled: each frame the camera is moved off its place by a small random
/// offset, and put back when the shaker is disabled.
/// </summary>
public class CameraShaker : MonoBehaviour
{
    public float amount = 0.05f;

    private Vector3 _offset;

    void Update()
    {
        transform.localPosition -= _offset;
        _offset = new Vector3(Random.Range(-amount, amount), Random.Range(-amount, amount), 0);
        transform.localPosition += _offset;
    }

    void OnDisable()
    {
        transform.localPosition -= _offset;
        _offset = Vector3.zero;
    }
}
