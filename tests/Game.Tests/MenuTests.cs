/*
 * Drives the main menu through simulated taps, clicks and Escape presses, then checks
 * UIController.controlState, PlayerData fields and which windows exist. Each test boots through
 * Start, which sets the newbie flag between Boot and the first frame and returns the menu's
 * UIController. OpenMode and OpenSpecial chain the button clicks that reach a mode panel. Every
 * test shares static state such as PlayerData.instance, PlayerPrefs and the SDK log, and the
 * "game" collection keeps xUnit from running these tests in parallel with the rest of that
 * collection. Each test ends by asserting that the player loop recorded no exceptions.
 */
using System.Linq;
using ClientCore;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[Collection("game")]
public class MenuTests
{
    /// <summary>
    /// Boots the game and sets newBie before any frame runs, so the flag is in place for the first
    /// frame. It then runs a second, taps once at (100, 100) and runs another second. The
    /// controller is read from the window registered under GameMain.MAIN_MENU.
    /// </summary>
    static UIController Start(bool newbie)
    {
        GameHost.Boot();
        PlayerData.instance.newBie = newbie;
        GameHost.Run(1);
        GameHost.Tap(100, 100);
        GameHost.Run(1);
        return GameHost.Window(GameMain.MAIN_MENU).GetComponent<UIController>();
    }

    /// <summary>
    /// Advances exactly one frame after the key press, so that single frame's update sees Escape
    /// before the test reads controlState.
    /// </summary>
    static void Escape()
    {
        Input.PressKey(KeyCode.Escape);
        UnityEngine.Player.Frame();
    }

    static GameObject Node(MainPanel panel, int level)
    {
        // Passing true includes inactive children. For example, level 60 looks for a node named
        // "n60". First throws if no node has that name.
        return panel.levelPanel.GetComponentsInChildren<LevelNode>(true).First(n => n.name == "n" + level).gameObject;
    }

    /// <summary>
    /// Paths are relative to UIRoot/MainMenu, so "btnPlay" clicks UIRoot/MainMenu/btnPlay.
    /// </summary>
    static void Click(string path) => GameHost.Click("UIRoot/MainMenu/" + path);

    /// <summary>Play, Play again in the garage, the mode's button, then Play.</summary>
    static void OpenMode(string mode)
    {
        // This sequence expects a non-newbie player. For a newbie, the first btnPlay already leads
        // to GameMode, as PlayAndBackWalkTheMenuScreens shows.
        Click("btnPlay");
        Click("btnPlay");
        Click("mainPanel/gameModePanel/" + mode);
        Click("btnPlay");
    }

    static ShowSpecailLevelModel OpenSpecial(UIController menu, int exp, int gold)
    {
        // Experience and gold are set before the endless panel opens, so the panel sees these
        // values when it is shown.
        PlayerData.instance.playerExp = exp;
        PlayerData.instance.gold = gold;
        OpenMode("endless");
        return menu.mainPanel.specailLevelPanel.GetComponent<ShowSpecailLevelModel>();
    }

