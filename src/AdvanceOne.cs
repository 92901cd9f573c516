/*
 * Runs a gift-pack purchase window for the IAP record with ID 42. Start caches that record, sends
 * one analytics show event picked by the static GlobalConfig.advanceOneGift, and shows the Noad
 * object only when both LorroFenAdManager checks pass. A caller may arm a follow-up with
 * Show(true). OnClose then reports close events and, if the second pack is not yet bought, opens
 * the AdvanceTwo window before closing this one. Buy passes the record cached in Start to
 * IapManager.InPurchasing, so it relies on Start having run.
 */
using UnityEngine;
using UnityEngine.UI;
using ClientCore;


public class Advanceone : WWindow
{
    /// <summary>
    /// Assigned only in Start; until then it holds null.
    /// </summary>
    private IapInfo _advanceOneIap;

    public GameObject Noad;

    void Start()
    {
        _advanceOneIap = IapManager.instance.GetIapInfoFromID(42);

        // The opener sets GlobalConfig.advanceOneGift to record where the window was opened from.
        // AdvanceOneNull and unlisted values send no event.
        switch (GlobalConfig.advanceOneGift)
        {
            case GlobalConfig.AdvanceOneGift.AdvanceOneNull:
                break;
            case GlobalConfig.AdvanceOneGift.AdvanceOneShopClick:
                AdManager.instance.curAd.OnEvent("jinjie1_shop_show");
                break;
            case GlobalConfig.AdvanceOneGift.AdvanceOneEveryDay:
                AdManager.instance.curAd.OnEvent("jinjie1_main_show");
                break;
            case GlobalConfig.AdvanceOneGift.AdvanceOneLevelUpAfFour:
                AdManager.instance.curAd.OnEvent("jinjie1_level_show");
                break;
            case GlobalConfig.AdvanceOneGift.AdvanceOneTenMins:
                AdManager.instance.curAd.OnEvent("jinjie1_10min_show");
                break;
            case GlobalConfig.AdvanceOneGift.AdvanceOneBackToGarage:
                AdManager.instance.curAd.OnEvent("jinjie1_backgarage_show");
                break;
            case GlobalConfig.AdvanceOneGift.AdvanceOneDiffSettle:
                AdManager.instance.curAd.OnEvent("jinjie1_hardfail_show");
                break;
            case GlobalConfig.AdvanceOneGift.AdvanceOneShopredident:
                AdManager.instance.curAd.OnEvent("jinjie1_shopstay_show");
                break;
            default:
                break;
        }


        // Both checks must pass. If either is false, Noad is explicitly hidden rather than left in
        // its previous state.
        if (LorroFenAdManager.Instance.IsShowAdTip() && LorroFenAdManager.Instance.CanShowSwich("removead"))
        {
            Noad.SetActive(true);
        }
        else
        {
            Noad.SetActive(false);
        }
    }


    public void Show(bool showAdvance)
    {
        // Only stores the flag; nothing is displayed here. OnClose reads it to decide whether to
        // chain to AdvanceTwo.
        isShowAdvancetwo = showAdvance;
    }
    bool isShowAdvancetwo;
    void Update()
    {
      
    }

    private void FixedUpdate()
    {

    }

    public void OnClose()
    {
        SoundManger.instance.PlayClickSound();
        // The package 42 close is reported on every close, before the entry-specific close event.
        IapManager.instance.GAPackage(42, "Close", "Player");
        // Mirrors the show events in Start with a close suffix. The shop-stay entry sends no close
        // event.
        switch (GlobalConfig.advanceOneGift)
        {
            //关闭事件
            case GlobalConfig.AdvanceOneGift.AdvanceOneNull:
                break;
            case GlobalConfig.AdvanceOneGift.AdvanceOneShopClick:
                AdManager.instance.curAd.OnEvent("jinjie1_shop_close");
                break;
            case GlobalConfig.AdvanceOneGift.AdvanceOneEveryDay:
                AdManager.instance.curAd.OnEvent("jinjie1_main_close");
                break;
            case GlobalConfig.AdvanceOneGift.AdvanceOneLevelUpAfFour:
                AdManager.instance.curAd.OnEvent("jinjie1_level_close");
                break;
            case GlobalConfig.AdvanceOneGift.AdvanceOneTenMins:
                AdManager.instance.curAd.OnEvent("jinjie1_10min_close");
                break;
            case GlobalConfig.AdvanceOneGift.AdvanceOneBackToGarage:
                AdManager.instance.curAd.OnEvent("jinjie1_backgarage_close");
                break;
            case GlobalConfig.AdvanceOneGift.AdvanceOneDiffSettle:
                AdManager.instance.curAd.OnEvent("jinjie1_hardfail_close");
                break;
            case GlobalConfig.AdvanceOneGift.AdvanceOneShopredident:
                break;
            default:
                break;
        }

        // Chains only when the window is armed and the second gift is not owned. For example,
        // FunctionIapPanel.OnClose calls Show(true), so closing this window then opens
        // "jinjielibao2".
        if (isShowAdvancetwo && !GameDataManager.HaveBuyAdvacanceTwoGift)
        {
            UIManager.Singleton.ShowWindow("jinjielibao2").GetGameObject().GetComponent<AdvanceTwo>().Show(true);

            // AdvanceTwo's Start reads this field to pick its show event, here the shop-stay one.
            GlobalConfig.advanceTwoGift = GlobalConfig.AdvanceTwoGift.AdvanceTwoShopredident;
        }

        // The close runs last, after the follow-up window has been requested.
        OnDestroy();
    }

    public void Buy()
    {
        SoundManger.instance.PlayClickSound();
        IapManager.instance.InPurchasing(_advanceOneIap);
    }

    /// <summary>
    /// Closes without the click sound or any analytics, unlike OnClose.
    /// </summary>
    public void OnSetActiveFalse()
    {
        OnDestroy();
    }



}
