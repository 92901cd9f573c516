// Stands in for Photon's classic PhotonNetwork: no server, one local room. Connecting always succeeds; joining puts
// the local player in a fresh room as its master; the host or a test adds the other rider with AddRemotePlayer
// and takes it out with RemoveRemotePlayer. The room callbacks
// (OnConnectedToMaster, OnJoinedRoom) reach the objects in SendMonoMessageTargets by
// SendMessage a frame later, as the network would answer.
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class PhotonNetwork
{
    private class Runner : MonoBehaviour
    {
    }

    private static Runner _runner;
    private static List<PhotonPlayer> _room = new List<PhotonPlayer>();

    // The objects that get the room callbacks (the game adds its network manager).
    public static HashSet<GameObject> SendMonoMessageTargets = new HashSet<GameObject>();

    public static PhotonPlayer player { get; } = new PhotonPlayer();

    public static bool connected { get; private set; }

    public static bool inRoom { get; private set; }

    public static bool isMasterClient
    {
        get { return inRoom && player.IsMasterClient; }
    }

    public static PhotonPlayer[] playerList
    {
        get { return _room.ToArray(); }
    }

    public static bool ConnectUsingSettings(string gameVersion)
    {
        connected = true;
        Deliver("OnConnectedToMaster", null);
        return true;
    }

    public static bool JoinRandomRoom()
    {
        _room.Clear();
        _room.Add(player);
        player.IsMasterClient = true;
        inRoom = true;
        Deliver("OnJoinedRoom", null);
        return true;
    }

    public static bool LeaveRoom(bool becomeInactive = true)
    {
        if (!inRoom)
        {
            return false;
        }
        _room.Clear();
        player.IsMasterClient = false;
        inRoom = false;
        return true;
    }

    public static void LoadLevel(string levelName)
    {
        SceneManager.LoadScene(levelName);
    }

    // Test hook: another rider joins the room with these custom properties.
    public static PhotonPlayer AddRemotePlayer(ExitGames.Client.Photon.Hashtable props)
    {
        PhotonPlayer other = new PhotonPlayer();
        other.SetCustomProperties(props);
        _room.Add(other);
        return other;
    }

    // Test hook: that other rider leaves the room.
    public static void RemoveRemotePlayer(PhotonPlayer other)
    {
        _room.Remove(other);
    }

    private static void Deliver(string method, object arg)
    {
        if (_runner == null)
        {
            GameObject go = new GameObject("PhotonNetwork");
            Object.DontDestroyOnLoad(go);
            _runner = go.AddComponent<Runner>();
        }
        _runner.StartCoroutine(DeliverNextFrame(method, arg));
    }

    private static IEnumerator DeliverNextFrame(string method, object arg)
    {
        yield return null;
        foreach (GameObject target in new List<GameObject>(SendMonoMessageTargets))
        {
            if (target == null)
            {
                continue;
            }
            if (arg == null)
            {
                target.SendMessage(method);
            }
            else
            {
                target.SendMessage(method, arg);
            }
        }
    }
}
