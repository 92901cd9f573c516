/*
 * Runs whole races through LevelManager with a seeded Random, a chosen bike, no tutorial and no
 * overtake guide. It checks loading, countdown, speed, traffic, steering, crashes, level rules,
 * payouts, the Gold race's banknotes, Next after a win, the special runs and the newbie tutorial.
 * Load boots, buys and selects the bike and loads the group's level, then a tenth of a second in
 * sets laneChangeChance to 0. Most tests then run about 5.2 seconds through the countdown.
 * RunToResults steps half a second at a time until the settlement shows or its limit passes.
 * Results are checked both in memory and after reloading PlayerPrefs and PlayerData.
 */
using System.Linq;
using ClientCore;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[Collection("game")]
public class RaceTests
{
    /// <summary>
    /// Boots a player past the tutorial riding that bike, starts the menu and loads the group's first
    /// section as the menus do. Cars keep their lanes, so the centre line the bike rides stays clear.
    /// </summary>
    static LevelInfo Load(int group, int bike)
    {
        GameHost.Boot();
        GameHost.Tap(100, 100);
        // Seeding with the group number makes UnityEngine.Random draws repeat for each group.
        Random.InitState(group);
        PlayerData.instance.newBie = false;
        // Setting guideOverTake keeps the overtake guide, which freezes time on group 4 in
        // RaceActionTests, out of these runs.
        PlayerData.instance.guideOverTake = true;
        // The bike is bought before it becomes curUseVehicle, so the current vehicle is always one
        // the player owns.
        PlayerData.instance.Buy(VehicleManager.instance.GetVehicleInfo(bike));
        PlayerData.instance.curUseVehicle = bike;
        LevelInfo level = LevelManager.instance.GetLevelFromGroup(group);
        LevelManager.instance.LoadLevel(level);
        GameHost.Run(0.1f);
        TrafficManager.Instance.laneChangeChance = 0;
        return level;
    }

    static HUD Hud => UIManager.instance.hud;

    /// <summary>Steps time until the results show (at most the given seconds).</summary>
    static void RunToResults(float seconds)
    {
        // For example, a limit of 200 allows up to 400 half-second steps. The loop stops as soon
        // as the settlement is active, so a short race doesn't run far past its results.
        for (float t = 0; t < seconds && !Hud.settlement.gameObject.activeSelf; t += 0.5f)
        {
            GameHost.Run(0.5f);
        }
    }

    static void PlaceCarAhead(float metres)
    {
        // Spawns Car01 at the bike's x and the given metres further along z, directly in its path.
        VehicleObject car = Object.Instantiate(Resources.Load<GameObject>("Model/Vehicle/Car01")).GetComponent<VehicleObject>();
        car.SetPosition(new Vector3(BikeControlEx.instance.posX, 0, BikeControlEx.instance.posZ + metres));
    }

