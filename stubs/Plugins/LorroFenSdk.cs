// Stands in for the ad, analytics and pay SDK behind ILorroFenSdk. No ads, store or servers here: it answers as the
// SDK does, by SendMessage to the "AdCallback" object a frame later. A video or interstitial plays to its end and
// reports success; an exit request asks the game to show its exit window; a pay request answers unpaid unless a test
// sets payResult; a redemption code is refused. Every call is written to log (and Debug.Log). customVal is a side
// channel the game's AdBase sets before a show: the SDK interface carries no value, yet its answers name one.
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class LorroFenSdk : ILorroFenSdk
{
    private class Runner : MonoBehaviour
    {
    }

    public static string PAGE_NATIVE = "native";

    // Test hook: false means no video is ready, so HasVideo answers false and ShowVideo plays nothing.
    public static bool hasVideo = true;

    // Test hook: true makes the next pay requests succeed; only a test's own call sets it.
    public static bool payResult = false;

    // The custom value the next video or interstitial reports back ("succ_<customVal>"); the game sets it before a show.
    public static int customVal;

    public static List<string> log = new List<string>();

    private static Runner _runner;

    private void Log(string line)
    {
        log.Add(line);
        Debug.Log("LorroFenSdk: " + line);
    }

    private void Answer(string method, string arg)
    {
        if (_runner == null)
        {
            GameObject go = new GameObject("LorroFenSdk");
            Object.DontDestroyOnLoad(go);
            _runner = go.AddComponent<Runner>();
        }
        _runner.StartCoroutine(AnswerNextFrame(method, arg));
    }

    private IEnumerator AnswerNextFrame(string method, string arg)
    {
        yield return null;
        GameObject callback = GameObject.Find("AdCallback");
        if (callback == null)
        {
            Log("no AdCallback object for " + method + "(" + arg + ")");
            yield break;
        }
        Log("answer " + method + "(" + arg + ")");
        callback.SendMessage(method, arg);
    }

    private static string Join(Dictionary<string, string> dic)
    {
        List<string> pairs = new List<string>();
        foreach (KeyValuePair<string, string> pair in dic)
        {
            pairs.Add(pair.Key + "=" + pair.Value);
        }
        return "{" + string.Join(", ", pairs.ToArray()) + "}";
    }

    public void Init()
    {
        Log("Init");
    }

    public void CloseAllAd()
    {
        Log("CloseAllAd");
    }

    public void CloseAd(int adType)
    {
        Log("CloseAd " + adType);
    }

    public void Pay(string productid, string productname, string productdesc, int price)
    {
        Log("Pay " + productid + " " + productname + " " + price);
        Answer("PayCallBack", (payResult ? "succ_" : "fail_") + productid);
    }

    public void CheckPay()
    {
        Log("CheckPay");
    }

    public void UseRedemptionCode(string redeemCode)
    {
        Log("UseRedemptionCode " + redeemCode);
        Answer("UseRedemptionCodeCallbackFail", "code_reason");
    }

    public bool HasInterstitial(string pageType)
    {
        Log("HasInterstitial " + pageType);
        return true;
    }

    public void ShowInterstitial(string pageType, bool state = false)
    {
        Log("ShowInterstitial " + pageType + " " + customVal);
        Answer("InterstitialPlayedCallback", customVal.ToString());
    }

    public void ShowBanner(int anchor, string pageType)
    {
        Log("ShowBanner " + anchor + " " + pageType);
    }

    public void HideBanner()
    {
        Log("HideBanner");
    }

    public bool HasBanner(string pageType)
    {
        Log("HasBanner " + pageType);
        return true;
    }

    public void ShowVideo(string pageType, bool state = false)
    {
        if (!hasVideo)
        {
            Log("ShowVideo " + pageType + ": no video");
            return;
        }
        Log("ShowVideo " + pageType + " " + customVal);
        Answer("VedioPlayedCallback", "succ_" + customVal);
    }

    public bool HasVideo(string pageType)
    {
        Log("HasVideo " + pageType + " " + hasVideo);
        return hasVideo;
    }

    public void ShowNative(string pageType, float x, float y, float width, float height)
    {
        Log("ShowNative " + pageType + " " + x + "," + y + " " + width + "x" + height);
    }

    public bool HasNative(string pageType)
    {
        Log("HasNative " + pageType);
        return true;
    }

    public void HideNative()
    {
        Log("HideNative");
    }

    public bool CanShowSwich(string swichType)
    {
        Log("CanShowSwich " + swichType);
        return true;
    }

    public bool ShowAdTip()
    {
        Log("ShowAdTip");
        return true;
    }

    public void CallPhone(string number)
    {
        Log("CallPhone " + number);
    }

    public void OpenEmail()
    {
        Log("OpenEmail");
    }

    public bool SkipQQ(string number)
    {
        Log("SkipQQ " + number);
        return false;
    }

    public void LeisureGameSubject()
    {
        Log("LeisureGameSubject");
    }

    public string GetChannelName()
    {
        Log("GetChannelName");
        return "default";
    }

    public bool IncludeAd()
    {
        Log("IncludeAd");
        return true;
    }

    public float PayAmount()
    {
        Log("PayAmount");
        return 0f;
    }

    public float NoAmount()
    {
        Log("NoAmount");
        return 0f;
    }

    public void ShowExit()
    {
        Log("ShowExit");
        Answer("ExitCallback", "1");
    }

    public void ShowExit(bool state)
    {
        Log("ShowExit " + state);
        Answer("ExitCallback", "1");
    }

    public bool CanShowMarket()
    {
        Log("CanShowMarket");
        return true;
    }

    public void GotoMarket()
    {
        Log("GotoMarket");
        Answer("GotoMarketCallback", "succ");
    }

    public bool JudgeSwitch()
    {
        Log("JudgeSwitch");
        return true;
    }

    public void SetLevel(int level)
    {
        Log("SetLevel " + level);
    }

    public void HighUnLockLevel(string level)
    {
        Log("HighUnLockLevel " + level);
    }

    public void StartLevel(string level)
    {
        Log("StartLevel " + level);
    }

    public void FailLevel(string level)
    {
        Log("FailLevel " + level);
    }

    public void FinishLevel(string level)
    {
        Log("FinishLevel " + level);
    }

    public void OnPlayerLevel(int level)
    {
        Log("OnPlayerLevel " + level);
    }

    public void OnEvent(string eventId)
    {
        Log("OnEvent " + eventId);
    }

    public void OnEvent(string eventId, Dictionary<string, string> dic)
    {
        Log("OnEvent " + eventId + " " + Join(dic));
    }

    public void OnEventValue(string eventId, Dictionary<string, string> dic, int value)
    {
        Log("OnEventValue " + eventId + " " + Join(dic) + " " + value);
    }

    public void ShowToast(string toast)
    {
        Log("ShowToast " + toast);
    }

    public int GetPpi()
    {
        Log("GetPpi");
        return 0;
    }

    public void ShowUserProtocolDetail()
    {
        Log("ShowUserProtocolDetail");
    }

    public void ShowPrivacyPolicyDetail()
    {
        Log("ShowPrivacyPolicyDetail");
    }

    public void AgreePrivacyPolicy()
    {
        Log("AgreePrivacyPolicy");
    }
}
