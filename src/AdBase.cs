/*
 * Each IAd call is forwarded through the Sdk property to whichever SDK object LorroFenSdkManager
 * holds at that moment, so nothing is cached between calls. Show requests first write the static
 * LorroFenSdk.customVal and then call the SDK, so the value belongs to the latest request.
 * Tracking calls with extra values put them into string dictionaries under a fixed event name. A
 * few members have no SDK call at all and answer false or do nothing.
 */
using System.Collections.Generic;

/// <summary>
/// IAd over the LorroFen SDK: every call goes to LorroFenSdkManager.Instance.CurLorroFenSdk, with the
/// signatures that differ adapted. The SDK answers shows through AdCallback with the customVal it was
/// given; calls the SDK has no counterpart for go to it as analytics events.
/// </summary>
public class AdBase : IAd
{
    public AdBase()
    {
    }

    /// <summary>
    /// Re-read on every access: if the manager switches its current SDK, the next call goes to the
    /// new one without rebuilding AdBase.
    /// </summary>
    private ILorroFenSdk Sdk
    {
        get { return LorroFenSdkManager.Instance.CurLorroFenSdk; }
    }

    public void Init()
    {
        Sdk.Init();
    }

    public void CloseAllAd()
    {
        Sdk.CloseAllAd();
    }

    public void CloseAd(int adType)
    {
        Sdk.CloseAd(adType);
    }

    public void Pay(string productid, string productname, string productdesc, int price)
    {
        Sdk.Pay(productid, productname, productdesc, price);
    }

    public void UseRedemptionCode(string redemptionCode)
    {
        Sdk.UseRedemptionCode(redemptionCode);
    }

    public void ShowInterstitial()
    {
        // The empty page type goes through the overload below, so this call also resets customVal
        // to 0.
        ShowInterstitial(string.Empty);
    }

    public void ShowInterstitial(string pageType)
    {
        // customVal is one static shared by all shows. Clearing it here keeps a plain interstitial
        // from reporting the value left by an earlier video or incentive show.
        LorroFenSdk.customVal = 0;
        Sdk.ShowInterstitial(pageType);
    }

    public void ShowInterstitial(string pageType, int adType, int customVal)
    {
        // adType is dropped because the SDK's ShowInterstitial takes only the page type.
        LorroFenSdk.customVal = customVal;
        Sdk.ShowInterstitial(pageType);
    }

    public void ShowSpecialInterstitial(bool isShowBefore, string pageType, int adType, int customVal)
    {
        // isShowBefore and adType are dropped, so this behaves exactly like the three-argument
        // ShowInterstitial.
        LorroFenSdk.customVal = customVal;
        Sdk.ShowInterstitial(pageType);
    }

    public void ShowBanner(int anchor, string pageType)
    {
        Sdk.ShowBanner(anchor, pageType);
    }

    public void HideBanner()
    {
        Sdk.HideBanner();
    }

    public bool HasBanner(string pageType)
    {
        return Sdk.HasBanner(pageType);
    }

    public void ShowVideo(int customVal, string pageType)
    {
        // The value is stored before the request. For example, ShowVideo(7, "shop") sets customVal
        // to 7 and then asks for a video on "shop".
        LorroFenSdk.customVal = customVal;
        Sdk.ShowVideo(pageType);
    }

    public bool HasVideo(string pageType)
    {
        return Sdk.HasVideo(pageType);
    }

    // The SDK has no "more games" page.
    public void ShowMore(string pageType)
    {
    }

    /// <summary>
    /// Always false, matching ShowMore doing nothing, so callers that check first never offer the
    /// page.
    /// </summary>
    public bool HasMore(string pageType)
    {
        return false;
    }

    public bool IsTestEvn()
    {
        return false;
    }

    public void ShowNative(int width, int height, int x, int y, string pageType)
    {
        // The argument order differs. IAd gives width, height, x, y, while the SDK takes the page
        // type first and then x, y, width, height.
        Sdk.ShowNative(pageType, x, y, width, height);
    }

    public bool HasNative(string pageType)
    {
        return Sdk.HasNative(pageType);
    }

    public void HideNative()
    {
        Sdk.HideNative();
    }

    public bool HasInterstitialGift(string pageType)
    {
        // Answered from interstitial availability, the same as HasInterstitial below.
        return Sdk.HasInterstitial(pageType);
    }

