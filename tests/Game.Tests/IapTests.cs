/*
 * Exercises in-app purchase flows from the main menu. Each test reaches the menu with
 * GameHost.BootToMain, opens pack windows through bottom-bar buttons or MainPanel.OpenWindow, and
 * presses their buy and close buttons. Effects are read from LorroFenSdk.log, which records pay
 * requests, events and payment answers, and from PlayerData, also after a reload from saved prefs.
 * LorroFenSdk.payResult chooses between unpaid and paid answers.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[Collection("game")]
public class IapTests
{
    /// <summary>Presses the main menu's button for that window.</summary>
    static GameObject Open(string button, string window)
    {
        GameHost.Click("UIRoot/MainMenu/mainPanel/bottomPanel/" + button);
        GameHost.Run(0.1f);
        // Returns null when the pressed button did not open a window of that name.
        return GameHost.Window(window);
    }

    static GameObject Go(GameObject window, string path)
    {
        // The path is searched below the window's own transform, so it is relative to the window,
        // not the scene root.
        return window.transform.Find(path).gameObject;
    }

    static string Text(GameObject window, string path)
    {
        return Go(window, path).GetComponent<Text>().text;
    }

    [Fact]
    public void ShortfallPicksTheCheapestPackThatCoversIt()
    {
        GameHost.BootToMain();
        // Worked: a 61 diamond shortfall picks pack 6. A 9999 shortfall still gets pack 10 rather
        // than nothing. A gold shortfall of 30001 picks pack 2.
        Assert.Equal(6, IapManager.instance.GetIapInfoWithNeedDiamond(61).id);
        Assert.Equal(10, IapManager.instance.GetIapInfoWithNeedDiamond(9999).id);
        Assert.Equal(2, IapManager.instance.GetIapInfoWithNeedGold(30001).id);
    }

    [Fact]
    public void UnpaidGrantsNothingPaidPackGrantsGoods()
    {
        GameHost.BootToMain();
        PlayerData data = PlayerData.instance;
        MainPanel.instance.OpenWindow("jinjielibao1");
        GameHost.Run(0.1f);
        GameHost.Click("UIRoot/jinjielibao1/btnBuy");
        // With an unpaid answer the gift is not granted, and gold stays at the starting 2000.
        Assert.Contains("answer PayCallBack(fail_42)", LorroFenSdk.log);
        Assert.Equal(2000, data.gold);
        Assert.False(GameDataManager.HaveBuyAdvacanceOneGift);

        LorroFenSdk.payResult = true;
        GameHost.Click("UIRoot/jinjielibao1/btnBuy");
        // One paid answer grants the gift's full contents: 80000 gold, 50 diamonds on the starting
        // 5, one motor life, no ads, and the gift's bought flag.
        Assert.Equal(2000 + 80000, data.gold);
        Assert.Equal(5 + 50, data.diamond);
        Assert.Equal(1, data.addMotorLife);
        Assert.True(data.noAds && GameDataManager.HaveBuyAdvacanceOneGift);

        // Two direct purchases of pack 5 add 90 and then 60 diamonds: 55 + 90 + 60 = 205. The
        // first buy pays more than a repeat buy.
        IapManager.instance.InPurchasing(IapManager.instance.GetIapInfoFromID(5));
        IapManager.instance.InPurchasing(IapManager.instance.GetIapInfoFromID(5));
        GameHost.Run(0.1f);
        Assert.Equal(55 + 90 + 60, data.diamond);
        // Rebuilding from reloaded prefs reads back 205, so the diamonds were saved.
        PlayerPrefs.Reload();
        PlayerData.Reload();
        Assert.Equal(205, PlayerData.instance.diamond);
        Assert.Empty(UnityEngine.Player.exceptions);
    }

    [Fact]
    public void PackWindowsShowTheirProductAndCloseIntoTheirChains()
    {
        GameHost.BootToMain();
        GameObject function = Open("btnFunctionPack", "FunctionIapPanel");
        GameHost.Click("UIRoot/FunctionIapPanel/BtnPurchase");
        Assert.Contains("Pay 45 功能礼包 30", LorroFenSdk.log);
        // Closing the function pack chains into jinjielibao1 (its show event is logged), then
        // jinjielibao2, then gaojilibao, each opened by the previous close.
        GameHost.Click("UIRoot/FunctionIapPanel/btnClose");
        Assert.Contains("OnEvent jinjie1_backgarage_show", LorroFenSdk.log);
        GameHost.Click("UIRoot/jinjielibao1/btnClose");
        GameHost.Click("UIRoot/jinjielibao2/btnClose");
        Assert.True(Go(GameHost.Window("gaojilibao"), "Noad").activeSelf);
        GameHost.Click("UIRoot/gaojilibao/btnClose");
        Assert.Contains("OnEvent gaoji_main_close", LorroFenSdk.log);

        // With 1000 experience the function pack shows a countdown just under 24 hours and offers
        // its discounted product.
        PlayerData.instance.playerExp = 1000;
        function = Open("btnFunctionPack", "FunctionIapPanel");
        Assert.StartsWith("23 : 59 : 5", function.GetComponent<FunctionIapPanel>().CountdownTime.text);
        GameHost.Click("UIRoot/FunctionIapPanel/BtnPurchaseDiscount");
        Assert.Contains("Pay 46 功能礼包特惠 18", LorroFenSdk.log);

        // The gold package shows 100000 gold; its unpaid answer is logged. The recommended pack
        // shows its old price.
        Assert.Equal("100000", Text(Open("btnGoldPackage", "IapGoldPackage"), "txtGetGold"));
        GameHost.Click("UIRoot/IapGoldPackage/btnBuy");
        Assert.Contains("answer PayCallBack(fail_17)", LorroFenSdk.log);
        Assert.Equal("￥ 18", Text(Open("btnRecommendPack", "IapRecommend"), "txtOldPrice"));
        Assert.Empty(UnityEngine.Player.exceptions);
    }

    [Fact]
    public void StoreNodesShowPacksAndNewNodeBuysFromShop()
    {
        GameHost.BootToMain();
        // Set before the store opens, so the free-dollars button appears. Pressing it adds one
        // diamond (5 → 6) and hides it.
        PlayerPrefs.SetInt("FreeDollarsCount", 1);
        GameObject store = Open("btnStore", "IapWindowPanel");
        Assert.Equal("90钞票", Text(store, "Node5/FirstBuyShow/txtbills"));
        Assert.Equal("￥ 128", Text(store, "Node9/txtPrice"));
        Assert.True(Go(store, "Node9/noadsImg").activeSelf);
        Assert.True(Go(store, "FreeDollarsForStore").activeSelf);

        Go(store, "FreeDollarsForStore").GetComponent<Button>().onClick.Invoke();
        GameHost.Run(0.1f);
        Assert.Equal(6, PlayerData.instance.diamond);
        Assert.False(Go(store, "FreeDollarsForStore").activeSelf);

        PlayerData.instance.unlockMotorKey = 3;
        // Pressing Pack44 shows the key count of 3, sets seniorGift to the shop value, and gets an
        // unpaid answer.
        Go(store, "Pack44").GetComponent<Button>().onClick.Invoke();
        GameHost.Run(0.1f);
        Assert.Equal("3", Text(store, "Key/txtTotalNum"));
        Assert.Equal(GlobalConfig.SeniorGift.SeniorShopredient, GlobalConfig.seniorGift);
        Assert.Contains("answer PayCallBack(fail_44)", LorroFenSdk.log);

        // Back closes the store and returns the controller to the Main state.
        GameHost.Click("UIRoot/IapWindowPanel/btnBack");
        Assert.Null(GameHost.Window("IapWindowPanel"));
        Assert.Equal(UIControlState.Main, UIController.controlState);
        Assert.Empty(UnityEngine.Player.exceptions);
    }
}