    [Fact]
    public void CareerLevelLoadsCountsDownAndRidesThroughTraffic()
    {
        LevelInfo level = Load(1, 11);
        // Group 1 loads Countryside_Noon with a non-empty loading tip. Bike 11's maxSpeed is 140
        // times 0.4, which is 56, checked to 3 digits.
        Assert.Equal("Countryside_Noon", SceneManager.GetActiveScene().name);
        Assert.NotEmpty(GameHost.Window("LoadingPanel").GetComponent<LevelLoding>().txtTip.text);
        Assert.Equal(140 * 0.4f, BikeControlEx.instance.maxSpeed, 3);
        Assert.NotNull(GameObject.FindWithTag("MainCamera"));

        // By 2.1 seconds the loading panel is gone and the countdown holds speed at 0. By 5.2
        // seconds the run is Running.
        GameHost.Run(2.1f);
        Assert.Null(GameHost.Window("LoadingPanel"));
        Assert.True(LevelManager.instance.isOnCountDown);
        Assert.Equal(0, BikeControlEx.instance.speedKmh);

        GameHost.Run(3.1f);
        Assert.False(LevelManager.instance.isOnCountDown);
        Assert.Equal(GameState.Running, GameStateManager.state);
        Assert.Equal("1", Hud.txtLevelInfo.text);
        // After 3 seconds of riding, speed is 60 to 80 km/h, and 4 seconds later the HUD reads
        // 140. Traffic stays within the level's minVehicles and maxVehicles, and the HUD's
        // overtake count equals PlayerData.totalOvertake.
        GameHost.Run(3);
        Assert.InRange(BikeControlEx.instance.speedKmh, 60, 80);
        GameHost.Run(4);
        Assert.Equal("140", Hud.txtSpeed.text);
        Assert.InRange(TrafficManager.Instance.activeTrafficVehicleCount, level.minVehicles, level.maxVehicles);
        GameHost.Run(8);
        Assert.InRange(TrafficManager.Instance.activeTrafficVehicleCount, level.minVehicles, level.maxVehicles);
        Assert.True(Hud._totalOverTakeNum > 0);
        Assert.Equal(Hud._totalOverTakeNum, PlayerData.instance.totalOvertake);

        // A drag to the right steers right, and no further than the road's border.
        float x = 0;
        GameHost.Touch(x, 300, TouchPhase.Began);
        // The drag moves in 80-pixel steps from 0 to 1280, which is 16 moves. That pushes the bike
        // to RIGHT_BORDER_TERRAIN minus halfWidth.
        while (x < 1280)
        {
            GameHost.Touch(x += 80, 300, TouchPhase.Moved);
        }
        GameHost.Touch(x, 300, TouchPhase.Ended);
        Assert.Equal(GlobalConfig.RIGHT_BORDER_TERRAIN - BikeControlEx.instance.halfWidth, BikeControlEx.instance.posX, 3);

        // With tilt chosen, the phone's tilt steers and drags don't.
        GameStateManager.controllerType = ControllerType.GSensor;
        x = BikeControlEx.instance.posX;
        // Acceleration x of -1 for 0.2 seconds lowers posX by 0.2 times tiltSpeed, checked to 1
        // digit. The same kind of drag afterwards leaves posX unchanged.
        Input.simAcceleration = new Vector3(-1, 0, 0);
        GameHost.Run(0.2f);
        Input.simAcceleration = Vector3.zero;
        Assert.Equal(x - 0.2f * BikeControlEx.instance.tiltSpeed, BikeControlEx.instance.posX, 1);
        x = BikeControlEx.instance.posX;
        GameHost.Touch(0, 300, TouchPhase.Began);
        GameHost.Touch(640, 300, TouchPhase.Moved);
        GameHost.Touch(640, 300, TouchPhase.Ended);
        Assert.Equal(x, BikeControlEx.instance.posX);
        Assert.Empty(UnityEngine.Player.exceptions);
    }

    [Fact]
    public void CrashIntoACarEndsInGameOverThenALoss()
    {
        Load(1, 1);
        GameHost.Run(8);
        int gold = PlayerData.instance.gold;
        // After 8 seconds on bike 1, a car 3 m ahead crashes it within 0.1 seconds. crash is set,
        // the state is Finished and the effect shows, and 1.5 seconds later the game-over panel is
        // titled with text 50.
        PlaceCarAhead(3);
        GameHost.Run(0.1f);

        Assert.True(BikeControlEx.instance.crash);
        Assert.Equal(GameState.Finished, GameStateManager.state);
        Assert.True(Hud.effect.gameObject.activeSelf);
        GameHost.Run(1.5f);
        Assert.True(Hud.gameOverPanel.gameObject.activeSelf);
        Assert.Equal(Language.instance.GetText(50), Hud.txtGameOverTitle.text);

        // Left alone, the run ends in a loss paying "0", with gold unchanged, FailedCount at 1 and
        // only level 1 unlocked.
        RunToResults(12);
        Assert.True(Hud.settlement.loseGO.activeSelf);
        Assert.Equal("0", Hud.settlement.txtPrize.text);
        Assert.Equal(gold, PlayerData.instance.gold);
        Assert.Equal(1, PlayerPrefs.GetInt("FailedCount", 0));
        Assert.Equal(1, PlayerData.instance.GetLastUnlockLevel());
        Assert.Empty(UnityEngine.Player.exceptions);
    }

