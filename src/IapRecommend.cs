/*
 * A window that shows the one promotion offer IapManager supplies, with its old and new price and
 * its gold or diamond reward. It closes itself when there is no offer. Start sets the no-ads
 * marker from two ad-manager checks before filling in the offer.
 */
using UnityEngine;
using UnityEngine.UI;

public class IapRecommend : WWindow
{
    public Text txtPrice;
    public Text txtOldPrice;
    public Text txtGetGold;
    public Text txtGetDiamond;
    public Image iapBg;
    public GameObject goldObj, diamondObj;
    public GameObject Noad;

    private IapInfo _iapInfo;

    public static IapRecommend instance
    {
        get { return TSingletonn<IapRecommend>.Instance; }
    }

    public Sprite[] PromotionIapSprites;
    void Start()
    {
        // The marker shows only when both checks return true.
        if (LorroFenAdManager.Instance.IsShowAdTip() && LorroFenAdManager.Instance.CanShowSwich("removead"))
        {
            Noad.SetActive(true);
        }
        else
        {
            Noad.SetActive(false);
        }
        ShowRecommenIap();
    }

    public void ShowRecommenIap()
    {
        IapInfo info = IapManager.instance.GetPromotionIapInfo();
        
        // With no promotion available the window closes at once and _iapInfo stays unset.
        if (info != null)
        {
            _iapInfo = info;

            if( info.id >= 11 && info.id <= 13) {

                //默认是进阶礼包
                iapBg.sprite = PromotionIapSprites[0];
            }else if( info.id >= 14 && info.id <= 16){
            
                //促销礼包
                iapBg.sprite = PromotionIapSprites[1];
            }

            // Gold takes precedence. If both are zero, neither reward object is toggled and both
            // keep their scene state.
            if (_iapInfo.gold != 0)
            {
                goldObj.SetActive(true);
                diamondObj.SetActive(false);
                txtGetGold.text = _iapInfo.gold + "";
            }
            else if (_iapInfo.diamond != 0)
            {
                goldObj.SetActive(false);
                diamondObj.SetActive(true);
                txtGetDiamond.text = _iapInfo.diamond + "";
            }

			txtOldPrice.text = "￥ " + _iapInfo.oldPrice;
			txtPrice.text = "￥ " +_iapInfo.price;
        }
        else
        {
            OnSetActiveFalse();
        }
    }

    public void OnClose()
    {
        SoundManger.instance.PlayClickSound();
        // The window closes first, and then the close is reported with the offer id.
        OnDestroy();

        IapManager.instance.GAPackage(_iapInfo.id, "Close", "Player");
    }

    public void OnEnterIap()
    {
        SoundManger.instance.PlayClickSound();
        // The flag is set before InPurchasing, so purchase handling can tell this buy came from
        // the recommendation window.
        PlayerData.instance.isRecommontBuy = true;

        IapManager.instance.InPurchasing(_iapInfo);
    }

    public void OnSetActiveFalse()
    {
        OnDestroy();
    }
}
