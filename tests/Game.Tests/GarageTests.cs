/*
 * Drives the garage screen end to end on a freshly booted game. Each UI test sets gold and
 * experience on PlayerData.instance before the first frame, taps past touch-to-start, presses Play
 * and then acts on the bike, glove, buy and upgrade buttons, checking gold, ownership and what the
 * panel shows. A purchase the player cannot afford opens a gold-pack window, and
 * LorroFenSdk.payResult decides whether its payment answer grants anything. Persistence is shown
 * by reloading PlayerPrefs and PlayerData, or by GameHost.Restart, which keeps saved prefs but
 * puts statics back. The last two tests call the vehicle, glove, settlement and holiday managers
 * directly.
 */
using UnityEngine;
using Xunit;

/// <summary>
/// The "game" collection turns off parallel runs. Each boot rewrites process-wide static fields and
/// PlayerPrefs, so two tests running together would overwrite each other's state.
/// </summary>
[Collection("game")]
public class GarageTests
{
    /// <summary>Boots a player past the tutorial and opens the garage with Play, as the menu does.</summary>
    static GaragePanel OpenGarage(int gold, int exp)
    {
        GameHost.Boot();
        // These values are set after Boot has cleared PlayerPrefs and before any frame runs. The
        // garage therefore opens with exactly this gold and experience.
        PlayerData.instance.newBie = false;
        PlayerData.instance.gold = gold;
        PlayerData.instance.playerExp = exp;
        GameHost.Run(0.5f);
        // The tap clears touch-to-start so that the main menu's Play button can be found by the
        // Click that follows.
        GameHost.Tap(100, 100);
        GameHost.Click("UIRoot/MainMenu/btnPlay");
        GameHost.Run(0.5f);
        // Checks the controller state before returning the panel singleton, so a failed navigation
        // fails here instead of as a null in the test.
        Assert.Equal(UIControlState.Garage, UIController.controlState);
        return GaragePanel.instance;
    }

    [Fact]
    public void GarageListsTheBikesAndPressingOneSelectsAndPreviewsIt()
    {
        GaragePanel garage = OpenGarage(50000, 1000);
        GarageNode[] nodes = garage.GetComponentsInChildren<GarageNode>();
        // One node per bike id from 1 to 11. nodes[i] is bike id i + 1, which the name check of
        // nodes[10] against vehicle 11 relies on.
        Assert.Equal(11, nodes.Length);
        Assert.Equal(VehicleManager.instance.GetVehicleInfo(11).name, nodes[10].txtBikeName.text);
        Assert.True(nodes[0].imgSelect.gameObject.activeSelf);
        Assert.False(nodes[0].imgGloveLock.gameObject.activeSelf);
        Assert.True(nodes[1].imgGloveLock.gameObject.activeSelf);
        // Red dot: not owned, affordable, level reached (player level 2), never on bike 3 or 10.
        bool[] dots = new bool[11];
        for (int i = 0; i < 11; i++)
        {
            dots[i] = nodes[i].redDot.activeSelf;
        }
        // Only indices 1 and 3, that is bikes 2 and 4, carry a dot. Bike 1 is already in use, and
        // bike 3 is excluded by rule.
        Assert.Equal(new[] { false, true, false, true, false, false, false, false, false, false, false }, dots);

        // Selecting bike 4 sets _curId to 4 but leaves the bike in use at 1. Play is disabled
        // because bike 4 is not owned.
        nodes[3].Btn.onClick.Invoke();
        GameHost.Run(0.1f);
        Assert.Equal(4, garage._curId);
        Assert.True(nodes[3].imgSelect.gameObject.activeSelf);
        Assert.False(nodes[0].imgSelect.gameObject.activeSelf);
        Assert.False(garage.btnPlay.interactable);
        Assert.Equal(1, PlayerData.instance.curUseVehicle);
        // A single child under the preview parent shows that the old preview is replaced, not
        // stacked. Bike 4's model is named motor7_preview, so model names do not follow bike ids.
        Transform preview = GameObject.FindGameObjectWithTag("PreviewParent").transform;
        Assert.Equal(1, preview.childCount);
        Assert.StartsWith("motor7_preview", preview.GetChild(0).name);

        // There is no Run between the press and the checks, so selection and preview update within
        // the click itself.
        nodes[0].Btn.onClick.Invoke();
        Assert.True(garage.btnPlay.interactable);
        Assert.StartsWith("motor10_preview", preview.GetChild(0).name);
        // Every test ends by requiring that no exception was raised by game code during the frames
        // it ran.
        Assert.Empty(UnityEngine.Player.exceptions);
    }

