using UnityEngine;

/// <summary>
/// Slides its object on screen while isInside and off screen (by outsideOffset) otherwise.
/// </summary>
public class UIMover : MonoBehaviour
{
    public Vector3 outsideOffset = new Vector3(0, -300, 0);
    public float speed = 10f;

    public bool isInside { get; set; }

    private Vector3 _insidePosition;

    void Awake()
    {
        _insidePosition = transform.localPosition;
    }

    void Update()
    {
        Vector3 target = isInside ? _insidePosition : _insidePosition + outsideOffset;
        transform.localPosition = Vector3.Lerp(transform.localPosition, target, Mathf.Min(1f, speed * Time.deltaTime));
    }
}
