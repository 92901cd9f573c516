using UnityEngine;

namespace ClientCore
{
    /// <summary>
    /// An open window, as UIManagerT hands it out.
    /// </summary>
    public interface WPanelInterface
    {
        GameObject GetGameObject();
    }
}