    [Fact]
    public void AnAffordableGloveIsBoughtAndKeptAndAnOwnedOneIsEquippedFree()
    {
        GaragePanel garage = OpenGarage(8000, 0);
        GloveNode[] gloves = garage.GetComponentsInChildren<GloveNode>();
        Assert.Equal("6000", gloves[1].txtGlovePrice.text);
        // Worked: glove 1 costs 2000 and glove 2 costs 6000, so 8000 − 2000 − 6000 leaves 0. The
        // last glove bought becomes the one in use.
        gloves[0].Btn.onClick.Invoke();
        gloves[1].Btn.onClick.Invoke();
        Assert.Equal(0, PlayerData.instance.gold);
        Assert.Equal(2, PlayerData.instance.curUseGlove);
        Assert.False(gloves[1].imgGloveLock.gameObject.activeSelf);
        Assert.False(gloves[1].txtGlovePrice.gameObject.activeSelf);
        Assert.False(gloves[1].redDot.activeSelf);

        // Rebuilding PlayerData from reloaded prefs proves that both gloves and the zero balance
        // were saved, not just held in memory.
        PlayerPrefs.Reload();
        PlayerData.Reload();
        Assert.NotNull(PlayerData.instance.GetBoughtGlove(1));
        Assert.NotNull(PlayerData.instance.GetBoughtGlove(2));
        Assert.Equal(0, PlayerData.instance.gold);

        // An owned glove is equipped again at no cost, and the selection mark moves with it.
        gloves[0].Btn.onClick.Invoke();
        Assert.Equal(1, PlayerData.instance.curUseGlove);
        Assert.Equal(0, PlayerData.instance.gold);
        Assert.True(gloves[0].imgSelect.gameObject.activeSelf);
        Assert.False(gloves[1].imgSelect.gameObject.activeSelf);
        Assert.Empty(UnityEngine.Player.exceptions);
    }

    [Fact]
    public void ATooDearGloveOffersTheGoldPackForTheShortfallAndOnlyAPaidPackBuysIt()
    {
        GaragePanel garage = OpenGarage(2000, 0);
        GloveNode glove = garage.GetComponentsInChildren<GloveNode>()[1];
        glove.Btn.onClick.Invoke();
        UICommonWnd wnd = GameHost.Window("BuyCarNeedGoldWindowPanel").GetComponent<UICommonWnd>();
        // 4000 short: the cheapest gold pack covering it (30000 gold for 6).
        Assert.Equal("￥ 6", wnd.lblPrice.text);
        Assert.Equal("购买  30000", wnd.lblMessage.text);
        // payResult still holds its value from the static snapshot, so the answer is unpaid. The
        // window closes, but no gold, glove or garageBuyGloveKey is granted.
        wnd.btnOk.onClick.Invoke();
        GameHost.Run(0.2f);
        Assert.Null(GameHost.Window("BuyCarNeedGoldWindowPanel"));
        Assert.Equal(2000, PlayerData.instance.gold);
        Assert.Null(PlayerData.instance.GetBoughtGlove(2));
        Assert.False(PlayerData.instance.garageBuyGloveKey);

        // The next boot's static reset puts payResult back, so this setting does not carry into
        // other tests.
        LorroFenSdk.payResult = true;
        glove.Btn.onClick.Invoke();
        GameHost.Window("BuyCarNeedGoldWindowPanel").GetComponent<UICommonWnd>().btnOk.onClick.Invoke();
        GameHost.Run(0.2f);
        Assert.NotNull(PlayerData.instance.GetBoughtGlove(2));
        Assert.Equal(2, PlayerData.instance.curUseGlove);
        // The pack's gold arrives before the glove is paid for out of it: 2000 + 30000 − 6000 =
        // 26000.
        Assert.Equal(2000 + 30000 - 6000, PlayerData.instance.gold);
        Assert.False(glove.imgGloveLock.gameObject.activeSelf);
        Assert.Empty(UnityEngine.Player.exceptions);
    }

    /// <summary>
    /// Hierarchy path prefix of the garage panel, used by Click and TextOf.
    /// </summary>
    const string G = "UIRoot/MainMenu/garagePanel/";

    static string TextOf(string name)
    {
        return GameObject.Find(G + name).GetComponent<UnityEngine.UI.Text>().text;
    }

