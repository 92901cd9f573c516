using System.Collections;
using UnityEngine;

/// <summary>
/// Moves the menu camera between its normal place and a closer one for the garage. The close place
/// lies on the ray from the world origin, closeDistance nearer (as UIController.setMianCameraPosition).
/// </summary>
public class CameraTweener : MonoBehaviour
{
    public float closeDistance = 3f;

    private Vector3 _normalPosition;
    private Vector3 _closePosition;

    void Awake()
    {
        _normalPosition = transform.position;
        _closePosition = _normalPosition.normalized * (_normalPosition.magnitude - closeDistance);
    }

    public void MoveToClose(float time, bool ignoreTimeScale)
    {
        MoveTo(_closePosition, time, ignoreTimeScale);
    }

    public void MoveToNormal(float time, bool ignoreTimeScale)
    {
        MoveTo(_normalPosition, time, ignoreTimeScale);
    }

    void MoveTo(Vector3 target, float time, bool ignoreTimeScale)
    {
        StopAllCoroutines();
        StartCoroutine(Move(target, time, ignoreTimeScale));
    }

    IEnumerator Move(Vector3 target, float time, bool ignoreTimeScale)
    {
        Vector3 from = transform.position;
        for (float t = 0; t < time; t += ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime)
        {
            transform.position = Vector3.Lerp(from, target, t / time);
            yield return null;
        }
        transform.position = target;
    }
}
