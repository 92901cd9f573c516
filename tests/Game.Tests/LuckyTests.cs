/*
 * Drives the gas station, the lucky wheel it opens, the lucky task race that follows, and the
 * prize wheel shown after a won race, starting from a booted main menu. Static imports bring in
 * engine Player members such as Frame and exceptions, and helpers from RewardTests. Checks read
 * PlayerData, PlayerPrefs counters and wheel rotation. Races are advanced in time steps until the
 * settlement panel appears.
 */
using System;
using UnityEngine;
using Xunit;
using static UnityEngine.Player;
using static RewardTests;

[Collection("game")]
public class LuckyTests
{
    internal const string GasStation = "UIRoot/MainMenu/mainPanel/bottomPanel/btnGasStation";

    /// <summary>
    /// Opens the gas station, presses the named button inside its window, and runs 0.2 seconds so
    /// the result settles.
    /// </summary>
    static void Station(string button)
    {
        GameHost.Click(GasStation);
        GameHost.Run(0.1f);
        Btn("GasStatioPane", button).onClick.Invoke();
        GameHost.Run(0.2f);
    }

    [Fact]
    public void GasStationOpensTheWheelOrRefuses()
    {
        BootToMain();
        PlayerData.instance.diamond = 19;
        // 19 diamonds are too few for the green button: nothing is charged, and the close button
        // stays hidden for the first 3 seconds.
        Station("Di/Button_green");
        Assert.True(Shows(false));
        Assert.Equal(19, PlayerData.instance.diamond);
        Assert.False(Btn("GasStatioPane", "Di/Close").gameObject.activeSelf);
        GameHost.Run(3);
        Assert.True(Btn("GasStatioPane", "Di/Close").gameObject.activeSelf);

        // The blue button opens the wheel at no cost and closes the station.
        Station("Di/Button_blue");
        Assert.Null(GameHost.Window("GasStatioPane"));
        GameHost.Click("UIRoot/UILucky/btnClose");
        PlayerData.instance.diamond = 25;
        Station("Di/Button_green");
        Assert.NotNull(GameHost.Window("UILucky"));
        // Worked: with 25 diamonds the green button costs 20, leaving 5, and the day's use counter
        // becomes 1.
        Assert.Equal(5, PlayerData.instance.diamond);
        Assert.Equal(1, PlayerPrefs.GetInt("GasStationCount"));

        // Today's last gas station used, the way to it is refused.
        W<UILucky>("UILucky").OnCloseLucky();
        Station("Di/Button_blue");
        W<UILucky>("UILucky").OnCloseLucky();
        GameHost.Click(GasStation);
        Assert.Null(GameHost.Window("GasStatioPane"));
        Assert.Empty(exceptions);
    }

