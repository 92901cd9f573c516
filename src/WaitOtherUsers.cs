/*
 * Shows a waiting screen for a two-player Photon room. Start clears MultiplayGameManager's ready
 * flag and starts a coroutine that ticks once per second. Each tick shows elapsed seconds and the
 * connected player count, writes each player's name into the text slot chosen by their "lane"
 * custom property, and ends with "Ready Go !" once two players are present. The back button leaves
 * the room and loads the StartGarage scene.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class WaitOtherUsers : WWindow {
    public Text txt_time;
    public Text txt_connectednum;
    public Text[] playerNames;
	int waitTime = 0;
	// Use this for initialization
	void Start () {
        TSingletonn<MultiplayGameManager>.Instance._isReady = false;
        waitTime = 0;
        txt_time.text = waitTime + "s";
        StartCoroutine(DoTime());
        txt_connectednum.text = "Connected users " + PhotonNetwork.playerList.Length + "/" + 2;
	}

    private IEnumerator DoTime()
    {
        while (true)
        {
            yield return new WaitForSeconds(1.0f);
            waitTime++;
            txt_time.text = waitTime + "s";
            // The count is read once at the start of the tick; the break below uses this value.
            int count = PhotonNetwork.playerList.Length;
            txt_connectednum.text = "Connected users " + PhotonNetwork.playerList.Length + "/" + 2;

            foreach (PhotonPlayer player in PhotonNetwork.playerList)
            {
                ExitGames.Client.Photon.Hashtable userProperties = player.CustomProperties;
                object vehicleValue = userProperties["vehicle"];
                int vehicle = vehicleValue is int ? (int)vehicleValue : 0;
                object laneValue = userProperties["lane"];
                // Players without an int lane, or with a lane outside the name slots, are skipped.
                if (!(laneValue is int))
                {
                    continue;
                }
                int lane = (int)laneValue;
                if (playerNames == null || lane < 0 || lane >= playerNames.Length || playerNames[lane] == null)
                {
                    continue;
                }
                // The name is null when the property is missing or is not a string.
                string playerName = userProperties["playerName"] as string;
                
                playerNames[lane].gameObject.SetActive(true);
                playerNames[lane].text = playerName;
            }
            if (count == 2)
            {
                txt_time.text = "Ready Go !";
                break;
            }
        }
    }

    private void StartRace()
    {
        // CameraShaker is off while the local motor is activated and the countdown starts, then it
        // is turned back on.
        Camera.main.gameObject.GetComponent<CameraShaker>().enabled = false;
        LevelManager.instance.localMotor.SetActive(true);
        LevelManager.instance.StartCountDown();
        Camera.main.gameObject.GetComponent<CameraShaker>().enabled = true;
    }

    public void OnClickBack() {
        SoundManger.instance.PlayClickSound();
        // OnDestroy runs before the room is left and the garage scene loads.
        OnDestroy();
        PhotonNetwork.LeaveRoom(true);
        SceneManager.LoadScene("StartGarage");
    }
}
