/*
 * Second-tier gift-pack window for IAP ID 43, built like Advanceone. Start caches the record,
 * sends a show event picked by GlobalConfig.advanceTwoGift, and toggles Noad from the two ad
 * checks. OnClose reports package 43 and the entry-specific close event, then closes. If
 * Show(true) armed it and the senior gift is not owned, it then opens the "gaojilibao"
 * SeniorIapPanel, logs its Open event and sets GlobalConfig.seniorGift.
 */
using UnityEngine;
using UnityEngine.UI;
using ClientCore;

public class AdvanceTwo : WWindow
{
  
    private IapInfo _advanceTwoIap;


    public GameObject Noad;

    void Start()
    {
        _advanceTwoIap = IapManager.instance.GetIapInfoFromID(43);

        // Only three entry points send an event; AdvanceTwoNull and any other value send none.
        switch (GlobalConfig.advanceTwoGift)
        {
            case GlobalConfig.AdvanceTwoGift.AdvanceTwoNull:
                break;
            case GlobalConfig.AdvanceTwoGift.AdvanceTwoShopClick:
                AdManager.instance.curAd.OnEvent("jinjie2_shop_show");
                break;
            case GlobalConfig.AdvanceTwoGift.AdvanceTwoDiffSettle:
                AdManager.instance.curAd.OnEvent("jinjie2_hardfail_show");
                break;
            case GlobalConfig.AdvanceTwoGift.AdvanceTwoShopredident://弹出界面统计
                AdManager.instance.curAd.OnEvent("jinjie2_shopstay_show");
                break;
            default:
                break;
        }

        if (LorroFenAdManager.Instance.IsShowAdTip() && LorroFenAdManager.Instance.CanShowSwich("removead"))
        {
            Noad.SetActive(true);
        }
        else
        {
            Noad.SetActive(false);
        }
    }



    bool isShowSenior;
    /// <summary>
    /// Stores whether closing should chain to the senior pack. Advanceone.OnClose calls this with
    /// true, so that chain continues here.
    /// </summary>
    public void Show(bool showSenior)
    {
        isShowSenior = showSenior;
    }

    void Update()
    {
       
    }

    private void FixedUpdate()
    {

    }

    public void OnClose()
    {
        SoundManger.instance.PlayClickSound();
        IapManager.instance.GAPackage(43, "Close", "Player");
        switch (GlobalConfig.advanceTwoGift)
        {
            case GlobalConfig.AdvanceTwoGift.AdvanceTwoNull:
                break;
            case GlobalConfig.AdvanceTwoGift.AdvanceTwoShopClick:
                AdManager.instance.curAd.OnEvent("jinjie2_shop_close");
                break;
            case GlobalConfig.AdvanceTwoGift.AdvanceTwoDiffSettle:
                AdManager.instance.curAd.OnEvent("jinjie2_hardfail_close");
                break;
            case GlobalConfig.AdvanceTwoGift.AdvanceTwoShopredident:

                break;
            default:
                break;
        }
        OnDestroy();


        if (isShowSenior && !GameDataManager.HaveBuySeniorGift)
        {
            // The senior panel gets Show(false). The Open event uses the ID of the record returned
            // by SeniiorGiftIapinfo rather than a fixed number.
            UIManager.Singleton.ShowWindow("gaojilibao").GetGameObject().GetComponent<SeniorIapPanel>().Show(false);


            IapInfo iapinfo = IapManager.instance.SeniiorGiftIapinfo();
            IapManager.instance.GAPackage(iapinfo.id, "Open", "Byheiyesaichelibao");


            GlobalConfig.seniorGift = GlobalConfig.SeniorGift.SeniorEverDayOpen;
        }
    }

    public void Buy()
    {
        SoundManger.instance.PlayClickSound();
        // Relies on Start having cached _advanceTwoIap.
        IapManager.instance.InPurchasing(_advanceTwoIap);
    }

    public void OnSetActiveFalse()
    {
        OnDestroy();
    }
}
