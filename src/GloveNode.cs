/*
 * Shows one glove in the garage and handles its click. An owned glove is selected; an unowned one
 * is bought if the player has enough gold, and otherwise a gold purchase window is opened for the
 * shortfall. Init reads the glove config and the player's owned list to set the icons, lock, price
 * and red dot, and stores the id that the click handler uses. After a selection or purchase,
 * GloveInfos is asked to refresh.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class GloveNode : MonoBehaviour
{
	public Button Btn;
	public Text txtGlovePrice;
	public Image imgSelect;
	public Image imgGloveLock;
	public Image imgGloveIcon;
	public Image imgGloveBoughtIcon;
	public Image imgPriceBg;
    public GameObject redDot;
    public Sprite[] gloveSprites;
	private int infoid;

	void Start ()
	{

	}

	public void Init(int id)
	{
		infoid = id;
		GloveCfgInfo cfg = GloveManager.instance.GetGloveInfo(id);

		// The selection frame shows only for the glove the player currently has equipped.
		imgSelect.gameObject.SetActive(PlayerData.instance.curUseGlove == cfg.id);

		GloveCfgInfo boughtGlove = PlayerData.instance.GetBoughtGlove(cfg.id);
		if(boughtGlove == null)
		{
            // gloveSprites is indexed by id - 1, so glove ids are taken as starting at 1. Unowned
            // gloves use the plain icon under the lock; owned gloves use the bought icon.
            imgGloveIcon.sprite = gloveSprites[id-1];
            imgGloveBoughtIcon.gameObject.SetActive(false);
            imgGloveIcon.gameObject.SetActive(true);
			imgGloveLock.gameObject.SetActive(true);
            // Red dot only for a glove that is not owned and is affordable.
            redDot.SetActive((PlayerData.instance.gold >= cfg.price));
        }
		else
		{
            imgGloveBoughtIcon.sprite = gloveSprites[id - 1];
            imgGloveBoughtIcon.gameObject.SetActive(true);
			imgGloveIcon.gameObject.SetActive(false);
			imgGloveLock.gameObject.SetActive(false);
            redDot.SetActive(false);
		}

		txtGlovePrice.text = cfg.price + "";
        // The price text and its background appear only while the glove is unowned.
        txtGlovePrice.gameObject.SetActive(boughtGlove == null);
        imgPriceBg.gameObject.SetActive(boughtGlove == null);
        Btn.onClick.AddListener(OnEnterItem);
	}

    void OnEnterItem()
    {
        GaragePanel.instance.PlayClickSound();
        GloveCfgInfo cfg = GloveManager.instance.GetGloveInfo(infoid);
        if(cfg == null)
        {
            return;
        }

        GloveCfgInfo boughtGlove = PlayerData.instance.GetBoughtGlove(infoid);
        // An owned glove is simply equipped, and gold does not change.
        if (boughtGlove != null)
		{
            PlayerData.instance.curUseGlove = infoid;
            GloveInfos.instance.RefreshGloveInfos();
            return;
		}
      
        if ( PlayerData.instance.gold >= cfg.price ) 
        {
            GaragePanel.instance.PlayUnLockSound();
            // The purchase is reported to the ad manager with quantity 1, recorded and equipped.
            // Gold is deducted and saved only after the refresh call.
            AdManager.instance.curAd.Buy(cfg.name,1,cfg.price);
            PlayerData.instance.BuyGlove(cfg);
            PlayerData.instance.curUseGlove = cfg.id;
            GloveInfos.instance.RefreshGloveInfos();

            //货币减少处理
            PlayerData.instance.gold -= cfg.price;
            PlayerData.instance.Save();
        }
        else
        {
            //金币不足
            int needGold = cfg.price - PlayerData.instance.gold;
            IapInfo iapinfo = IapManager.instance.GetIapInfoWithNeedGold(needGold);
            ClientCore.WPanelInterface panel_interface = ClientCore.TSingleton<ClientCore.UIManagerT>.
                Singleton.ShowWindow("BuyCarNeedGoldWindowPanel");
            panel_interface.GetGameObject().GetComponent<UICommonWnd>().ShowBuyGold(
                "￥ " + iapinfo.price, "购买  "+ iapinfo.gold,
                delegate
                {
                    // These fields are set before the store purchase begins, recording that a
                    // garage glove purchase was started and which glove it was for.
                    PlayerData.instance.garageBuyGloveKey = true;
                    PlayerData.instance.garageBuyGloveId = infoid;
                    IapManager.instance.InPurchasing(iapinfo);
                },
                delegate
                {

                }
                );
        }
    }
}