    [Fact]
    public void PlayAndBackWalkTheMenuScreens()
    {
        // As a newbie, btnPlay from Main goes straight to GameMode. Closing the store first
        // removes IapWindowPanel and returns to Main.
        UIController menu = Start(true);
        Click("mainPanel/bottomPanel/btnStore");
        Assert.Equal(UIControlState.Iap, UIController.controlState);
        GameHost.Click("UIRoot/IapWindowPanel/btnBack");
        Assert.Null(GameHost.Window("IapWindowPanel"));
        Assert.Equal(UIControlState.Main, UIController.controlState);
        Click("btnPlay");
        Assert.Equal(UIControlState.GameMode, UIController.controlState);

        // Clearing newBie mid-test changes where btnPlay leads. After Escape back to Main, the
        // next Play opens the Garage instead of GameMode.
        PlayerData.instance.newBie = false;
        Escape();
        Assert.Equal(UIControlState.Main, UIController.controlState);
        Click("btnPlay");
        Assert.Equal(UIControlState.Garage, UIController.controlState);
        Click("garagePanel/btnBack");
        Assert.False(menu.garagePanel.activeSelf);
        Assert.Equal(UIControlState.Main, UIController.controlState);

        // With no name typed yet, opening online shows ComeUpName while the state stays GameMode.
        // The name confirmed there is saved under the PlayerPrefs key PlayerData.playerName.
        OpenMode("online");
        GameObject name = GameHost.Window("ComeUpName");
        Assert.Equal(UIControlState.GameMode, UIController.controlState);
        name.GetComponent<ComeUpName>().inputName.text = "Rider";
        GameHost.Click("UIRoot/ComeUpName/btnOk");
        Assert.Null(GameHost.Window("ComeUpName"));
        Assert.Equal("Rider", PlayerPrefs.GetString("PlayerData.playerName"));
        Click("btnPlay");
        Assert.Equal(UIControlState.MuiltPlayer, UIController.controlState);
        // mark12 stores 12 as lastMuiltPlayerlevel.
        Click("mainPanel/muiltPlayerPanel/mark12");
        Assert.Equal(12, PlayerData.instance.lastMuiltPlayerlevel);

        // Each Escape steps back one screen: MuiltPlayer to GameMode, then Garage, then Main.
        // Escape on Main shows ExitWindowPanel after a tenth of a second's run.
        Escape();
        Assert.Equal(UIControlState.GameMode, UIController.controlState);
        Escape();
        Assert.Equal(UIControlState.Garage, UIController.controlState);
        Escape();
        Assert.Equal(UIControlState.Main, UIController.controlState);
        Escape();
        GameHost.Run(0.1f);
        Assert.NotNull(GameHost.Window("ExitWindowPanel"));
        Assert.Empty(UnityEngine.Player.exceptions);
    }

    [Fact]
    public void CareerListShowsLocksAndAPressedNodeStartsItsLevel()
    {
        UIController menu = Start(false);
        // After UnlockLevel(3), node 3 shows no lock image while node 4 still does.
        PlayerData.instance.UnlockLevel(3);
        OpenMode("career");

        // Node 60 exists and its label shows its own number.
        Assert.Equal("60", Node(menu.mainPanel, 60).GetComponent<LevelNode>().txtLevel.text);
        Assert.False(Node(menu.mainPanel, 3).GetComponent<LevelNode>().imgLock.gameObject.activeSelf);
        Assert.True(Node(menu.mainPanel, 4).GetComponent<LevelNode>().imgLock.gameObject.activeSelf);

        // Pressing locked node 4 leaves curLevel at 1. Unlocked node 3 sets curLevel to 3 with
        // diffcult false, and one second later it has loaded group 3 and removed the main menu.
        Node(menu.mainPanel, 4).GetComponent<LevelNode>().Btn.onClick.Invoke();
        Assert.Equal(1, PlayerData.instance.curLevel);
        Node(menu.mainPanel, 3).GetComponent<LevelNode>().Btn.onClick.Invoke();
        Assert.Equal(3, PlayerData.instance.curLevel);
        Assert.False(PlayerData.instance.diffcult);
        GameHost.Run(1);
        Assert.Equal(3, LevelManager.instance.curLevel.group);
        Assert.Null(GameHost.Window(GameMain.MAIN_MENU));
        Assert.Empty(UnityEngine.Player.exceptions);
    }

