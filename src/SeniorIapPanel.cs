/*
 * Window for the senior in-app purchase package with IAP id 44. Start loads its IapInfo and sends
 * a show event chosen by GlobalConfig.seniorGift, the value that marks where the window was opened
 * from. OnClose reports the close to IapManager and sends the matching close event. Buy starts the
 * purchase with the info loaded in Start.
 */
using ClientCore;
using UnityEngine;
using UnityEngine.UI;

public class SeniorIapPanel : WWindow
{
    IapInfo _seniorIap;
    public GameObject Noad;

    private bool isShowFunc = false;
    // Use this for initialization
    void Start()
    {
        // Buy reuses this value, so it should be called only after Start has run.
        _seniorIap = IapManager.instance.GetIapInfoFromID(44);

        switch (GlobalConfig.seniorGift)
        {
            case GlobalConfig.SeniorGift.SeniorNull:
                break;
            case GlobalConfig.SeniorGift.SeniorShopClick:
                AdManager.instance.curAd.OnEvent("gaoji_shop_show");
                break;
            case GlobalConfig.SeniorGift.SeniorEverDayOpen:
                AdManager.instance.curAd.OnEvent("gaoji_main_show");
                break;
            case GlobalConfig.SeniorGift.SeniorImposLevel:
                AdManager.instance.curAd.OnEvent("gaoji_hardfail1_show");
                break;
            case GlobalConfig.SeniorGift.SeniorImposSettle:
                AdManager.instance.curAd.OnEvent("gaoji_hardfail2_show");
                break;
            case GlobalConfig.SeniorGift.SeniorShopredient:
                AdManager.instance.curAd.OnEvent("gaoji_shopstay_show");
                break;
            default:
                break;
        }

        // Noad is shown only when both LorroFenAdManager checks pass, including the removead
        // switch.
        if (LorroFenAdManager.Instance.IsShowAdTip() && LorroFenAdManager.Instance.CanShowSwich("removead"))
        {
            Noad.SetActive(true);
        }
        else
        {
            Noad.SetActive(false);
        }
    }

    public void Show(bool showFunc)
    {
        this.isShowFunc = showFunc;
    }

    // Update is called once per frame
    void Update()
    {




    }

    void FixedUpdate ()
    {

    }
    


    public void OnClose()
    {
        SoundManger.instance.PlayClickSound();

        IapManager.instance.GAPackage(44, "Close", "Player");

        switch (GlobalConfig.seniorGift)
        {
            case GlobalConfig.SeniorGift.SeniorNull:
                break;
            case GlobalConfig.SeniorGift.SeniorShopClick:
                AdManager.instance.curAd.OnEvent("gaoji_shop_close");
                break;
            case GlobalConfig.SeniorGift.SeniorEverDayOpen:
                AdManager.instance.curAd.OnEvent("gaoji_main_close");
                break;
            case GlobalConfig.SeniorGift.SeniorImposLevel:
                AdManager.instance.curAd.OnEvent("gaoji_hardfail1_close");
                break;
            case GlobalConfig.SeniorGift.SeniorImposSettle:
                AdManager.instance.curAd.OnEvent("gaoji_hardfail2_close");
                break;
            // SeniorShopredient sends a show event in Start but sends no close event here.
            case GlobalConfig.SeniorGift.SeniorShopredient:
                break;
            default:
                break;
        }
        OnDestroy();
    }
    public void Buy()
    {
        SoundManger.instance.PlayClickSound();
        // Plays the click sound, then passes the IapInfo cached in Start to IapManager to begin
        // purchasing.
        IapManager.instance.InPurchasing(_seniorIap);
    }


    public void OnSetActiveFalse()
    {
        OnDestroy();
    }
}
