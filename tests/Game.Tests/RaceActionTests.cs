/*
 * Tests actions during a race: pause and resume, restart and back from the results, the lucky
 * task, revives paid in diamonds or by video, the free cash video, offer windows after losses, the
 * overtake guide, the rate prompt and the options window. Ride boots, clears the SDK log and
 * applies an optional setUp before the level loads, then runs six seconds so the state is Running.
 * TimeOut ends a run by zeroing the level time, and Lose also presses End and waits for the
 * results. Assertions read HUD objects, PlayerData and PlayerPrefs values, and lines in
 * LorroFenSdk.log.
 */
using System;
using ClientCore;
using UnityEngine;
using Xunit;

[Collection("game")]
public class RaceActionTests
{
    static HUD Hud => UIManager.instance.hud;

    /// <summary>Boots a player past the tutorial and runs a career group until its countdown is over.</summary>
    static void Ride(int group, Action setUp = null)
    {
        GameHost.Boot();
        // Clearing the log here means each test's Contains checks see only its own entries.
        LorroFenSdk.log.Clear();
        PlayerData.instance.newBie = false;
        // setUp runs after newBie is cleared and before LoadLevel, so the values it sets are in
        // place when the level starts.
        setUp?.Invoke();
        LevelManager.instance.LoadLevel(LevelManager.instance.GetLevelFromGroup(group));
        GameHost.Run(0.1f);
        // Cars keep their lanes, so none runs into the bike on the centre line.
        TrafficManager.Instance.laneChangeChance = 0;
        // Together with the first 0.1 seconds this makes 6 seconds, after which the state must be
        // Running.
        GameHost.Run(5.9f);
        Assert.Equal(GameState.Running, GameStateManager.state);
    }

    /// <summary>The level's time runs out (the level rules then end the run).</summary>
    static void TimeOut()
    {
        LevelManager.instance.time = 0;
        GameHost.Run(0.5f);
    }

    /// <summary>The time runs out and End is pressed: the results show.</summary>
    static void Lose()
    {
        TimeOut();
        Click("gameOverPanel/btnEnd");
        // Waits 1.5 seconds so the settlement buttons exist before the test clicks them.
        GameHost.Run(1.5f);
    }

    /// <summary>
    /// Reads activeSelf, the object's own flag, so an inactive parent does not make this false.
    /// </summary>
    static bool Active(Component c) => c.gameObject.activeSelf;

    /// <summary>
    /// Paths are relative to UIRoot/LevelCanvas.
    /// </summary>
    static void Click(string path) => GameHost.Click("UIRoot/LevelCanvas/" + path);

    [Fact]
    public void EscapePausesAndResumeCountsDownBeforeTheRunGoesOn()
    {
        Ride(1);
        // Escape shows the pause panel, sets timeScale to 0 and logs a pause banner and a pause
        // interstitial.
        Input.PressKey(KeyCode.Escape);
        UnityEngine.Player.Frame();
        Assert.True(Active(Hud.pausePanel));
        Assert.Equal(0, Time.timeScale);
        Assert.Contains("ShowBanner 80 pause", LorroFenSdk.log);
        Assert.Contains("ShowInterstitial pause 4", LorroFenSdk.log);
        // Position and remaining time are sampled, then two seconds are run to show that neither
        // moves while paused.
        float z = BikeControlEx.instance.posZ, left = LevelManager.instance.time;
        GameHost.Run(2);
        Assert.Equal(z, BikeControlEx.instance.posZ);
        Assert.Equal(left, LevelManager.instance.time);

        // Continue hides the panel, but the run resumes only after a CountDown window. At 3.5
        // seconds it is still showing and the bike is still at z. At 4.5 seconds it is gone and
        // the bike has moved.
        Click("pausePanel/btnContinue");
        Assert.False(Active(Hud.pausePanel));
        GameHost.Run(3.5f);
        Assert.NotNull(GameHost.Window("CountDown"));
        Assert.Equal(z, BikeControlEx.instance.posZ);
        GameHost.Run(1);
        Assert.Null(GameHost.Window("CountDown"));
        Assert.Equal(GameState.Running, GameStateManager.state);
        Assert.True(BikeControlEx.instance.posZ > z);
        Assert.Empty(UnityEngine.Player.exceptions);
    }

