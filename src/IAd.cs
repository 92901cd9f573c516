/*
 * Declares the ad, purchase, redemption code and analytics calls that a backend must implement, so
 * game code can target a single contract. Most ad methods take a pageType string naming the
 * placement. The Has* queries (HasVideo, HasBanner, HasNative, HasInterstitial, HasMore) pair with
 * matching Show* calls, so callers can check before showing. System.Collections.Generic is
 * imported for the dictionary-based event overloads.
 */
using System.Collections.Generic;

public interface IAd
{
	void Init();

	void CloseAllAd();

	void CloseAd(int adType);

	void Pay(string productid, string productname, string productdesc, int price);

	void UseRedemptionCode(string redemptionCode);

	void ShowInterstitial();

	void ShowInterstitial(string pageType);

	/// <summary>
	/// The three ShowInterstitial overloads let callers pass none, just pageType, or pageType
	/// together with adType and customVal.
	/// </summary>
	void ShowInterstitial(string pageType, int adType, int customVal);

	void ShowSpecialInterstitial(bool isShowBefore, string pageType, int adType, int customVal);

	void ShowBanner(int anchor, string pageType);

	void HideBanner();

	bool HasBanner(string pageType);

	/// <summary>
	/// Argument order here is customVal then pageType, the reverse of ILorroFenSdk.ShowVideo.
	/// </summary>
	void ShowVideo(int customVal, string pageType);

	bool HasVideo(string pageType);

	void ShowMore(string pageType);

	bool HasMore(string pageType);

	bool IsTestEvn();

	/// <summary>
	/// Takes int width and height before x and y, unlike ILorroFenSdk.ShowNative.
	/// </summary>
	void ShowNative(int width, int height, int x, int y, string pageType);

	bool HasNative(string pageType);

	void HideNative();

	bool HasInterstitialGift(string pageType);

	void TrackEventOne(string key, bool isEquip);

	bool HasInterstitial(string pageType);

	void ShowGift(string pageType, int customVal);

	void ShowInactive(int customVal, string pageType);

	void ShowToast(string content);

	bool CheckCtrl(string key);

	void TrackEvent(string key);

	void ShowExit();

	bool CanShowMarket();

	void GotoMarket();

	void SetNotificationText(string title, string longTimePass, string oneDayPass);

	void SetLevel(int level);

	string GetChannelName();

	bool SwichState(string swichType);

	void ADEvent(int adType, string eventType, int adEvent);

	void HighUnLockLevel(string level);

	void StartLevel(string level);

	void FailLevel(string level);

	void FinishLevel(string level);

	void OnPlayerLevel(int level);

	/// <summary>
	/// Bonus has two overloads: one records a coin amount, and the other an item id with a number
	/// and a price. Both carry an int trigger.
	/// </summary>
	void Bonus(double coin, int trigger);

	void Bonus(string id, int number, double price, int trigger);

	void Buy(string id, int number, double price);

	void Use(string id, int number, double price);

	void OnEvent(string eventId);

	void OnEvent(string eventId, Dictionary<string, string> dic);

	/// <summary>
	/// OnEventValue takes the same event id and string dictionary as the OnEvent overload above,
	/// plus an int value.
	/// </summary>
	void OnEventValue(string eventId, Dictionary<string, string> dic, int value);
}