    [Fact]
    public void SpecialModeShowsPricesAndLevelsAndPlaysTheUnlockedChoice()
    {
        UIController menu = Start(false);
        // With 3000 experience and 6000 gold, the first price label reads 5000. Selecting scene2
        // makes the fourth level label read text 154 followed by "4".
        ShowSpecailLevelModel model = OpenSpecial(menu, 3000, 6000);
        Assert.Equal("5000", model.needGolds[0].text);
        Click("mainPanel/specailLevelPanel/scene2");
        Assert.Equal(Language.instance.GetText(154) + "4", model.txtneedLevels[3].text);
        Click("mainPanel/specailLevelPanel/scene1");

        // Buying twoWay costs 5000 of the 6000 gold, leaving 1000. It also unlocks mark 2 and sets
        // lastSpecilLevel to 211.
        Click("mainPanel/specailLevelPanel/twoWay");
        Assert.Equal(1000, PlayerData.instance.gold);
        Assert.True(PlayerData.instance.IsUnlockSpecilMark(2));
        Assert.Equal(211, PlayerData.instance.lastSpecilLevel);

        // The chosen level loads as group 1001: single track, Countryside, Noon.
        Click("btnPlay");
        GameHost.Run(1);
        LevelInfo level = LevelManager.instance.curLevel;
        Assert.Equal(1001, level.group);
        Assert.Equal(TrackType.Single, level.trackType);
        Assert.Equal(SceneType.Countryside, level.sceneType);
        Assert.Equal(SceneTime.Noon, level.sceneTime);
        Assert.Empty(UnityEngine.Player.exceptions);
    }

    [Fact]
    public void LockedModeWithoutGoldOffersAGoldPackAndAnUnpaidOneGrantsNothing()
    {
        UIController menu = Start(false);
        ShowSpecailLevelModel model = OpenSpecial(menu, 3000, 2000);
        // Only log lines written after this count are searched, so earlier entries can't satisfy
        // the assertion.
        int logged = LorroFenSdk.log.Count;
        // With 2000 gold the 5000 price can't be paid, so BuyCarNeedGoldWindowPanel opens. Its OK
        // button starts a purchase that is answered with a fail_ callback.
        Click("mainPanel/specailLevelPanel/twoWay");
        UICommonWnd wnd = GameHost.Window("BuyCarNeedGoldWindowPanel").GetComponent<UICommonWnd>();
        wnd.btnOk.onClick.Invoke();
        GameHost.Run(0.5f);
        Assert.Contains(LorroFenSdk.log.Skip(logged), l => l.StartsWith("answer PayCallBack(fail_"));
        // The failed payment leaves gold at 2000, mark 2 locked and lastSpecilLevel at 111.
        Assert.Equal(2000, PlayerData.instance.gold);
        Assert.False(PlayerData.instance.IsUnlockSpecilMark(2));
        Assert.Equal(111, PlayerData.instance.lastSpecilLevel);
        Assert.Empty(UnityEngine.Player.exceptions);
    }

    [Fact]
    public void BelowTheLevelAMotorKeyUnlocksElseTheKeyIsBought()
    {
        UIController menu = Start(false);
        // With zero experience and one motor key, time3 drops unlockMotorKey to 0 and gold from
        // 6000 to 0, and sets lastSpecilLevel to 113.
        ShowSpecailLevelModel model = OpenSpecial(menu, 0, 6000);
        PlayerData.instance.unlockMotorKey = 1;
        Click("mainPanel/specailLevelPanel/time3");
        Assert.Equal(0, PlayerData.instance.unlockMotorKey);
        Assert.Equal(0, PlayerData.instance.gold);
        Assert.Equal(113, PlayerData.instance.lastSpecilLevel);

        PlayerData.instance.gold = 5000;
        int logged = LorroFenSdk.log.Count;
        // With no key left and 5000 gold, time2 logs a "Pay 23 " purchase instead, and mark 12
        // stays locked.
        Click("mainPanel/specailLevelPanel/time2");
        Assert.Contains(LorroFenSdk.log.Skip(logged), l => l.StartsWith("Pay 23 "));
        Assert.False(PlayerData.instance.IsUnlockSpecilMark(12));
        Assert.Empty(UnityEngine.Player.exceptions);
    }

