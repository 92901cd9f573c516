/*
 * Window that offers the recommended gold package. On Start it fills the price, old price and gold
 * texts from IapManager, and it shows the no-ad marker only when both ad checks pass. If no
 * package is available, the window closes right away. Buying sets a flag on PlayerData and hands
 * the package to IapManager's purchase flow; closing logs a Close event for the package.
 */
using UnityEngine;
using UnityEngine.UI;

public class IapGoldPackage : WWindow
{
    public static IapGoldPackage instance
    {
        get
        {
            return TSingletonn<IapGoldPackage>.Instance;
        }
    }

    IapInfo _iapInfo = null;

    public Text txtPrice = null;
    public Text txtOldPrice = null;
    public Text txtGetGold = null;
    public GameObject Noad;
    void Start()
    {
        ShowRecommenIap();

        if (LorroFenAdManager.Instance.IsShowAdTip() && LorroFenAdManager.Instance.CanShowSwich("removead"))
        {
            Noad.SetActive(true);
        }
        else
        {
            Noad.SetActive(false);
        }
    }

    public void ShowRecommenIap()
    {
        gameObject.SetActive(true);
        // showgoldPackage is cleared whenever the window is shown, even when no package is then
        // found.
        PlayerData.instance.showgoldPackage = false;
        IapInfo info = IapManager.instance.GetGoldPackageIapInfo();
        if (info != null)
        {
            _iapInfo = info;
            txtGetGold.text = (_iapInfo.gold) + "";
            txtOldPrice.text = "￥ " + _iapInfo.oldPrice;
            txtPrice.text = "￥ " + _iapInfo.price;
        }
        else
        {
            OnSetActiveFalse();
            return;
        }
    }

    public void OnClose()
    {
        SoundManger.instance.PlayClickSound();
        OnDestroy();
        IapManager.instance.GAPackage(_iapInfo.id, "Close", "Player");
    }

    public void OnEnterIap()
    {
        SoundManger.instance.PlayClickSound();
        PlayerData.instance.isGoldPackageBuy = true;

        IapManager.instance.InPurchasing(_iapInfo);
    }

    public void OnSetActiveFalse()
    {
        OnDestroy();
    }
}