    [Fact]
    public void BuyingABikeNeedsItsLevelAndGoldAndMakesItTheBikeInUse()
    {
        GaragePanel garage = OpenGarage(7000, 0);
        // Bike 3 needs player level 2: refused.
        GameHost.Click(G + "bike3/Btn");
        Assert.Equal("Lv.2", TextOf("txtNeedLevel"));
        // A bike whose level is not reached is refused outright, and no gold window opens.
        GameHost.Click(G + "btnBuy");
        Assert.Null(PlayerData.instance.GetBoughtVehicle(3));
        Assert.Null(GameHost.Window("BuyCarNeedGoldWindowPanel"));

        // Bike 2 costs 8000: 1000 short, the 30000 pack is offered; the SDK's unpaid answer grants nothing.
        GameHost.Click(G + "bike2/Btn");
        // The buy button's label carries the selected bike's price.
        Assert.Equal("8000", TextOf("btnBuy"));
        GameHost.Click(G + "btnBuy");
        Assert.Equal("购买  30000", GameHost.Window("BuyCarNeedGoldWindowPanel").GetComponent<UICommonWnd>().lblMessage.text);
        GameHost.Click("UIRoot/BuyCarNeedGoldWindowPanel/btnOk");
        GameHost.Run(0.2f);
        Assert.Equal(7000, PlayerData.instance.gold);
        Assert.Null(PlayerData.instance.GetBoughtVehicle(2));

        // Worked: 9000 − 8000 leaves 1000. The bought bike becomes the one in use, Buy hides, Play
        // enables, and the speed upgrade shows level 0 of 5 at 800.
        PlayerData.instance.gold = 9000;
        GameHost.Click(G + "btnBuy");
        Assert.Equal("1000", TextOf("txtGold"));
        Assert.Equal(2, PlayerData.instance.curUseVehicle);
        Assert.True(garage.btnPlay.interactable);
        Assert.False(garage.btnBuy.gameObject.activeSelf);
        Assert.Equal("0/5  800", TextOf("btnUpSpeed"));

        // Restart keeps PlayerPrefs but resets statics and rebuilds the game. Gold, bike in use
        // and ownership all surviving shows each one was saved.
        GameHost.Restart();
        Assert.Equal(1000, PlayerData.instance.gold);
        Assert.Equal(2, PlayerData.instance.curUseVehicle);
        Assert.NotNull(PlayerData.instance.GetBoughtVehicle(2));
        Assert.Empty(UnityEngine.Player.exceptions);
    }

    [Fact]
    public void AnUpgradeRaisesTheNextRacesTopSpeedAndAWinThenShowsThePrizeWheel()
    {
        OpenGarage(20000, 0);
        // The first speed level of bike 1 costs 500 (20000 → 19500), and the button then shows the
        // next price, 1000.
        GameHost.Click(G + "btnUpSpeed");
        Assert.Equal(19500, PlayerData.instance.gold);
        Assert.Equal(1, PlayerData.instance.curVehicle.attrLevel[0]);
        Assert.True(PlayerData.instance.haveUpBikeAttribute);
        Assert.Equal("1/5  1000", TextOf("btnUpSpeed"));

        // Handling to its top level (300 + 600 + 900 + 1200 + 1500); then no upgrade is offered.
        for (int i = 0; i < 6; i++)
        {
            GameHost.Click(G + "btnUpHandling");
        }
        // The sixth click finds no level left and charges nothing: 19500 − 4500 = 15000.
        Assert.Equal(15000, PlayerData.instance.gold);
        Assert.Equal(5, PlayerData.instance.curVehicle.attrLevel[2]);
        Assert.Equal("5/5", TextOf("btnUpHandling"));

        // Speed 90 + 1 x (110 - 90) / 5 km/h, handling at its max of 20.
        PlayerData.instance.guideOverTake = true;
        LevelManager.instance.LoadLevel(LevelManager.instance.GetLevelFromGroup(1));
        GameHost.Run(0.1f);
        // With lane changes off, traffic keeps to its lanes for the rest of the run.
        TrafficManager.Instance.laneChangeChance = 0;
        Assert.Equal(20f, BikeControlEx.instance.tiltSpeed);
        GameHost.Run(20);
        // Worked: 90 + 1 × 20 / 5 = 94 km/h, reached within 20 seconds and checked to two
        // decimals.
        Assert.Equal(94f, BikeControlEx.instance.speedKmh, 2);
        // Waits up to 60 more seconds, one at a time, stopping as soon as the settlement panel is
        // shown.
        for (int t = 0; t < 60 && !UIManager.instance.hud.settlement.gameObject.activeSelf; t++)
        {
            GameHost.Run(1);
        }
        Assert.True(UIManager.instance.hud.settlement.winGO.activeSelf);
        GameHost.Run(1.5f);
        // 1.5 seconds after the win screen, the prize-wheel panel is active.
        Assert.True(HUD.instance.DrawPanel.activeSelf);
        Assert.Empty(UnityEngine.Player.exceptions);
    }