    [Fact]
    public void HardLevelOffersATestDriveThatLoadsItWithTheTrialBike()
    {
        UIController menu = Start(false);
        PlayerData.instance.UnlockLevel(21);
        OpenMode("career");
        // One Frame after pressing node 21 is enough for TryCarWindowPanel to exist. The press
        // also sets diffcult and shows the test-drive part of the window.
        Node(menu.mainPanel, 21).GetComponent<LevelNode>().Btn.onClick.Invoke();
        UnityEngine.Player.Frame();
        UILevelDifficlty offer = GameHost.Window("TryCarWindowPanel").GetComponent<UILevelDifficlty>();
        Assert.True(PlayerData.instance.diffcult);
        Assert.Equal("飞驰", offer.CarName.text);
        Assert.True(offer.Testdrive.activeSelf);

        int logged = LorroFenSdk.log.Count;
        // BtnTry logs HideNative and marks bike 5 as the car in trial use. After one second
        // GetTestDriveTime reads 2 and group 21 is loaded.
        GameHost.Click("UIRoot/TryCarWindowPanel/BtnTry");
        GameHost.Run(1);
        Assert.Contains("HideNative", LorroFenSdk.log.Skip(logged));
        Assert.True(GaragePanel.IsTryUseCar);
        Assert.Equal(5, GaragePanel.TryUseCarId);
        Assert.Equal(2, GameDataManager.GetTestDriveTime());
        Assert.Equal(21, LevelManager.instance.curLevel.group);
        Assert.Empty(UnityEngine.Player.exceptions);
    }

    [Fact]
    public void CoolingBikeShowsItsCountdownAndNoDrivesLeftRefusesTheTrial()
    {
        UIController menu = Start(false);
        PlayerData.instance.UnlockLevel(21);
        // The label shows 00:20:00, that is 1200 seconds, with 600 seconds elapsed, so the
        // cooldown this implies is 1800 seconds. Accepting 00:19:59 as well tolerates one second
        // passing. While cooling, the countdown shows and BtnTry is not interactable.
        PlayerPrefs.SetInt(PlayerData.Feichi_Interval_Time, UILevelDifficlty.GetTimeNowTimeStamp() - 600);
        OpenMode("career");
        Node(menu.mainPanel, 21).GetComponent<LevelNode>().Btn.onClick.Invoke();
        UnityEngine.Player.Frame();
        UILevelDifficlty offer = GameHost.Window("TryCarWindowPanel").GetComponent<UILevelDifficlty>();
        Assert.Contains(offer.IscanTry.text, new[] { "00:20:00", "00:19:59" });
        Assert.True(offer.Countdown.activeSelf);
        Assert.False(offer.BtnTry.interactable);

        // Deleting the key ends the cooldown. After three CutTestDriveTime calls, BtnTry logs no
        // ShowVideo, starts no trial and leaves the window open.
        PlayerPrefs.DeleteKey(PlayerData.Feichi_Interval_Time);
        GameDataManager.CutTestDriveTime();
        GameDataManager.CutTestDriveTime();
        GameDataManager.CutTestDriveTime();
        int logged = LorroFenSdk.log.Count;
        GameHost.Click("UIRoot/TryCarWindowPanel/BtnTry");
        GameHost.Run(1);
        Assert.DoesNotContain(LorroFenSdk.log.Skip(logged), l => l.StartsWith("ShowVideo"));
        Assert.False(GaragePanel.IsTryUseCar);
        Assert.NotNull(GameHost.Window("TryCarWindowPanel"));

        // btnGarage closes the offer and moves the menu to Garage.
        GameHost.Click("UIRoot/TryCarWindowPanel/btnGarage");
        Assert.Null(GameHost.Window("TryCarWindowPanel"));
        Assert.Equal(UIControlState.Garage, UIController.controlState);
        Assert.Empty(UnityEngine.Player.exceptions);
    }
}
