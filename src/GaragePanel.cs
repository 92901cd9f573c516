using ClientCore;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The garage: the bike list (GarageNode children, ids 1, 2, ... in order), the preview of the bike
/// chosen, and the free-coin button. Play is open only for a bike the player owns. A bike not owned
/// shows its price and needed level and can be bought; the bike in use shows its three attribute
/// levels (speed, acceleration, handling) and what the next level of each costs.
/// </summary>
public class GaragePanel : MonoBehaviour
{
    static GaragePanel _instance;
    public static GaragePanel instance
    {
        get { return _instance; }
    }

    /// <summary>
    /// Set by the test-drive offer for the level it loads; the garage menu coming back ends it.
    /// </summary>
    public static bool IsTryUseCar;
    public static int TryUseCarId;

    public int _curId;
    public Button btnPlay;
    public Button btnFreeCoins;
    public Text txtFreeCoinsTime;
    public Text txtGold;
    public Button btnBuy;
    public Text txtNeedLevel;
    public Button btnUpSpeed;
    public Button btnUpAccel;
    public Button btnUpHandling;

    void Awake()
    {
        _instance = this;
        IsTryUseCar = false;
        btnFreeCoins.onClick.AddListener(OnFreeCoins);
    }

    void Start()
    {
        // The garage stays hidden until the menu opens it.
        if (UIController.controlState != UIControlState.Garage)
        {
            gameObject.SetActive(false);
        }
    }

    void Update()
    {
        CheckForFreeCoins();
        txtGold.text = PlayerData.instance.gold.ToString();
    }

    /// <summary>
    /// Selects bike id; an owned bike becomes the bike in use.
    /// </summary>
    public void Refresh(int id)
    {
        _curId = id;
        bool bought = PlayerData.instance.GetBoughtVehicle(id) != null;
        if (bought)
        {
            PlayerData.instance.curUseVehicle = id;
            PlayerData.instance.Save();
        }
        btnPlay.interactable = bought;

        GarageNode[] nodes = GetComponentsInChildren<GarageNode>(true);
        for (int i = 0; i < nodes.Length; i++)
        {
            // Init adds its click listener again, so the old one goes first.
            nodes[i].Btn.onClick.RemoveAllListeners();
            nodes[i].Init(i + 1);
        }
        ShowBikeInfo(VehicleManager.instance.GetVehicleInfo(id), PlayerData.instance.GetBoughtVehicle(id));
    }

    /// <summary>
    /// Price and needed level of a bike not owned (Buy on), or each attribute's level and the cost
    /// of the next one of a bike owned (its Upgrade off at the top level).
    /// </summary>
    void ShowBikeInfo(VehicleCfgInfo cfg, VehicleInfo info)
    {
        btnBuy.gameObject.SetActive(info == null);
        btnBuy.GetComponent<Text>().text = cfg.gold.ToString();
        txtNeedLevel.gameObject.SetActive(info == null);
        txtNeedLevel.text = "Lv." + cfg.level;
        Button[] ups = { btnUpSpeed, btnUpAccel, btnUpHandling };
        for (int i = 0; i < ups.Length; i++)
        {
            ups[i].gameObject.SetActive(info != null);
            if (info != null)
            {
                VehicleLevelUpInfo next = VehicleManager.instance.GetLevelUpInfo(cfg.id, info.attrLevel[i] + 1);
                ups[i].interactable = next != null;
                ups[i].GetComponent<Text>().text = info.attrLevel[i] + "/" + cfg.maxLevelAttr[i] + (next != null ? "  " + next.consumeGold[i] : "");
            }
        }
    }

    /// <summary>
    /// Buys the bike selected, as a glove is bought: refused below the bike's player level; short
    /// of gold, the gold pack offer. The bike bought becomes the bike in use.
    /// </summary>
    public void OnBuy()
    {
        PlayClickSound();
        VehicleCfgInfo cfg = VehicleManager.instance.GetVehicleInfo(_curId);
        if (PlayerExpManager.instance.GetPlayerLever() < cfg.level)
        {
            return;
        }
        if (PlayerData.instance.gold >= cfg.gold)
        {
            PlayUnLockSound();
            AdManager.instance.curAd.Buy(cfg.name, 1, cfg.gold);
            PlayerData.instance.Buy(cfg);
            PlayerData.instance.gold -= cfg.gold;
            Refresh(cfg.id);
        }
        else
        {
            ShowBuyGold(cfg.gold - PlayerData.instance.gold);
        }
    }

    /// <summary>
    /// Raises attribute attr (0 speed, 1 acceleration, 2 handling) of the bike in use one level for
    /// the gold the VehicleLevelUp table asks; nothing past the top level; short of gold, the gold
    /// pack offer.
    /// </summary>
    public void OnUpgrade(int attr)
    {
        PlayClickSound();
        VehicleInfo info = PlayerData.instance.curVehicle;
        VehicleLevelUpInfo next = VehicleManager.instance.GetLevelUpInfo(info.id, info.attrLevel[attr] + 1);
        if (next == null)
        {
            return;
        }
        int cost = next.consumeGold[attr];
        if (PlayerData.instance.gold >= cost)
        {
            PlayerData.instance.gold -= cost;
            info.attrLevel[attr]++;
            PlayerData.instance.haveUpBikeAttribute = true;
            PlayerData.instance.Save();
            Refresh(info.id);
        }
        else
        {
            ShowBuyGold(cost - PlayerData.instance.gold);
        }
    }

    /// <summary>
    /// Offers the cheapest gold pack covering needGold, as GloveNode does.
    /// </summary>
    void ShowBuyGold(int needGold)
    {
        IapInfo iapinfo = IapManager.instance.GetIapInfoWithNeedGold(needGold);
        WPanelInterface panel = TSingleton<UIManagerT>.Singleton.ShowWindow("BuyCarNeedGoldWindowPanel");
        panel.GetGameObject().GetComponent<UICommonWnd>().ShowBuyGold("￥ " + iapinfo.price, "购买  " + iapinfo.gold,
            delegate { IapManager.instance.InPurchasing(iapinfo); }, delegate { });
    }

    /// <summary>
    /// Replaces the preview model with the bike of cfg.
    /// </summary>
    public void LoadMotor(VehicleCfgInfo cfg)
    {
        if (PlayerData.instance.curPreviewMotor != null)
        {
            Destroy(PlayerData.instance.curPreviewMotor);
        }
        PlayerData.instance.curPreviewMotor = VehicleManager.instance.LoadPreviewModel(cfg, new Vector3(0f, 120f, 0f));
    }

    public void PlayClickSound()
    {
        SoundManger.instance.PlayClickSound();
    }

    public void PlayUnLockSound()
    {
        SoundManger.instance.PlaySealSound();
    }

    public void BackToMain()
    {
        gameObject.SetActive(false);
    }

    public void CheckForFreeCoins()
    {
        MainPanel.ShowFreeCoins(btnFreeCoins, txtFreeCoinsTime);
    }

    public void OnFreeCoins()
    {
        SoundManger.instance.PlayClickSound();
        TSingleton<UIManagerT>.Singleton.ShowWindow("FreeCoinsPanel");
    }
}
