/*
 * Sells a function pack through IAP 45 or its discounted form 46. Start stamps
 * PlayerData.FunctionPackageTime with the current UTC time and sends a show event chosen by
 * GlobalConfig.functionGift. On each physics step, FixedUpdate re-selects the record from the
 * player level and the time left in the 24 hours after that stamp, swapping the buttons and
 * updating the countdown. Buy purchases whichever record FixedUpdate chose last, and OnClose can
 * chain to the Advanceone window when show(true) armed it.
 */
using UnityEngine;
using UnityEngine.UI;
using ClientCore;

public class FunctionIapPanel : WWindow
{
   

    /// <summary>
    /// Set only in FixedUpdate, so Buy relies on at least one physics step having run.
    /// </summary>
    private IapInfo _functionIap;
    public GameObject Noad;

    public GameObject BtnPurchase;
    public GameObject BtnPurchaseDiscount;

    public GameObject Countdown;
    public Text CountdownTime;

    void Start()
    {
        // The countdown in FixedUpdate measures from this stamp. It therefore restarts just under
        // 24 hours, showing "23 : 59 : 59", each time Start runs.
        PlayerData.instance.FunctionPackageTime = System.DateTime.UtcNow;
        switch (GlobalConfig.functionGift)
        {
            case GlobalConfig.FunctionGift.FunctionNull:
                break;
            case GlobalConfig.FunctionGift.FunctionEveryOpen:
                AdManager.instance.curAd.OnEvent("gongneng_main_show");
                break;
            case GlobalConfig.FunctionGift.FunctionImposSettle:
                AdManager.instance.curAd.OnEvent("gongneng_hardfail_show");
                break;
            case GlobalConfig.FunctionGift.FunctionBackMain:
                AdManager.instance.curAd.OnEvent("gongneng_back_show");
                break;
            case GlobalConfig.FunctionGift.FunctionUplevel:
                AdManager.instance.curAd.OnEvent("gongneng_levelup_show");
                break;
            case GlobalConfig.FunctionGift.Functionredient:
                AdManager.instance.curAd.OnEvent("gongneng_shopstay_show");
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

    bool _isshowAdvanceone;
    /// <summary>
    /// Only stores whether OnClose should open the Advanceone pack.
    /// </summary>
    public void show(bool isshowAdvanceone)
    {
        _isshowAdvanceone = isshowAdvanceone;
    }

    private bool isDiscount;

    // Update is called once per frame
    void Update()
    {
       
    }

    private void FixedUpdate()
    {
        // Below level 2 the countdown is hidden and the full-price record 45 is used. The two
        // purchase buttons keep their current active state.
        if (PlayerExpManager.instance.GetPlayerLever() >= 2)
        {
            Countdown.SetActive(true);

            System.TimeSpan ts = PlayerData.instance.FunctionPackageTime.AddDays(1) - System.DateTime.UtcNow;
            // Positive while within one day of the Start stamp; in that case the discounted record
            // 46 is selected.
            if (ts.TotalSeconds > 0)
            {
                this._functionIap = IapManager.instance.GetIapInfoFromID(46);
                isDiscount = true;
                BtnPurchaseDiscount.SetActive(true);
                BtnPurchase.SetActive(false);

                // The cast truncates TotalHours. For example, 5 h 7 min 9 s left (5.119 hours)
                // gives "05 : 07 : 09".
                CountdownTime.text = ((int)ts.TotalHours).ToString().PadLeft(2, '0') + " : " + ts.Minutes.ToString().PadLeft(2, '0') + " : " + ts.Seconds.ToString().PadLeft(2, '0');
            }
            else
            {
                this._functionIap = IapManager.instance.GetIapInfoFromID(45);
                isDiscount = false;
                Countdown.SetActive(false);
                BtnPurchaseDiscount.SetActive(false);
                BtnPurchase.SetActive(true);
            }
        }
        else
        {
            this._functionIap = IapManager.instance.GetIapInfoFromID(45);
            isDiscount = false;
            Countdown.SetActive(false);
        }

    }

    public void OnClose()
    {
        SoundManger.instance.PlayClickSound();
        // Reports a package 45 close whichever record is currently selected.
        IapManager.instance.GAPackage(45, "Close", "Player");
        switch (GlobalConfig.functionGift)
        {
            //关闭事件
            case GlobalConfig.FunctionGift.FunctionNull:
                break;
            case GlobalConfig.FunctionGift.FunctionEveryOpen:
                AdManager.instance.curAd.OnEvent("gongneng_main_close");
                break;
            case GlobalConfig.FunctionGift.FunctionImposSettle:
                AdManager.instance.curAd.OnEvent("gongneng_hardfail_close");
                break;
            case GlobalConfig.FunctionGift.FunctionBackMain:
                AdManager.instance.curAd.OnEvent("gongneng_back_close");
                break;
            case GlobalConfig.FunctionGift.FunctionUplevel:
                AdManager.instance.curAd.OnEvent("gongneng_levelup_close");
                break;
            case GlobalConfig.FunctionGift.Functionredient:

                break;
            default:
                break;
        }


        // Chains only when armed and the first advance gift is not owned. It sets the
        // back-to-garage entry, which Advanceone's Start reads to pick its show event.
        if (_isshowAdvanceone && !GameDataManager.HaveBuyAdvacanceOneGift)
        {
            UIManager.Singleton.ShowWindow("jinjielibao1").GetGameObject().GetComponent<Advanceone>().Show(true);
            GlobalConfig.advanceOneGift = GlobalConfig.AdvanceOneGift.AdvanceOneBackToGarage;
        }

        OnDestroy();
    }

    public void Buy()
    {
        SoundManger.instance.PlayClickSound();
        IapManager.instance.InPurchasing(_functionIap);
    }

    public void OnSetActiveFalse()
    {
        OnDestroy();
    }
}