    [Fact]
    public void CatalogueChecksFollowTheirRules()
    {
        GameHost.Boot();
        VehicleManager vm = VehicleManager.instance;
        PlayerData p = PlayerData.instance;
        // On a fresh boot newBie is still true and experience is 0. The newbie bike is 8, and the
        // bike for the current experience is 1.
        Assert.Equal(8, vm.GetNewBieVehicleInfo().id);
        Assert.Equal(1, vm.GetVehicleInfoWithPlayerExp().id);
        // Attribute 0 is speed, whose highest value over all bikes is 170. Attribute 3 is 0 for
        // every bike.
        Assert.Equal(170f, vm.GetMaxAttributeFromALL(0));
        Assert.Equal(0f, vm.GetMaxAttributeFromALL(3));
        Assert.Equal(840, vm.GetLevelUpInfo(4, 1).consumeGold[2]);
        // Upgrade levels end at 5, so level 6 has no entry.
        Assert.Null(vm.GetLevelUpInfo(4, 6));
        p.gold = 100000;
        // Even with 100000 gold no upgrade is offered here. Later, with newBie cleared and bike 4
        // in use, the price decides.
        Assert.False(vm.CanUpGrade());

        p.newBie = false;
        p.curUseVehicle = 4;
        p.Buy(vm.GetVehicleInfo(4));
        p.Buy(vm.GetVehicleInfo(6));
        // Free bike: the first after the one in use that is not owned, never id 5.
        Assert.Equal(7, vm.GetFreeVehicleInfo().id);
        Assert.Equal(6, vm.GetBestBikeOfBoughtID());

        // Upgrades of bike 4 to level 1 cost 1400, 1120 and 840.
        p.gold = 839;
        // 839 fails and 840 passes, so the cheapest of the three upgrade costs is what counts.
        Assert.False(vm.CanUpGrade());
        p.gold = 840;
        Assert.True(vm.CanUpGrade());

        // Bikes: never 1, 3 or 10; the price and the player level must both be reached.
        p.Buy(vm.GetVehicleInfo(2));
        p.playerExp = 1000;
        p.gold = 35000;
        // Gold alone is not enough: 1000 experience falls short of some unowned bike's level, and
        // 3000 reaches it.
        Assert.False(vm.CanBuyCar());
        p.playerExp = 3000;
        Assert.True(vm.CanBuyCar());

        p.gold = 1999;
        // Glove 1 costs 2000. Once it is bought, 2000 gold no longer offers a glove.
        Assert.False(vm.CanBuyGlove());
        p.gold = 2000;
        Assert.True(vm.CanBuyGlove());
        p.BuyGlove(GloveManager.instance.GetGloveInfo(1));
        Assert.False(vm.CanBuyGlove());

        // Gold pack offer: best bike (6, 115 km/h) slower than the level's minimum and the next bike too dear.
        p.curLevel = 33;
        Assert.True(vm.IsShowGlodPackage());
        p.gold = 70000;
        // 70000 gold makes the next bike affordable, and at level 30 bike 6 meets the minimum, so
        // in both cases no pack is offered.
        Assert.False(vm.IsShowGlodPackage());
        p.gold = 2000;
        p.curLevel = 30;
        Assert.False(vm.IsShowGlodPackage());
    }

    [Fact]
    public void ConfigTablesLoadAndATakenHolidayIsKeptForItsYear()
    {
        GameHost.Boot();
        var settlement = GoldSettlementManager.instance._goldSettlementInfoList;
        // The settlement table has 11 rows, and row id 11 carries a 1.5 coefficient.
        Assert.Equal(11, settlement.Count);
        Assert.Equal(1.5f, settlement.Find(i => i.id == 11).coefficient);
        HolidayItem liuyi = HolidayGiftManager.instance.holidayList[0];
        Assert.Equal((int)HolidayType.LiuyiYear, liuyi.id);
        Assert.Equal(29, liuyi.iapID);

        int told = 0;
        // The callback counts how many times taking a holiday notifies listeners. Exactly one call
        // is expected.
        HolidayGiftManager.instance.onTakeHoliday = () => told++;
        HolidayGiftManager.instance.TakeHoliDay(HolidayType.LiuyiYear, 2024);
        // The prefs key is the holiday type's name followed by the year, set to 1. Any other
        // year's key stays unset and reads 0.
        Assert.Equal(1, PlayerPrefs.GetInt("LiuyiYear2024"));
        Assert.Equal(0, PlayerPrefs.GetInt("LiuyiYear2025"));
        Assert.Equal(1, told);
    }
}
