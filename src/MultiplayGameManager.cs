using ClientCore;
using UnityEngine;

/// <summary>
/// The online race's state in the level scene. While WaitOtherPlayer is open it watches the room: with
/// both riders in it sets _isReady and, a moment later, has the window start the race and closes it. A
/// rider who leaves before then brings a fresh waiting window.
/// </summary>
public class MultiplayGameManager : MonoBehaviour
{
    private const string WAIT_WINDOW = "WaitOtherPlayer";
    // Time to show both names and "Ready Go !" before the countdown.
    private const float START_DELAY = 2f;

    /// <summary>Whether the room holds both riders; WaitOtherUsers clears it while it waits.</summary>
    public bool _isReady;

    private float _startTime;

    void Update()
    {
        if (!PhotonNetwork.inRoom || LevelManager.instance.localMotor.activeSelf)
        {
            return;
        }
        UIManagerT windows = TSingleton<UIManagerT>.Singleton;
        WPanelInterface wait = windows.GetWindow(WAIT_WINDOW);
        bool full = PhotonNetwork.playerList.Length == 2;
        if (wait == null)
        {
            // Closed below when a rider left: wait again.
            if (_isReady)
            {
                windows.ShowWindow(WAIT_WINDOW);
                _isReady = false;
            }
        }
        else if (!_isReady)
        {
            _isReady = full;
            _startTime = Time.time + START_DELAY;
        }
        else if (!full)
        {
            windows.DestroyWindow(WAIT_WINDOW);
        }
        else if (Time.time >= _startTime)
        {
            wait.GetGameObject().SendMessage("StartRace");
            windows.DestroyWindow(WAIT_WINDOW);
        }
    }
}