    /// <summary>
    /// Each rule once passed and once failed: a shorter time limit (passTime) or a speed goal
    /// (param1) the bike can't hold, or a bike too slow to count overtakes (100 km/h and more).
    /// </summary>
    [Theory]
    [InlineData(1, 1, 0, 0, true)]      // LimitTime: 1000 m in 60 s
    [InlineData(1, 1, 10, 0, false)]    // LimitTime: time runs out
    [InlineData(3, 1, 0, 0, true)]      // LimitSpeed: 63 km/h held 5 s before 2120 m
    [InlineData(3, 1, 0, 100, false)]   // LimitSpeed: distance reached, speed never held
    [InlineData(5, 11, 0, 0, true)]     // Sub: three sections, time added at each
    [InlineData(5, 11, 10, 0, false)]
    [InlineData(8, 11, 0, 0, true)]     // Gold: as Sub, but pays the banknotes collected (none on the centre line)
    [InlineData(4, 11, 0, 0, true)]     // Overtake: 6 cars in 64 s
    [InlineData(4, 1, 0, 0, false)]
    [InlineData(7, 11, 0, 0, true)]     // ComboOvertake: 3 in a row
    [InlineData(7, 1, 0, 0, false)]
    public void LevelRuleDecidesTheRun(int group, int bike, int passTime, int param1, bool win)
    {
        LevelInfo level = Load(group, bike);
        // Zero keeps the level's own value, so only non-zero data overrides it. For example,
        // passTime 10 on group 1 leaves 10 seconds for the 1000 m, which the data expects to lose.
        level.passTime = passTime > 0 ? passTime : level.passTime;
        level.param1 = param1 > 0 ? param1 : level.param1;
        int gold = PlayerData.instance.gold;
        GameHost.Run(5.2f);
        RunToResults(200);

        UISettlement s = Hud.settlement;
        Assert.Equal(win, s.winGO.activeSelf);
        Assert.NotEqual(win, s.loseGO.activeSelf);
        float coefficient = GoldSettlementManager.instance._goldSettlementInfoList.Find(i => i.id == bike).coefficient;
        // A win pays prize times the bike's coefficient, truncated by the int cast, except on Gold
        // levels, where the results pay what was collected. A loss pays 0.
        int paid = win && level.levelType != LevelType.Gold ? (int)(level.prize * coefficient) : 0;
        Assert.Equal(paid.ToString(), s.txtPrize.text);
        Assert.Equal(gold + paid, PlayerData.instance.gold);
        // playerExp is expected to equal the payout exactly.
        Assert.Equal(paid, PlayerData.instance.playerExp);
        // A win unlocks group + 1 and sets GetPiggyCount to 1. A loss leaves the last unlocked
        // level at 1 and the count at 0.
        Assert.Equal(win ? group + 1 : 1, PlayerData.instance.GetLastUnlockLevel());
        Assert.Equal(win ? 1 : 0, GameDataManager.GetPiggyCount);
        Assert.Equal(Hud._totalOverTakeNum.ToString(), s.txtOverTake.text);
        // Reloading PlayerPrefs and PlayerData shows the new gold was saved, not just held in
        // memory.
        PlayerPrefs.Reload();
        PlayerData.Reload();
        Assert.Equal(gold + paid, PlayerData.instance.gold);
        Assert.Empty(UnityEngine.Player.exceptions);
    }