    [Fact]
    public void BackSceneShowsTheLossInterstitialAndRestartReloadsTheLevel()
    {
        // FailedCount starts at 3. Restart from pause shows LoadingPanel, and six seconds later
        // the level runs again with more than 59 seconds left and timeScale back to 1.
        Ride(1, () => PlayerPrefs.SetInt("FailedCount", 3));
        GameHost.Run(2);
        Click("btnPause");
        Click("pausePanel/btnRestart");
        Assert.NotNull(GameHost.Window("LoadingPanel"));
        GameHost.Run(6);
        Assert.Equal(GameState.Running, GameStateManager.state);
        Assert.True(LevelManager.instance.time > 59);
        Assert.Equal(1, Time.timeScale);

        // Two losses, each restarted or left from the results. After Back the log holds
        // "ShowInterstitial failed 6", FailedCount is reset to 0 and the main menu replaces
        // LevelCanvas.
        Lose();
        Click("settlement/_btnRestart");
        GameHost.Run(6);
        Assert.Equal(GameState.Running, GameStateManager.state);
        Lose();
        Click("settlement/btnBack");
        GameHost.Run(1);
        Assert.Contains("ShowInterstitial failed 6", LorroFenSdk.log);
        Assert.Equal(0, PlayerPrefs.GetInt("FailedCount"));
        Assert.NotNull(GameHost.Window(GameMain.MAIN_MENU));
        Assert.Null(GameHost.Window("LevelCanvas"));
        Assert.Empty(UnityEngine.Player.exceptions);
    }

    [Fact]
    public void ALuckyTaskCannotRestartAndLeavingItEndsItWithItsWait()
    {
        // setUp puts the player on a lucky task with luckyMotorId 8 and luckyMultiple 2 before the
        // level loads.
        Ride(5, () => { PlayerData.instance.onLuckyTask = true; PlayerData.instance.luckyMotorId = 8; PlayerData.instance.luckyMultiple = 2; });
        Click("btnPause");
        // During a lucky task, Restart shows no LoadingPanel within half a second.
        Click("pausePanel/btnRestart");
        GameHost.Run(0.5f);
        Assert.Null(GameHost.Window("LoadingPanel"));

        // Home ends the task: onLuckyTask becomes false, luckyMultiple returns to 1 and
        // luckyTaskTime lies about 35 minutes ahead. The range 34 to 35 allows for time already
        // passed.
        Click("pausePanel/btnHome");
        GameHost.Run(1);
        Assert.False(PlayerData.instance.onLuckyTask);
        Assert.Equal(1, PlayerData.instance.luckyMultiple);
        Assert.InRange((PlayerData.instance.luckyTaskTime - DateTime.UtcNow).TotalMinutes, 34, 35);
        Assert.NotNull(GameHost.Window(GameMain.MAIN_MENU));
        // The gas station waits those 35 minutes.
        GameHost.Click(LuckyTests.GasStation);
        Assert.Null(GameHost.Window("GasStatioPane"));
        // Moving luckyTaskTime to now ends the wait, so after 0.1 seconds the gas station opens.
        PlayerData.instance.luckyTaskTime = DateTime.UtcNow;
        GameHost.Run(0.1f);
        GameHost.Click(LuckyTests.GasStation);
        Assert.NotNull(GameHost.Window("GasStatioPane"));
        Assert.Empty(UnityEngine.Player.exceptions);
    }

    [Fact]
    public void DiamondRevivePaysTwoNPlusOneAddsFifteenSecondsAndNoLivesLeftOpensTheResults()
    {
        Ride(1);
        // The first timeout shows the game-over panel titled with text 22, a diamond price of "1",
        // one life and the add-time video button.
        TimeOut();
        Assert.True(Active(Hud.gameOverPanel));
        Assert.Equal(Language.instance.GetText(22), Hud.txtGameOverTitle.text);
        Assert.Equal("1", Hud.txtDiamond.text);
        Assert.Equal("1", Hud.txtGameOverLife.text);
        Assert.True(Hud.playVideoBtnForAddTimer.activeSelf);

        // Paying diamonds leaves 4 and resumes Running with 14.5 to 15 seconds on the clock.
        Click("gameOverPanel/btnDiamond");
        GameHost.Run(1.2f);
        Assert.Equal(4, PlayerData.instance.diamond);
        Assert.Equal(GameState.Running, GameStateManager.state);
        Assert.InRange(LevelManager.instance.time, 14.5f, 15f);

        // Bike 1 has one life: the next loss goes straight to the results.
        TimeOut();
        // With no life left the game-over panel stays hidden, and within a second the lose result
        // shows with FailedCount at 1.
        Assert.False(Active(Hud.gameOverPanel));
        GameHost.Run(1);
        Assert.True(Hud.settlement.loseGO.activeSelf);
        Assert.Equal(1, PlayerPrefs.GetInt("FailedCount"));
        Assert.Empty(UnityEngine.Player.exceptions);
    }

