/*
 * Fetches the PrefabPoolManager singleton when a ClientManager is constructed, runs its Init and
 * logs whether that worked; Destroy and MainLoop do nothing.
 */
using UnityEngine;

namespace ClientCore
{
    public class ClientManager
    {
        static private PrefabPoolManager m_PrefabPoolManager;

        public ClientManager(GameObject mainObject)
        {
            // The field is static, so each new ClientManager overwrites it and calls Init again.
            m_PrefabPoolManager = TSingleton<PrefabPoolManager>.Singleton;
            if (m_PrefabPoolManager != null)
            {
                m_PrefabPoolManager.Init();
                ToolsFunctions.Log("PrefabPoolManager Initial OK");
            }
            else
            {
                ToolsFunctions.LogError("PrefabPoolManager Initial Error!");
            }
        }
        public void Destroy()
        {
        }

        public void MainLoop(long deltaTimeInMillisecond)
        {

        }

    }
}
