/*
 * Exercises the two-player online race through PhotonNetwork, adding and removing a simulated
 * remote rider with AddRemotePlayer and RemoveRemotePlayer. PlayOnline clicks from the main menu
 * into the multiplayer panel, starts the race and waits 3.5 seconds for the WaitOtherPlayer
 * window. AddRider supplies the custom properties a joining rider carries. The single test runs
 * the lobby twice. First a rider joins and leaves before the start and the player backs out to the
 * menu. Then a rider stays, so the race starts and ends in a crash.
 */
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
        // Find returns null for a wrong path, so a missing child fails here with a null reference
        // rather than an assertion.
        return window.transform.Find(path).GetComponent<Text>().text;
    }

    /// <summary>From the main menu: Play, Play in the garage, Online, Play, the two-way track, Play; returns the waiting window.</summary>
    static GameObject PlayOnline()
    {
        GameHost.Click("UIRoot/MainMenu/btnPlay");
        GameHost.Click("UIRoot/MainMenu/btnPlay");
        GameHost.Click("UIRoot/MainMenu/mainPanel/gameModePanel/online");
        GameHost.Click("UIRoot/MainMenu/btnPlay");
        Assert.Equal(UIControlState.MuiltPlayer, UIController.controlState);
        // After mark11, the level that loads is asserted to be TrackType.Two.
        GameHost.Click("UIRoot/MainMenu/mainPanel/muiltPlayerPanel/mark11");
        GameHost.Click("UIRoot/MainMenu/btnPlay");
        GameHost.Run(3.5f);
        return GameHost.Window("WaitOtherPlayer");
    }

    static PhotonPlayer AddRider()
    {
        // The keys match those the local player publishes. The local master is asserted to hold
        // lane 0, so this rider takes lane 1.
        Hashtable props = new Hashtable();
        props["vehicle"] = 3;
        props["lane"] = 1;
        props["playerName"] = "Other";
        return PhotonNetwork.AddRemotePlayer(props);
    }

    [Fact]
    public void OnlineRaceStartsWithTheSecondRiderAndBackLeavesToTheMenu()
    {
        GameHost.BootToMain();
        PlayerData.instance.playerName = "Rider";
        GameObject wait = PlayOnline();
        Assert.NotNull(wait);
        Assert.True(PhotonNetwork.isMasterClient);
        Assert.True(LevelManager.instance.isMultiplay);
        Assert.Equal(TrackType.Two, LevelManager.instance.curLevel.trackType);
        Assert.False(LevelManager.instance.localMotor.activeSelf);
        Assert.Equal("Connected users 1/2", Text(wait, "txt_connectednum"));
        Assert.Equal("Rider", Text(wait, "playerNames0"));
        Assert.Equal(PlayerData.instance.curVehicle.id, PhotonNetwork.player.CustomProperties["vehicle"]);
        Assert.Equal(0, PhotonNetwork.player.CustomProperties["lane"]);
        Assert.NotEqual("Ready Go !", Text(wait, "txt_time"));

        // The other rider joins and leaves before the start: the window waits again.
        PhotonPlayer other = AddRider();
        // Within 1.2 seconds of joining, the window shows 2/2, "Ready Go !" and the rider's name.
        // Three seconds after the rider leaves, it is back at 1/2.
        GameHost.Run(1.2f);
        Assert.Equal("Connected users 2/2", Text(wait, "txt_connectednum"));
        Assert.Equal("Ready Go !", Text(wait, "txt_time"));
        Assert.Equal("Other", Text(wait, "playerNames1"));
        PhotonNetwork.RemoveRemotePlayer(other);
        GameHost.Run(3);
        wait = GameHost.Window("WaitOtherPlayer");
        Assert.Equal("Connected users 1/2", Text(wait, "txt_connectednum"));
        Assert.NotEqual("Ready Go !", Text(wait, "txt_time"));
        Assert.False(LevelManager.instance.localMotor.activeSelf);

        // Backing out leaves the room and removes both the waiting window and LevelCanvas,
        // returning to the main menu.
        GameHost.Click("UIRoot/WaitOtherPlayer/btnBack");
        GameHost.Run(1);
        Assert.False(PhotonNetwork.inRoom);
        Assert.Null(GameHost.Window("WaitOtherPlayer"));
        Assert.Null(GameHost.Window("LevelCanvas"));
        Assert.NotNull(GameHost.Window(GameMain.MAIN_MENU));

        // Again, and the other rider stays: the countdown starts, the bike rides, a crash ends in the results.
        wait = PlayOnline();
        AddRider();
        // With the rider staying, the waiting window is gone within 2.5 seconds and the countdown
        // runs. Eight seconds later the race is Running above 40 km/h.
        GameHost.Run(2.5f);
        Assert.Null(GameHost.Window("WaitOtherPlayer"));
        Assert.True(LevelManager.instance.localMotor.activeSelf);
        Assert.True(LevelManager.instance.isOnCountDown);
        GameHost.Run(8);
        Assert.Equal(GameState.Running, GameStateManager.state);
        Assert.True(BikeControlEx.instance.speedKmh > 40);
        // A car 3 m ahead on the bike's x crashes it, and within 12 seconds the lose result shows.
        VehicleObject car = Object.Instantiate(Resources.Load<GameObject>("Model/Vehicle/Car01")).GetComponent<VehicleObject>();
        car.SetPosition(new Vector3(BikeControlEx.instance.posX, 0, BikeControlEx.instance.posZ + 3));
        GameHost.Run(12);
        Assert.True(UIManager.instance.hud.settlement.loseGO.activeSelf);
        Assert.Empty(UnityEngine.Player.exceptions);
    }
}