    [Fact]
    public void ReviveShortOfDiamondsBuysTheDiamondPackAndOnlyAPaidOneRevives()
    {
        // With 0 diamonds, the revive button starts a purchase of the pack returned by
        // GetIapInfoWithNeedDiamond(1). Unpaid, it leaves diamonds at 0, hudIsBuyingDiamond false
        // and the state Finished.
        Ride(1, () => PlayerData.instance.diamond = 0);
        TimeOut();
        Click("gameOverPanel/btnDiamond");
        GameHost.Run(0.2f);
        Assert.Contains("Pay " + IapManager.instance.GetIapInfoWithNeedDiamond(1).id, string.Join("\n", LorroFenSdk.log));
        Assert.Equal(0, PlayerData.instance.diamond);
        Assert.False(PlayerData.instance.hudIsBuyingDiamond);
        Assert.Equal(GameState.Finished, GameStateManager.state);

        // With payResult set, the same click revives: diamodReviveCount becomes 1 and the run is
        // Running again.
        LorroFenSdk.payResult = true;
        Click("gameOverPanel/btnDiamond");
        GameHost.Run(1.5f);
        Assert.Equal(1, PlayerData.instance.diamodReviveCount);
        Assert.Equal(GameState.Running, GameStateManager.state);
        Assert.Empty(UnityEngine.Player.exceptions);
    }

    [Fact]
    public void CrashOffersTheGiftVideoWhichRevivesAndNoChoiceOpensTheResults()
    {
        // setUp sets addMotorLife to 1. A car 2 m ahead crashes the bike, and the game-over title
        // is text 50 with the gift video button showing.
        Ride(1, () => PlayerData.instance.addMotorLife = 1);
        VehicleObject car = UnityEngine.Object.Instantiate(Resources.Load<GameObject>("Model/Vehicle/Car01")).GetComponent<VehicleObject>();
        car.SetPosition(BikeControlEx.instance.position + new Vector3(0, 0, 2));
        GameHost.Run(1.5f);
        Assert.Equal(Language.instance.GetText(50), Hud.txtGameOverTitle.text);
        Assert.True(Hud.playVideoBtn.activeSelf);

        // The video clears Iscrash, resumes Running and leaves IsHaveResurgenceCount at 2.
        Click("gameOverPanel/playVideoBtn");
        GameHost.Run(1.5f);
        Assert.False(BikeControlEx.instance.Iscrash);
        Assert.Equal(GameState.Running, GameStateManager.state);
        Assert.Equal(2, GameDataManager.IsHaveResurgenceCount());

        // After the next timeout, the game-over panel is showing 7 seconds later. With no choice
        // made, the lose results follow 2 seconds after that.
        TimeOut();
        GameHost.Run(7);
        Assert.True(Active(Hud.gameOverPanel));
        GameHost.Run(2);
        Assert.True(Hud.settlement.loseGO.activeSelf);
        Assert.Empty(UnityEngine.Player.exceptions);
    }

    [Fact]
    public void FreeCashVideoGivesADiamondAndTheReviveWindowGoesOnWhereItStopped()
    {
        Ride(1);
        TimeOut();
        // Four seconds into the game-over panel, Btn_GetCash adds a diamond, making 6, and hides
        // itself.
        GameHost.Run(4);
        Click("gameOverPanel/Btn_GetCash");
        Assert.Equal(6, PlayerData.instance.diamond);
        Assert.False(Hud.Btn_GetCash.activeSelf);
        // The panel still shows at 7.2 seconds and is gone by 7.7, so its timer resumed from 4
        // seconds instead of restarting.
        GameHost.Run(3.2f);
        Assert.True(Active(Hud.gameOverPanel));
        GameHost.Run(0.5f);
        Assert.False(Active(Hud.gameOverPanel));
        Assert.Empty(UnityEngine.Player.exceptions);
    }

