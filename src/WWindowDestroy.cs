using ClientCore;
using UnityEngine;

/// <summary>
/// Closes the window it sits on.
/// </summary>
public class WWindowDestroy : MonoBehaviour
{
    public void OnClose()
    {
        TSingleton<UIManagerT>.Singleton.DestroyWindow(gameObject.name);
    }
}