    /// <summary>
    /// The Gold race lays each section's param1 banknotes in its lanes; riding the centre line
    /// passes them by, riding through three collects them, and the results pay what was collected.
    /// </summary>
    [Fact]
    public void GoldRaceBanknotesAreCollectedInTheirLaneAndPaid()
    {
        LevelInfo level = Load(1021, 1);
        // Group 1021 lays as many Banknote objects as the param1 values of all its sections add up
        // to. Sorting by z puts them in the order the bike reaches them.
        Transform[] notes = TrafficManager.Instance.GetComponentsInChildren<Transform>().Where(t => t.name == "Banknote").OrderBy(t => t.position.z).ToArray();
        Assert.Equal(LevelManager.instance.GetLevelsFromGroup(1021).Sum(l => l.param1), notes.Length);
        int gold = PlayerData.instance.gold;
        GameHost.Run(5.2f);
        // For each of the first four notes, the loop waits frame by frame until the bike is 3 m
        // short, then holds it sideways for 0.2 seconds and returns it to x 0. Note 0 is met at x
        // 0 and survives. Notes 1 to 3 are met in their own lane and destroyed, so the count is 3.
        for (int i = 0; i < 4; i++)
        {
            Vector3 note = notes[i].position;
            while (BikeControlEx.instance.posZ < note.z - 3)
            {
                UnityEngine.Player.Frame();
            }
            Transform bike = BikeControlEx.instance.transform;
            bike.position = new Vector3(i == 0 ? 0 : note.x, 0, bike.position.z);
            GameHost.Run(0.2f);
            bike.position = new Vector3(0, 0, bike.position.z);
            Assert.Equal(i == 0, notes[i] != null);
        }
        Assert.Equal("3", Hud.txtGold.text);
        Assert.Equal(3, LevelManager.instance.goldCollection);

        // Zeroing the time ends the race, and the results pay the 3 collected, adding 3 to gold.
        LevelManager.instance.time = 0;
        RunToResults(15);
        Assert.Equal("3", Hud.settlement.txtPrize.text);
        Assert.Equal(gold + 3, PlayerData.instance.gold);
        Assert.Empty(UnityEngine.Player.exceptions);
    }

    [Fact]
    public void NextAfterAWinRunsTheNextGroupOnAFreshHud()
    {
        Load(2, 11);
        GameHost.Run(5.2f);
        RunToResults(200);
        Assert.True(Hud.settlement.winGO.activeSelf);
        // The first win asks for a rating; rating pays 500 once.
        GameHost.Run(0.2f);
        Assert.True(Hud.rateGO.gameObject.activeSelf);
        int gold = PlayerData.instance.gold;
        // btnRate adds 500 gold and shows rateSuccObj, which its close button hides again.
        GameHost.Click("UIRoot/LevelCanvas/rateGO/btnRate");
        Assert.Equal(gold + 500, PlayerData.instance.gold);
        Assert.True(Hud.rateSuccObj.activeSelf);
        GameHost.Click("UIRoot/LevelCanvas/rateSuccObj/btnCloseRateSucc");
        Assert.False(Hud.rateSuccObj.activeSelf);

        // _btnNext loads group 3. Eight seconds later the settlement is hidden and the run is
        // Running. After this second win, rateGO stays hidden.
        GameHost.Click("UIRoot/LevelCanvas/settlement/winGO/_btnNext");
        GameHost.Run(8);
        Assert.Equal(3, LevelManager.instance.curLevel.group);
        Assert.False(Hud.settlement.gameObject.activeSelf);
        Assert.Equal(GameState.Running, GameStateManager.state);
        RunToResults(200);
        Assert.True(Hud.settlement.winGO.activeSelf);
        GameHost.Run(0.2f);
        Assert.False(Hud.rateGO.gameObject.activeSelf);
        Assert.Empty(UnityEngine.Player.exceptions);
    }

