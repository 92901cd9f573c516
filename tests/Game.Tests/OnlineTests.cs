using ClientCore;
using ExitGames.Client.Photon;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[Collection("game")]
public class OnlineTests
{
    static string Text(GameObject window, string path)
    {
        return window.transform.Find(path).GetComponent<Text>().text;
    }

    [Fact]
    public void OnlineRaceConnectsWaitsForTheSecondRiderAndBackLeavesToTheGarage()
    {
        GameHost.Boot();
        PlayerData.instance.newBie = false;
        PlayerData.instance.playerName = "Rider";
        GameHost.Tap(100, 100);
        UIController menu = UIController.instance;
        menu.mainPanel.ChooseGameMode(1031);
        menu.mainPanel.OpenGameMode();
        menu.OnClickPlay();
        Assert.Equal(UIControlState.MuiltPlayer, UIController.controlState);
        menu.mainPanel.ChooseMuiltPlayerLevel(11);
        menu.OnClickPlay();
        GameHost.Run(3.5f);

        GameObject wait = GameHost.Window("WaitOtherPlayer");
        Assert.NotNull(wait);
        Assert.True(PhotonNetwork.isMasterClient);
        Assert.True(LevelManager.instance.isMultiplay);
        Assert.Equal(TrackType.Two, LevelManager.instance.curLevel.trackType);
        Assert.False(LevelManager.instance.localMotor.activeSelf);
        Assert.NotNull(Object.FindObjectOfType<MultiplayGameManager>());
        Assert.Equal("Connected users 1/2", Text(wait, "txt_connectednum"));
        Assert.Equal("Rider", Text(wait, "playerNames0"));
        Assert.Equal(PlayerData.instance.curVehicle.id, PhotonNetwork.player.CustomProperties["vehicle"]);
        Assert.Equal(0, PhotonNetwork.player.CustomProperties["lane"]);
        Assert.NotEqual("Ready Go !", Text(wait, "txt_time"));

        Hashtable props = new Hashtable();
        props["vehicle"] = 3;
        props["lane"] = 1;
        props["playerName"] = "Other";
        PhotonNetwork.AddRemotePlayer(props);
        GameHost.Run(1.5f);
        Assert.Equal("Connected users 2/2", Text(wait, "txt_connectednum"));
        Assert.Equal("Ready Go !", Text(wait, "txt_time"));
        Assert.Equal("Rider", Text(wait, "playerNames0"));
        Assert.Equal("Other", Text(wait, "playerNames1"));
        GameHost.Run(2);
        Assert.Equal("Ready Go !", Text(wait, "txt_time"));

        wait.GetComponent<WaitOtherUsers>().OnClickBack();
        GameHost.Run(1);
        Assert.False(PhotonNetwork.inRoom);
        Assert.Null(GameHost.Window("WaitOtherPlayer"));
        Assert.Null(GameHost.Window("LevelCanvas"));
        Assert.NotNull(GameHost.Window(GameMain.MAIN_MENU));
        Assert.Empty(UnityEngine.Player.exceptions);
    }
}
