/*
 * Declares the SDK-side contract for ads, payment and pay checks, privacy consent, contact
 * actions, switches and level analytics. It sits alongside IAd with partly different signatures.
 */
using System.Collections.Generic;

public interface ILorroFenSdk
{
	void Init();

	void CloseAllAd();

	void CloseAd(int adType);

	void Pay(string productid, string productname, string productdesc, int price);

	void CheckPay();

	void UseRedemptionCode(string redeemCode);

	bool HasInterstitial(string pageType);

	/// <summary>
	/// The optional state flag defaults to false, so callers may omit it; ShowVideo follows the
	/// same pattern.
	/// </summary>
	void ShowInterstitial(string pageType, bool state = false);

	void ShowBanner(int anchor, string pageType);

	void HideBanner();

	bool HasBanner(string pageType);

	void ShowVideo(string pageType, bool state = false);

	bool HasVideo(string pageType);

	/// <summary>
	/// Position and size are passed as floats, in x, y, width, height order.
	/// </summary>
	void ShowNative(string pageType, float x, float y, float width, float height);

	bool HasNative(string pageType);

	void HideNative();

	bool CanShowSwich(string swichType);

	bool ShowAdTip();

	void CallPhone(string number);

	void OpenEmail();

	bool SkipQQ(string number);

	void LeisureGameSubject();

	string GetChannelName();

	bool IncludeAd();

	/// <summary>
	/// PayAmount and NoAmount both return floats, leaving their values to the implementer.
	/// </summary>
	float PayAmount();

	float NoAmount();

	void ShowExit();

	void ShowExit(bool state);

	bool CanShowMarket();

	void GotoMarket();

	bool JudgeSwitch();

	void SetLevel(int level);

	void HighUnLockLevel(string level);

	void StartLevel(string level);

	void FailLevel(string level);

	void FinishLevel(string level);

	void OnPlayerLevel(int level);

	void OnEvent(string eventId);

	void OnEvent(string eventId, Dictionary<string, string> dic);

	void OnEventValue(string eventId, Dictionary<string, string> dic, int value);

	void ShowToast(string toast);

	int GetPpi();

	/// <summary>
	/// The privacy calls are split into three steps: showing the user protocol, showing the privacy
	/// policy, and recording agreement.
	/// </summary>
	void ShowUserProtocolDetail();

	void ShowPrivacyPolicyDetail();

	void AgreePrivacyPolicy();
}
