/*
 * Shows a limited-time in-app purchase offer for IAP id 29, with its price, old price, gold and
 * diamond reward. A remove-ads badge appears only when the ad manager allows both the ad tip and
 * the "removead" switch. Every FixedUpdate it checks whether the offer is still valid and destroys
 * the window once it is not.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class UILiuYiIapPanel : WWindow
{

	private IapInfo liuyiIapInfo;
	public Text txtPrice, txtoldPrice;
    public Text textGold;
    public Text textCash;
    public GameObject Noad;

    void Start()
    {
        // Start assumes id 29 exists; the stored info is reused by Buy.
        liuyiIapInfo = IapManager.instance.GetIapInfoFromID(29);
        txtPrice.text = "￥ " + liuyiIapInfo.price;
        txtoldPrice.text = "￥ " + liuyiIapInfo.oldPrice;
        textGold.text = liuyiIapInfo.gold.ToString();
        textCash.text = liuyiIapInfo.diamond.ToString();
        if (LorroFenAdManager.Instance.IsShowAdTip() && LorroFenAdManager.Instance.CanShowSwich("removead"))
        {
            Noad.SetActive(true);
        }
        else
        {
            Noad.SetActive(false);
        }
    }
    void FixedUpdate()
    {
        if (!ShowLiuyiPanel())
        {
            OnSetActiveFalse();
        }
    }
    private bool ShowLiuyiPanel()
    {
        // A PlayerPrefs key for the current year, once present, hides the offer for the rest of
        // that year.
        string key = "LiuyiYear" + DateTime.Now.Year;
        if (PlayerPrefs.HasKey(key))
        {
            return false;
        }
        int month = DateTime.Now.Month;
        int day = DateTime.Now.Day;
        // Valid only on June 1–3, and only when both newbie flags are false.
        if (month == 6 && day >= 1 && day < 4 && !PlayerData.instance.newBie && !PlayerData.instance.newBieBuyMotor)
        {
            return true;
        }
        return false;
    }
    public void OnClose()
	{
        SoundManger.instance.PlayClickSound();
        // Reports the close of package 29 before the window is destroyed.
        IapManager.instance.GAPackage(29, "Close","Player");
        OnDestroy();
	}

	public void Buy()
	{
        SoundManger.instance.PlayClickSound();
        IapManager.instance.InPurchasing(liuyiIapInfo);
	}
    public void OnSetActiveFalse()
	{
        OnDestroy();
	}
}