    [Fact]
    public void LuckyWheelLandsOnTheDrawAndPlayStartsTheTask()
    {
        BootToMain();
        Station("Di/Button_blue");
        UILucky lucky = W<UILucky>("UILucky");
        // Restart seeds Random with 1, so the drawn bike 8 and level group 5 are the same on every
        // run.
        Assert.Equal(8, PlayerData.instance.luckyMotorId);
        Assert.Equal(5, PlayerData.instance.luckyLevelId);
        Assert.Equal(Language.instance.GetText(41), lucky.txtTask.text);

        GameHost.Click("UIRoot/UILucky/btnPlay");
        GameHost.Run(5);
        // The multiples 2, 3, 4, 5 and 10 fill five 72° sectors. Worked: a multiple of 4 is id 3,
        // so the wheel stops at 2 × 72 + 36 = 180°.
        int id = Array.IndexOf(new[] { 2, 3, 4, 5, 10 }, PlayerData.instance.luckyMultiple) + 1;
        Assert.Equal((id - 1) * 72 + 36, lucky.turnPanel.transform.eulerAngles.z, 1);
        Assert.Equal(PlayerData.instance.luckyMultiple.ToString(), lucky.txtReward.text);
        Assert.Equal(Language.instance.GetText(125), lucky.txtBtn.text);
        Assert.True(lucky.vedioObj.activeSelf);

        GameHost.Click("UIRoot/UILucky/vedioObj");
        GameHost.Run(5);
        // After the video button, the special draw counter stays 0 and the button hides.
        Assert.Equal(0, PlayerPrefs.GetInt("SpecialDrawCount"));
        Assert.False(lucky.vedioObj.activeSelf);

        // newBie is cleared first, so Play starts the task race instead of returning to the
        // tutorial path; the task loads group 5.
        PlayerData.instance.newBie = false;
        GameHost.Click("UIRoot/UILucky/btnPlay");
        GameHost.Run(1);
        Assert.True(PlayerData.instance.onLuckyTask);
        Assert.Null(GameHost.Window("UILucky"));
        Assert.Equal(5, LevelManager.instance.curLevel.group);

        // The won task pays its prize times the wheel's multiple and the bike's coefficient.
        TrafficManager.Instance.laneChangeChance = 0;
        int gold = PlayerData.instance.gold;
        GameHost.Run(5);
        for (int i = 0; i < 200 && !HUD.instance.settlement.gameObject.activeSelf; i++)
        {
            GameHost.Run(0.5f);
        }
        Assert.True(HUD.instance.settlement.winGO.activeSelf);
        // Worked with the shown coefficient: a prize of 1000 at multiple 3 gives (int)(1000 × 3 ×
        // 1.35) = 4050.
        int paid = (int)(LevelManager.instance.GetLevelFromGroup(5).prize * PlayerData.instance.luckyMultiple * 1.35f);
        Assert.Equal(gold + paid, PlayerData.instance.gold);
        Assert.Empty(exceptions);
    }

    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void PrizeWheelSpinsOnAVideoAndPaysOnce(bool doubled)
    {
        BootToMain();
        PlayerData.instance.newBie = false;
        LevelManager.instance.LoadLevel(LevelManager.instance.GetLevelFromGroup(2));
        // Steps at most 1200 frames until the race is running.
        for (int i = 0; i < 1200 && GameStateManager.state != GameState.Running; i++)
        {
            Frame();
        }
        // The wheel comes after a won race, with the race over.
        GameStateManager.state = GameState.Finished;
        LevelManager.instance.CheckForDraw();
        LuckyTurnPanel wheel = HUD.instance.DrawPanel.GetComponent<LuckyTurnPanel>();
        Assert.True(wheel.gameObject.activeSelf);
        GameHost.Click("UIRoot/LevelCanvas/DrawPanel/_btnDraw");

        LorroFenSdk.hasVideo = false;
        // With no video available, Start does nothing and the wheel stays in State.None.
        GameHost.Click("UIRoot/LevelCanvas/DrawPanel/_luckyPanel/btnStart");
        GameHost.Run(1);
        Assert.Equal(LuckyTurnPanel.State.None, wheel.CurState);

        LorroFenSdk.hasVideo = true;
        GameHost.Click("UIRoot/LevelCanvas/DrawPanel/_luckyPanel/btnStart");
        GameHost.Run(10);
        // With a video the wheel spins, and after 10 seconds the double button is shown.
        Assert.True(wheel.BtnDoubleGet.gameObject.activeSelf);

        // Sector angles and pay: gold, or diamonds when negative.
        int[] angles = { 124, 90, 50, 269, 161, 199, 235, 307, 341, 18 };
        int[] pay = { 15000, 400, -2, 2000, 800, -4, -10, -20, 8000, -1 };
        // Wraps each sector angle's difference from the wheel's z into −180..180 and accepts a
        // match within 1°. Worked: angle 18 with z 17.5 gives (0.5 + 540) % 360 − 180 = 0.5.
        int k = Array.FindIndex(angles, a => Math.Abs((a - wheel.node.eulerAngles.z + 540) % 360 - 180) <= 1);
        int gold = PlayerData.instance.gold, diamond = PlayerData.instance.diamond, times = doubled ? 2 : 1;
        if (doubled)
        {
            // Double pays before Get would appear; Get does not come back for the paid spin.
            GameHost.Click("UIRoot/LevelCanvas/DrawPanel/_luckyPanel/BtnDoubleGet");
            GameHost.Run(3);
            Assert.False(wheel.BtnGet.gameObject.activeSelf);
        }
        else
        {
            GameHost.Run(3);
            Assert.True(wheel.BtnGet.gameObject.activeSelf);
            GameHost.Click("UIRoot/LevelCanvas/DrawPanel/_luckyPanel/BtnGet");
        }
        // A positive pay is gold. A negative one is diamonds, so −min adds them. Worked: −4
        // doubled adds 8 diamonds and no gold.
        Assert.Equal(gold + times * Math.Max(pay[k], 0), PlayerData.instance.gold);
        Assert.Equal(diamond - times * Math.Min(pay[k], 0), PlayerData.instance.diamond);
        Assert.Equal(0, PlayerPrefs.GetInt("DrawCount"));
        Assert.Empty(exceptions);
    }
}
