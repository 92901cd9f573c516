using UnityEngine;
using ExitGames.Client.Photon;

/// <summary>
/// Joins the online race: connects, joins a room, publishes the local rider (vehicle, lane, name)
/// and has LevelManager load the chosen multiplayer level. The level is the online group that
/// UIController set up (PlayerData.lastLevelType) before calling LoadMultiplayLevel.
/// </summary>
public class NetworkManager : MonoBehaviour
{
    private const string GAME_VERSION = "1.0";

    void Awake()
    {
        DontDestroyOnLoad(gameObject);
        PhotonNetwork.SendMonoMessageTargets.Add(gameObject);
    }

    public void Connect()
    {
        if (PhotonNetwork.connected)
        {
            PhotonNetwork.JoinRandomRoom();
        }
        else
        {
            PhotonNetwork.ConnectUsingSettings(GAME_VERSION);
        }
    }

    void OnConnectedToMaster()
    {
        PhotonNetwork.JoinRandomRoom();
    }

    void OnJoinedRoom()
    {
        // The lane is the rider's place in the room: 0 for the first in, 1 for the second.
        Hashtable props = new Hashtable();
        props["vehicle"] = PlayerData.instance.curVehicle.id;
        props["lane"] = PhotonNetwork.playerList.Length - 1;
        props["playerName"] = PlayerData.instance.playerName;
        PhotonNetwork.player.SetCustomProperties(props);

        LevelManager.instance.SetMultiplayLevel(LevelManager.instance.GetLevelFromGroup(PlayerData.instance.lastLevelType));
        LevelManager.instance.LoadMultiplayLevel(PhotonNetwork.isMasterClient);
    }
}
