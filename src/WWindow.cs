using ClientCore;
using UnityEngine;

/// <summary>
/// A window opened by UIManagerT; closing it (or its object going away) removes it from there.
/// </summary>
public class WWindow : MonoBehaviour
{
    public void OnDestroy()
    {
        TSingleton<UIManagerT>.Singleton.DestroyWindow(gameObject.name);
    }
}
