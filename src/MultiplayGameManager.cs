using UnityEngine;

/// <summary>
/// The online race's state in the level scene; WaitOtherUsers clears _isReady while it waits for the
/// other rider.
/// </summary>
public class MultiplayGameManager : MonoBehaviour
{
    public bool _isReady;
}