    /// <summary>
    /// TimeTrial ends when its time runs out and Endless at a crash: both pay 100 gold a km and keep
    /// the best distance.
    /// </summary>
    [Theory]
    [InlineData(1011)]
    [InlineData(1001)]
    public void SpecialRunPaysByDistanceAndKeepsTheBest(int group)
    {
        LevelInfo level = Load(group, 1);
        // Group 1011 gets a 20-second limit. Group 1001 gets 0 and is asserted to be Endless,
        // where a car 3 m ahead ends the run after 25 seconds.
        level.passTime = group == 1011 ? 20 : 0;
        int gold = PlayerData.instance.gold;
        GameHost.Run(25);
        if (level.levelType == LevelType.Endless)
        {
            PlaceCarAhead(3);
        }
        RunToResults(15);

        Assert.True(Hud.settlement.loseGO.activeSelf);
        // Distance in km is posZ / 1000. For example, 750 m gives 0.75 km and (int)(0.75 * 100) =
        // 75 gold, and 0.75 must also be the stored best for that mode.
        float km = BikeControlEx.instance.posZ / 1000f;
        Assert.InRange(km, 0.5f, 1f);
        Assert.Equal(gold + (int)(km * 100), PlayerData.instance.gold);
        Assert.Equal(km, group == 1011 ? PlayerData.instance.timetrialBestDistance : PlayerData.instance.bestDistance);
        Assert.Equal(1, PlayerData.instance.GetLastUnlockLevel());
        Assert.Empty(UnityEngine.Player.exceptions);
    }

    [Fact]
    public void NewbieFirstLevelRunsTheTutorialThenTheRun()
    {
        // newBie is left as booted, so three btnPlay clicks lead into the first level with the
        // tutorial.
        GameHost.Boot();
        GameHost.Run(1);
        GameHost.Tap(100, 100);
        GameHost.Click("UIRoot/MainMenu/btnPlay");
        GameHost.Click("UIRoot/MainMenu/btnPlay");
        GameHost.Click("UIRoot/MainMenu/btnPlay");
        GameHost.Run(0.1f);
        TrafficManager.Instance.laneChangeChance = 0;
        // The bike is the newbie vehicle, not a chosen one.
        Assert.Equal(VehicleManager.instance.GetNewBieVehicleInfo().id, BikeControlEx.instance._curVehicleCfg.id);

        // At 5.6 seconds NewBie_UI shows, the state is NewBie and the bike stays still for a
        // second.
        GameHost.Run(5.5f);
        UINewBie tutorial = GameHost.Window("NewBie_UI").GetComponent<UINewBie>();
        Assert.True(tutorial.gameObject.activeSelf);
        Assert.Equal(GameState.NewBie, GameStateManager.state);
        float z = BikeControlEx.instance.posZ;
        GameHost.Run(1);
        Assert.Equal(z, BikeControlEx.instance.posZ);

        // The first Next leaves four enabled root-level vehicles. The second closes the tutorial,
        // clears newBie and sets Running, and the time then falls below 60.
        GameHost.Click("UIRoot/NewBie_UI/btnNext");
        Assert.Equal(4, Object.FindObjectsOfType<VehicleObject>().Count(v => v.enabled && v.transform.parent == null));
        GameHost.Click("UIRoot/NewBie_UI/btnNext");
        Assert.False(tutorial.gameObject.activeSelf);
        Assert.False(PlayerData.instance.newBie);
        Assert.Equal(GameState.Running, GameStateManager.state);
        GameHost.Run(2);
        Assert.True(BikeControlEx.instance.posZ > z);
        Assert.True(Hud.questTipGo.activeSelf);
        Assert.True(LevelManager.instance.time < 60);
        // For 600 frames, the manager's active count equals the number of active VehicleObjects
        // and never exceeds the level's maxVehicles.
        for (int i = 0; i < 600; i++)
        {
            UnityEngine.Player.Frame();
            int count = TrafficManager.Instance.activeTrafficVehicleCount;
            Assert.Equal(Object.FindObjectsOfType<VehicleObject>().Count(v => v.isActive), count);
            Assert.InRange(count, 0, LevelManager.instance.curLevel.maxVehicles);
        }
        Assert.Empty(UnityEngine.Player.exceptions);
    }
}
