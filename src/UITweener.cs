using System.Collections;
using UnityEngine;

/// <summary>
/// Moves its panel in to its place or out by outOffset over a given time.
/// </summary>
public class UITweener : MonoBehaviour
{
    public Vector3 outOffset = new Vector3(0, -800, 0);

    private Vector3 _inPosition;

    void Awake()
    {
        _inPosition = transform.localPosition;
    }

    /// <summary>
    /// show activates the panel first; fromOutside starts the move from the out place.
    /// </summary>
    public void MoveIn(float time, bool show, bool fromOutside)
    {
        if (show)
        {
            gameObject.SetActive(true);
        }
        if (fromOutside)
        {
            transform.localPosition = _inPosition + outOffset;
        }
        StopAllCoroutines();
        StartCoroutine(Move(_inPosition, time, false));
    }

    /// <summary>
    /// hide deactivates the panel once it is out.
    /// </summary>
    public void MoveOut(float time, bool hide)
    {
        if (!gameObject.activeInHierarchy)
        {
            return;
        }
        StopAllCoroutines();
        StartCoroutine(Move(_inPosition + outOffset, time, hide));
    }

    IEnumerator Move(Vector3 target, float time, bool hide)
    {
        Vector3 from = transform.localPosition;
        for (float t = 0; t < time; t += Time.deltaTime)
        {
            transform.localPosition = Vector3.Lerp(from, target, t / time);
            yield return null;
        }
        transform.localPosition = target;
        if (hide)
        {
            gameObject.SetActive(false);
        }
    }
}
