using UnityEngine;

/// <summary>
/// The dimmed backdrop behind a panel (an Image on the same object): shown while active.
/// </summary>
public class UIBackground : MonoBehaviour
{
    public bool isActive
    {
        get { return gameObject.activeSelf; }
        set { gameObject.SetActive(value); }
    }

    /// <summary>
    /// Hides the backdrop after delay seconds (at once for 0).
    /// </summary>
    public void Hide(float delay)
    {
        if (delay <= 0)
        {
            isActive = false;
        }
        else
        {
            Invoke("HideNow", delay);
        }
    }

    void HideNow()
    {
        isActive = false;
    }
}
