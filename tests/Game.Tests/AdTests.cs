/*
 * Tests of the ad and platform-callback flow. Each test boots to the main menu through Boot, then
 * calls AdManager.instance or sends messages to the AdCallback object, and advances simulated time
 * with GameHost.Run. It then checks the value a callback left in the shared static got, the lines
 * recorded in LorroFenSdk.log, player data or a window's text. Every test ends by asserting that
 * Player collected no exceptions. Sharing the "game" collection makes xUnit run these tests one
 * after another rather than in parallel, which the shared static state needs.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[Collection("game")]
public class AdTests
{
    /// <summary>
    /// The last number a callback handed back; Boot sets it to -1, so -1 after a step means no
    /// callback ran.
    /// </summary>
    static int got;

    static void Boot()
    {
        GameHost.BootToMain();
        got = -1;
    }

    /// <summary>
    /// Counts exact matches in the log, so a test can tell an interstitial that reached the SDK
    /// once from one that was sent twice.
    /// </summary>
    static int Count(string line)
    {
        return LorroFenSdk.log.Count(l => l == line);
    }

    [Fact]
    public void RewardVideoPaysItsCallerOnceAndNoVideoCallsNothing()
    {
        Boot();
        // The success callback sets got to 7 within 0.1 s, and the event is logged with eventType
        // and adEvent taken from this call's arguments.
        AdManager.instance.PlayLorroFenVideo(7, "free", s => got = s, f => got = 0);
        GameHost.Run(0.1f);
        Assert.Equal(7, got);
        Assert.Contains("OnEvent ADEvent {adType=5, eventType=free, adEvent=7}", LorroFenSdk.log);

        // Back in the app after the video, or after a failed one, nothing is paid again.
        GameObject cb = GameObject.Find("Managers(Clone)/AdCallback");
        got = -1;
        cb.SendMessage("OnApplicationFocus", true);
        cb.SendMessage("VedioPlayedCallback", "fail_7");
        cb.SendMessage("OnApplicationFocus", true);
        Assert.Equal(-1, got);

        // With no video available, neither callback runs, not even the failure one, so got is
        // still -1 after 0.5 s.
        LorroFenSdk.hasVideo = false;
        got = -1;
        AdManager.instance.PlayLorroFenVideo(7, "free", s => got = s, f => got = 0);
        GameHost.Run(0.5f);
        Assert.Equal(-1, got);
        Assert.Empty(UnityEngine.Player.exceptions);
    }

    [Fact]
    public void InterstitialSucceedsOrFailsAtOnceWithNoAdsAndIsSpaced()
    {
        Boot();
        // With true first, the failure callback runs before the call returns and passes the last
        // number: 100 + 4 gives 104, with no Run needed.
        AdManager.instance.ShowInterstitial(true, "pause", 0, 4, s => got = s, f => got = 100 + f);
        Assert.Equal(104, got);
        // With false, the success callback gets 4 only after a frame has run.
        AdManager.instance.ShowInterstitial(false, "pause", 0, 4, s => got = s, f => got = 100 + f);
        GameHost.Run(0.1f);
        Assert.Equal(4, got);

        got = -1;
        // Two requests in a row: got ends at 6, but the log shows the SDK saw only one of them.
        AdManager.instance.ShowInterstitial(false, "success", 0, 6, c => got = c);
        AdManager.instance.ShowInterstitial(false, "success", 0, 6, c => got = c);
        Assert.Equal(6, got);
        Assert.Equal(1, Count("ShowInterstitial success 6"));
        // After 91 s of simulated time the spacing has passed, so a third request reaches the SDK
        // and the count becomes 2.
        GameHost.Run(91);
        AdManager.instance.ShowInterstitial(false, "success", 0, 6, c => got = c);
        Assert.Equal(2, Count("ShowInterstitial success 6"));

        got = -1;
        // With true, the callback still gets 6 at once, but no new request is logged.
        AdManager.instance.ShowInterstitial(true, "success", 0, 6, c => got = c);
        Assert.Equal(6, got);
        Assert.Equal(2, Count("ShowInterstitial success 6"));
        Assert.Empty(UnityEngine.Player.exceptions);
    }

    [Fact]
    public void EscapeOnTheMainMenuAsksToExitCancelClosesOkQuits()
    {
        Boot();
        // The quit hook records 1 in got, which shows whether OK quit; it is removed once OK has
        // been clicked, so later tests don't keep it.
        System.Action onQuit = () => got = 1;
        Application.onQuit += onQuit;
        Input.PressKey(KeyCode.Escape);
        GameHost.Run(0.1f);
        // Cancel must close the exit window without quitting, so got stays -1.
        GameHost.Window("ExitWindowPanel").GetComponent<UICommonWnd>().btnCancel.onClick.Invoke();
        GameHost.Run(0.1f);
        Assert.Null(GameHost.Window("ExitWindowPanel"));
        Assert.Equal(-1, got);

        Input.PressKey(KeyCode.Escape);
        GameHost.Run(0.1f);
        GameHost.Window("ExitWindowPanel").GetComponent<UICommonWnd>().btnOk.onClick.Invoke();
        Application.onQuit -= onQuit;
        Assert.Equal(1, got);
        Assert.Empty(UnityEngine.Player.exceptions);
    }

    [Fact]
    public void MarketReturnRunsTheCallersSuccess()
    {
        Boot();
        AdManager.instance.LorroFenGotoMarket(s => got = s);
        GameHost.Run(0.1f);
        Assert.Equal(6, got);
        Assert.Empty(UnityEngine.Player.exceptions);
    }

    [Fact]
    public void AdCallbackMessagesPayGrantOrShowTheAnswer()
    {
        Boot();
        GameObject cb = GameObject.Find("Managers(Clone)/AdCallback");
        // SendMessage finds receivers by method name, so these strings must match the receiver's
        // method names exactly as spelled.
        cb.SendMessage("PayCallBack", "fail_5");
        Assert.Equal(5, PlayerData.instance.diamond);

        // A successful redemption message with "23" grants one unlockMotorKey and opens the
        // UseRedemptionCodeBack window with the success text.
        cb.SendMessage("UseRedemptionCodeCallbackSucc", "23");
        Assert.Equal(1, PlayerData.instance.unlockMotorKey);
        Assert.Equal("领取成功！", GameHost.Window("UseRedemptionCodeBack").GetComponentInChildren<Text>().text);
        // Closes the window, so the next check reads the text of the window that the failed code
        // opens.
        GameHost.Click("UIRoot/UseRedemptionCodeBack/btnClose");

        // A code sent through the ad object shows the failure text after a frame and grants
        // nothing, so the key count stays 1.
        AdManager.instance.curAd.UseRedemptionCode("abc");
        GameHost.Run(0.1f);
        Assert.Equal("请检查网络或者兑换码是否正确!", GameHost.Window("UseRedemptionCodeBack").GetComponentInChildren<Text>().text);
        Assert.Equal(1, PlayerData.instance.unlockMotorKey);

        Assert.Empty(UnityEngine.Player.exceptions);
    }

    [Fact]
    public void AdCallsReachTheSdkWithTheirSignaturesAdapted()
    {
        Boot();
        IAd ad = AdManager.instance.curAd;
        // The SDK logs each call in its own argument order: ShowNative puts position before size
        // (10,20 then 300x200), ShowVideo puts the place before the number, and Buy becomes an
        // OnEvent with id, number and price.
        ad.ShowNative(300, 200, 10, 20, "pause");
        ad.ShowVideo(3, "gift");
        ad.Buy("pack", 1, 6);
        Assert.Contains("ShowNative pause 10,20 300x200", LorroFenSdk.log);
        Assert.Contains("ShowVideo gift 3", LorroFenSdk.log);
        Assert.Contains("OnEvent Buy {id=pack, number=1, price=6}", LorroFenSdk.log);
        Assert.Empty(UnityEngine.Player.exceptions);
    }
}
