/*
 * Drives the booted game through its reward screens and checks what each one pays out: free coins
 * with a cooldown, the store's free diamond, the video offers, the diamond-to-gold exchange and
 * the piggy bank tiers. Every test starts from BootToMain, opens a window through the main menu,
 * presses buttons and lets the host advance time so delayed UI can settle. Assertions read
 * PlayerData and the game's counters, and each test ends by checking that the player logged no
 * exceptions.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static UnityEngine.Player;

[Collection("game")]
public class RewardTests
{
    /// <summary>
    /// Taps once past the touch-to-start screen, with time advanced on both sides of the tap so the
    /// menu is ready before and after it.
    /// </summary>
    internal static void BootToMain()
    {
        GameHost.Boot();
        GameHost.Run(0.5f);
        GameHost.Tap(100, 100);
        GameHost.Run(0.5f);
    }

    internal static Button Btn(string window, string path)
    {
        return GameHost.Window(window).transform.Find(path).GetComponent<Button>();
    }

    internal static T W<T>(string window)
    {
        return GameHost.Window(window).GetComponent<T>();
    }

    /// <summary>Presses the main menu's button at that path under mainPanel.</summary>
    static void Menu(string path)
    {
        GameHost.Click("UIRoot/MainMenu/mainPanel/" + path);
        GameHost.Run(0.1f);
    }

    /// <summary>
    /// Fires the button's onClick listeners directly rather than through a click, then gives the UI
    /// 0.4 seconds to react.
    /// </summary>
    static void Press(Button b)
    {
        b.onClick.Invoke();
        GameHost.Run(0.4f);
    }

    [Fact]
    public void FreeCoinsPayByStepAndRefuseWhileCooling()
    {
        BootToMain();
        Menu("btnFreeCoins");
        Press(Btn("FreeCoinsPanel", "btnFreeCoins"));
        // The first claim adds 4000, so gold must have been 2000 before it, and the remaining free
        // claims drop to 4.
        Assert.Equal(6000, PlayerData.instance.gold);
        Assert.Equal("4000", W<GetGoldTip>("GetTipPanel").text.text);
        Assert.Equal(4, GameDataManager.ISFreeRewardTime());
        // The countdown must read just under or exactly thirty minutes, which allows for the time
        // run since the claim.
        Assert.Matches("^00:(29:..|30:00)$", MainPanel.instance.txtFreeCoinsTime.text);

        GameHost.Click("UIRoot/FreeCoinsPanel/btnClose");
        GameHost.Click("UIRoot/GetTipPanel/close");
        GameHost.Run(0.2f);
        // Claiming again inside the cooldown leaves gold at 6000 and only shows the cooling
        // message.
        Press(Btn("FreeCoinsPanel", "btnFreeCoins"));
        Assert.Equal(6000, PlayerData.instance.gold);
        Assert.Equal("还在冷却中，请稍后在来", W<GetGoldTip>("GetTipPanel").text.text);

        // Storing a last-claim time one interval in the past makes the cooldown count as expired.
        PlayerPrefs.SetInt(PlayerData.Gift_FreeCoinOne, MainPanel.GetTimeNowTimeStamp() - MainPanel.FreeCoinIntervalTime);
        Press(Btn("FreeCoinsPanel", "btnFreeCoins"));
        // The second claim pays 2750 (6000 to 8750), not another 4000, and the counter drops from
        // 4 to 3.
        Assert.Equal(8750, PlayerData.instance.gold);
        Assert.Equal(3, GameDataManager.ISFreeRewardTime());
        Assert.Empty(exceptions);
    }

    [Fact]
    public void StoreFreeDiamondPaysOne()
    {
        BootToMain();
        Menu("bottomPanel/btnStore");
        Press(GameHost.Window("IapWindowPanel").GetComponentInChildren<FreeDollarsForStore>().GetComponent<Button>());
        Assert.Equal(6, PlayerData.instance.diamond);
        Assert.Equal(4, GameDataManager.GetFreeDollarsCountForStore());
        Assert.Empty(exceptions);
    }

    [Fact]
    public void VideoOffersPayOnlyWithAVideo()
    {
        BootToMain();
        Menu("bottomPanel/btnDoubleReward");
        Button close = Btn("FreeDoubleReward", "Di/Button_Blue");
        // The close button stays hidden until three seconds of game time have passed.
        Assert.False(close.gameObject.activeSelf);
        GameHost.Run(3);
        Assert.True(close.gameObject.activeSelf);
        Press(Btn("FreeDoubleReward", "Di/Button_Green"));
        Assert.Equal(7000, PlayerData.instance.gold);
        Assert.Null(GameHost.Window("FreeDoubleReward"));
        Assert.Equal("5000", W<GetGoldTip>("GetTipPanel").text.text);

        // With no video available, the invite window hides its video button; closing it pays
        // nothing.
        LorroFenSdk.hasVideo = false;
        Menu("bottomPanel/btnInvite");
        Assert.False(W<FreeInvit>("FreeInvit").BtnVideo.gameObject.activeSelf);
        GameHost.Run(3);
        GameHost.Click("UIRoot/FreeInvit/BtnClose");
        Assert.Null(GameHost.Window("FreeInvit"));
        LorroFenSdk.hasVideo = true;
        Menu("bottomPanel/btnInvite");
        GameHost.Click("UIRoot/FreeInvit/BtnVideo");
        GameHost.Run(0.2f);
        // With a video, the invite pays 400 on top of the earlier 7000.
        Assert.Equal(7400, PlayerData.instance.gold);
        Assert.Empty(exceptions);
    }

    /// <summary>
    /// Reads whether the success or the failure text of the result window is visible, then closes
    /// that window.
    /// </summary>
    internal static bool Shows(bool success)
    {
        BillsGetGoldPanel back = W<BillsGetGoldPanel>("BuyGoldSucOrfail");
        bool shown = (success ? back.txtPaySucss : back.txtPayFail).gameObject.activeSelf;
        GameHost.Click("UIRoot/BuyGoldSucOrfail/btnClose");
        return shown;
    }

    [Fact]
    public void ExchangePaysGoldAndRefusesTooFewDiamonds()
    {
        BootToMain();
        Menu("bottomPanel/btnDiamondExchange");
        Press(Btn("BillsGetGold", "IapTwo/Button"));
        Assert.Equal(0, PlayerData.instance.diamond);
        Assert.Equal(6300, PlayerData.instance.gold);
        // The result window only appears after a further 0.4 seconds of game time.
        Assert.Null(GameHost.Window("BuyGoldSucOrfail"));
        GameHost.Run(0.4f);
        Assert.True(Shows(true));

        Press(Btn("BillsGetGold", "IapOne/Button"));
        // With no diamonds left, the other exchange shows the failure text and leaves gold
        // unchanged.
        Assert.True(Shows(false));
        Assert.Equal(6300, PlayerData.instance.gold);
        Assert.Empty(exceptions);
    }

    [Fact]
    public void PiggyBankTiersOpenByWinsAndSellOnce()
    {
        BootToMain();
        for (int i = 0; i < 6; i++)
        {
            GameDataManager.AddPiggySuccessCount();
        }
        // Eleven diamonds are enough for one 10-diamond tier but leave too few for another.
        PlayerData.instance.diamond = 11;
        Menu("bottomPanel/btnPiggybank");
        Transform bg = GameHost.Window("PiggybankPanel").transform.Find("Bg");
        Assert.Equal("6", bg.Find("jindu_Text/Text").GetComponent<Text>().text);
        Assert.True(bg.Find("jindutiao/WhiteBack/Image5/Image").gameObject.activeSelf);
        Assert.False(bg.Find("jindutiao/WhiteBack/Image6/Image").gameObject.activeSelf);
        Button one = bg.Find("Level2/Cash_Button").GetComponent<Button>();
        Button two = bg.Find("Level6/Cash_Button").GetComponent<Button>();
        Assert.True(one.interactable && two.interactable);
        Assert.False(bg.Find("Level10/Cash_Button").GetComponent<Button>().interactable);

        // Buying the Level6 tier takes 10 of the 11 diamonds, marks it bought, grants its glove
        // and disables its button.
        Press(two);
        Assert.True(Shows(true));
        Assert.Equal(1, PlayerData.instance.diamond);
        Assert.True(PlayerData.instance.PiggyBankBuyTwo);
        Assert.NotNull(PlayerData.instance.GetBoughtGlove(PlayerData.instance.GloveIdTwo));
        Assert.False(two.interactable);

        // The Level2 tier still fails with one diamond left, and the diamond count stays at 1.
        Press(one);
        Assert.True(Shows(false));
        Assert.Equal(1, PlayerData.instance.diamond);
        Assert.Empty(exceptions);
    }
}
