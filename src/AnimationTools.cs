using System;
using UnityEngine;

/// <summary>
/// Plays a panel's clip: the clip starts each time the object is enabled and onAnimationEnd is called
/// once its length has passed. Trigger("Hide") hides the object, or, where the view gives the "Hide"
/// clip an end event, sends that event to the object's parent on the next frame; any other trigger
/// plays the clip again.
/// </summary>
public class AnimationTools : MonoBehaviour
{
    /// <summary>
    /// Length of the clip in seconds.
    /// </summary>
    public float length = 3f;
    public Action onAnimationEnd;
    /// <summary>
    /// The end event of the "Hide" clip, e.g. UIController.PlayNextFromGarage for the garage.
    /// </summary>
    public string hideEvent;

    private bool _hiding;

    private float _time;
    private bool _ended;

    void OnEnable()
    {
        _time = 0;
        _ended = false;
    }

    void Update()
    {
        if (_hiding)
        {
            _hiding = false;
            transform.parent.SendMessage(hideEvent);
        }
        if (_ended)
        {
            return;
        }
        _time += Time.deltaTime;
        if (_time >= length)
        {
            _ended = true;
            if (onAnimationEnd != null)
            {
                onAnimationEnd();
            }
        }
    }

    public void Trigger(string name)
    {
        if (name == "Hide" && !string.IsNullOrEmpty(hideEvent))
        {
            _hiding = true;
        }
        else if (name == "Hide")
        {
            gameObject.SetActive(false);
        }
        else
        {
            _time = 0;
            _ended = false;
        }
    }
}