    public void TrackEventOne(string key, bool isEquip)
    {
        Dictionary<string, string> dic = new Dictionary<string, string>();
        // bool.ToString gives "True" or "False", so the SDK receives those strings.
        dic["isEquip"] = isEquip.ToString();
        Sdk.OnEvent(key, dic);
    }

    public bool HasInterstitial(string pageType)
    {
        return Sdk.HasInterstitial(pageType);
    }

    // The SDK has no gift ad.
    public void ShowGift(string pageType, int customVal)
    {
    }

    /// <summary>
    /// The inactive (incentive) ad is shown as an interstitial; its end is the caller's success.
    /// </summary>
    public void ShowInactive(int customVal, string pageType)
    {
        // Uses the same path as a tagged interstitial, so the callback reports the given
        // customVal.
        LorroFenSdk.customVal = customVal;
        Sdk.ShowInterstitial(pageType);
    }

    public void ShowToast(string content)
    {
        Sdk.ShowToast(content);
    }

    public bool CheckCtrl(string key)
    {
        // CheckCtrl and SwichState both ask CanShowSwich, so the same key gives the same answer
        // from either.
        return Sdk.CanShowSwich(key);
    }

    public void TrackEvent(string key)
    {
        Sdk.OnEvent(key);
    }

    public void ShowExit()
    {
        Sdk.ShowExit();
    }

    public bool CanShowMarket()
    {
        return Sdk.CanShowMarket();
    }

    public void GotoMarket()
    {
        Sdk.GotoMarket();
    }

    // The SDK sends no local notifications.
    public void SetNotificationText(string title, string longTimePass, string oneDayPass)
    {
    }

    public void SetLevel(int level)
    {
        Sdk.SetLevel(level);
    }

    public string GetChannelName()
    {
        return Sdk.GetChannelName();
    }

    public bool SwichState(string swichType)
    {
        return Sdk.CanShowSwich(swichType);
    }

    public void ADEvent(int adType, string eventType, int adEvent)
    {
        Dictionary<string, string> dic = new Dictionary<string, string>();
        // The numbers are sent as their ToString text under the event name "ADEvent".
        dic["adType"] = adType.ToString();
        dic["eventType"] = eventType;
        dic["adEvent"] = adEvent.ToString();
        Sdk.OnEvent("ADEvent", dic);
    }

    public void HighUnLockLevel(string level)
    {
        Sdk.HighUnLockLevel(level);
    }

    public void StartLevel(string level)
    {
        Sdk.StartLevel(level);
    }

    public void FailLevel(string level)
    {
        Sdk.FailLevel(level);
    }

    public void FinishLevel(string level)
    {
        Sdk.FinishLevel(level);
    }

    public void OnPlayerLevel(int level)
    {
        Sdk.OnPlayerLevel(level);
    }

    public void Bonus(double coin, int trigger)
    {
        Dictionary<string, string> dic = new Dictionary<string, string>();
        // Both Bonus overloads use the event name "Bonus". Only the keys tell them apart: coin and
        // trigger here, or id, number, price and trigger below.
        dic["coin"] = coin.ToString();
        dic["trigger"] = trigger.ToString();
        Sdk.OnEvent("Bonus", dic);
    }

    public void Bonus(string id, int number, double price, int trigger)
    {
        Dictionary<string, string> dic = new Dictionary<string, string>();
        dic["id"] = id;
        dic["number"] = number.ToString();
        dic["price"] = price.ToString();
        dic["trigger"] = trigger.ToString();
        Sdk.OnEvent("Bonus", dic);
    }

    public void Buy(string id, int number, double price)
    {
        // Buy and Use build the same id, number and price keys and differ only in the event name.
        Dictionary<string, string> dic = new Dictionary<string, string>();
        dic["id"] = id;
        dic["number"] = number.ToString();
        dic["price"] = price.ToString();
        Sdk.OnEvent("Buy", dic);
    }

    public void Use(string id, int number, double price)
    {
        Dictionary<string, string> dic = new Dictionary<string, string>();
        dic["id"] = id;
        dic["number"] = number.ToString();
        dic["price"] = price.ToString();
        Sdk.OnEvent("Use", dic);
    }

    public void OnEvent(string eventId)
    {
        Sdk.OnEvent(eventId);
    }

    public void OnEvent(string eventId, Dictionary<string, string> dic)
    {
        Sdk.OnEvent(eventId, dic);
    }

    public void OnEventValue(string eventId, Dictionary<string, string> dic, int value)
    {
        Sdk.OnEventValue(eventId, dic, value);
    }
}