    [Fact]
    public void LossesOfferTheTestDriveAndTheUpgradePacksWhileTheirCountsLast()
    {
        // Each block sets a stored count before the level loads, forces reviveCount to 1, times
        // out and waits 3.5 seconds for the offer. Here Level2 set to 2 brings TryCarWindowPanel
        // and is reset to 0.
        Ride(2, () => PlayerPrefs.SetInt("Level2", 2));
        PlayerData.instance.reviveCount = 1;
        TimeOut();
        GameHost.Run(3.5f);
        Assert.NotNull(GameHost.Window("TryCarWindowPanel"));
        Assert.Equal(0, PlayerPrefs.GetInt("Level2"));

        // On group 18 with diffcult set, jinjielibao1 appears and GetAdvanceOneGift reads 1.
        Ride(18, () => PlayerData.instance.diffcult = true);
        PlayerData.instance.reviveCount = 1;
        TimeOut();
        GameHost.Run(3.5f);
        Assert.NotNull(GameHost.Window("jinjielibao1"));
        Assert.Equal(1, GameDataManager.GetAdvanceOneGift());

        // On group 28 with impossible set, gaojilibao appears only when HaveBuySeniorGift is
        // false. GetSeniorShowTwo then reads 1, or 2 when the pack was bought.
        foreach (bool bought in new[] { false, true })
        {
            Ride(28, () => { PlayerData.instance.impossible = true; GameDataManager.HaveBuySeniorGift = bought; });
            PlayerData.instance.reviveCount = 1;
            TimeOut();
            GameHost.Run(3.5f);
            Assert.Equal(!bought, GameHost.Window("gaojilibao") != null);
            Assert.Equal(bought ? 2 : 1, GameDataManager.GetSeniorShowTwo());
        }
        Assert.Empty(UnityEngine.Player.exceptions);
    }

    [Fact]
    public void OvertakeGuideCloseRateAndOptions()
    {
        // Group 4 opens the overtake guide with timeScale 0. Only the third tip restores it to 1
        // and sets guideOverTake.
        Ride(4);
        Assert.True(Hud.guideOvertake.activeSelf);
        Assert.Equal(0, Time.timeScale);
        Click("guideOvertake/gameOvertakeTip1");
        Click("guideOvertake/gameOvertakeTip2");
        Assert.Equal(0, Time.timeScale);
        Click("guideOvertake/gameOvertakeTip3");
        Assert.Equal(1, Time.timeScale);
        Assert.True(PlayerData.instance.guideOverTake);

        // ShowRate(true) shows rateGO with text 67 over an active background, and btnCloseRate
        // hides both.
        Hud.ShowRate(true);
        GameHost.Run(0.2f);
        Assert.True(Active(Hud.rateGO));
        Assert.True(Hud.backGround.isActive);
        Assert.Equal(Language.instance.GetText(67), Hud.txtRateMes.text);
        Click("rateGO/btnCloseRate");
        Assert.False(Active(Hud.rateGO));
        Assert.False(Hud.backGround.isActive);
        // btnControl and btnSound each toggle once. The HUD then shows tilt mode, and after
        // PlayerPrefs.Reload the values read GSensor and sound off, so both choices were stored.
        Click("btnPause");
        Click("pausePanel/btnSetting");
        GameHost.Click("UIRoot/OptionsWindowPanel/btnControl");
        GameHost.Click("UIRoot/OptionsWindowPanel/btnSound");
        Assert.True(Hud.tiltMode.activeSelf);
        Assert.False(Hud.touchMode.activeSelf);
        PlayerPrefs.Reload();
        Assert.Equal(ControllerType.GSensor, GameStateManager.controllerType);
        Assert.False(GameStateManager.enableSound);
        GameHost.Click("UIRoot/OptionsWindowPanel/btnClose");
        Assert.Null(GameHost.Window("OptionsWindowPanel"));
        Assert.Empty(UnityEngine.Player.exceptions);
    }
}
