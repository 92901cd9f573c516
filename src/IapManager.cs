using System;
using System.Collections.Generic;
using ClientCore;
using UnityEngine;

/// <summary>
/// The in-app products (Cfg/Iap, one header line; columns in IapInfo's order) and their purchase:
/// InPurchasing pays through the SDK, whose answer comes back to InPurchasCallBack.
/// </summary>
public class IapManager
{
    /// <summary>
    /// Extra share of diamonds on the first purchase of packs 5 to 10 (as IapNode shows it).
    /// </summary>
    private static readonly float[] FIRST_BUY_BONUS = { 0.5f, 0.5f, 0.2f, 0.3f, 0.6f, 0.6f };

    private static IapManager _instance;

    private List<IapInfo> _iapInfos = new List<IapInfo>();

    public static IapManager instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new IapManager();
            }
            return _instance;
        }
    }

    private IapManager()
    {
        DataTable dt = TableFileReader.ReadTableFileFromRes("Cfg/Iap", true, 1);
        for (int i = 0; i < dt.rows.Count; i++)
        {
            IapInfo info = new IapInfo();
            int col = 0;
            info.id = dt.GetInt(i, col++);
            info.name = dt.GetString(i, col++);
            info.desc = dt.GetString(i, col++);
            info.price = dt.GetInt(i, col++);
            info.oldPrice = dt.GetInt(i, col++);
            info.type = dt.GetInt(i, col++);
            info.gold = dt.GetInt(i, col++);
            info.diamond = dt.GetInt(i, col++);
            info.addpercent = dt.GetInt(i, col++);
            info.hot = dt.GetInt(i, col++);
            info.value = dt.GetInt(i, col++);
            info.noads = dt.GetInt(i, col++);
            info.key = dt.GetInt(i, col++);
            info.life = dt.GetInt(i, col++);
            _iapInfos.Add(info);
        }
    }

    public IapInfo GetIapInfoFromID(int id)
    {
        for (int i = 0; i < _iapInfos.Count; i++)
        {
            if (_iapInfos[i].id == id)
            {
                return _iapInfos[i];
            }
        }
        return null;
    }

    /// <summary>
    /// The first promotion not bought yet, or null when all are.
    /// </summary>
    public IapInfo GetPromotionIapInfo()
    {
        for (int i = 0; i < _iapInfos.Count; i++)
        {
            if (_iapInfos[i].type == 3 && !IsBought(_iapInfos[i].id))
            {
                return _iapInfos[i];
            }
        }
        return null;
    }

    /// <summary>
    /// The gold package offer while it has not been bought, else null.
    /// </summary>
    public IapInfo GetGoldPackageIapInfo()
    {
        for (int i = 0; i < _iapInfos.Count; i++)
        {
            if (_iapInfos[i].type == 4 && !IsBought(_iapInfos[i].id))
            {
                return _iapInfos[i];
            }
        }
        return null;
    }

    public IapInfo GetAdvancedOneIapInfo()
    {
        return GetIapInfoFromID(42);
    }

    public IapInfo SeniiorGiftIapinfo()
    {
        return GetIapInfoFromID(44);
    }

    /// <summary>
    /// The cheapest gold pack giving at least needGold, else the biggest one.
    /// </summary>
    public IapInfo GetIapInfoWithNeedGold(int needGold)
    {
        return Cheapest(1, needGold, true);
    }

    /// <summary>
    /// The cheapest diamond pack giving at least needDiamond, else the biggest one.
    /// </summary>
    public IapInfo GetIapInfoWithNeedDiamond(int needDiamond)
    {
        return Cheapest(2, needDiamond, false);
    }

    private IapInfo Cheapest(int type, int need, bool isGold)
    {
        IapInfo best = null;
        IapInfo biggest = null;
        for (int i = 0; i < _iapInfos.Count; i++)
        {
            IapInfo info = _iapInfos[i];
            if (info.type != type)
            {
                continue;
            }
            int amount = isGold ? info.gold : info.diamond;
            if (amount >= need && (best == null || info.price < best.price))
            {
                best = info;
            }
            if (biggest == null || amount > (isGold ? biggest.gold : biggest.diamond))
            {
                biggest = info;
            }
        }
        return best != null ? best : biggest;
    }

    /// <summary>
    /// Reports a pack window's event (e.g. "Open", "Close") with where it came from.
    /// </summary>
    public void GAPackage(int id, string action, string from)
    {
        Dictionary<string, string> dic = new Dictionary<string, string>();
        dic.Add("id", id.ToString());
        dic.Add("action", action);
        dic.Add("from", from);
        AdManager.instance.curAd.OnEvent("GAPackage", dic);
    }

    public void InPurchasing(IapInfo info)
    {
        AdManager.instance.curAd.Pay(info.id.ToString(), info.name, info.desc, info.price);
    }

    /// <summary>
    /// The SDK's answer: fail grants nothing and drops what the purchase was for; otherwise the
    /// product is granted (succ: paid, so what the flags in PlayerData asked for is finished too;
    /// neither: a redemption code).
    /// </summary>
    public void InPurchasCallBack(int id, bool fail, bool succ)
    {
        PlayerData data = PlayerData.instance;
        IapInfo info = GetIapInfoFromID(id);
        if (fail || info == null)
        {
            data.garageBuyGloveKey = false;
            data.lvModelIapGetkey = false;
            data.hudIsBuyingDiamond = false;
            data.isGoldPackageBuy = false;
            data.isRecommontBuy = false;
            return;
        }

        Grant(info);
        data.isUseRedemptionCodeCallbackSucc = false;
        if (succ)
        {
            AdManager.instance.curAd.Buy(info.name, 1, info.price);
            FinishPurchase();
        }
        if (IapInfos.instance != null)
        {
            IapInfos.instance.CheckForButton();
        }
    }

    private void Grant(IapInfo info)
    {
        PlayerData data = PlayerData.instance;
        data.gold += info.gold;
        int diamond = info.diamond;
        string firstKey = GlobalConfig.FIRSTBUYBILLS + info.id;
        if (info.id >= 5 && info.id <= 10 && PlayerPrefs.GetInt(firstKey, 0) == 0)
        {
            diamond += Mathf.RoundToInt(info.diamond * FIRST_BUY_BONUS[info.id - 5]);
            PlayerPrefs.SetInt(firstKey, 1);
        }
        data.diamond += diamond;
        data.unlockMotorKey += info.key;
        data.addMotorLife += info.life;
        if (info.noads == 1)
        {
            data.noAds = true;
        }
        if (info.id == 29)
        {
            HolidayGiftManager.instance.TakeHoliDay(HolidayType.LiuyiYear, DateTime.Now.Year);
        }
        if (info.id == 42)
        {
            GameDataManager.HaveBuyAdvacanceOneGift = true;
        }
        else if (info.id == 43)
        {
            GameDataManager.HaveBuyAdvacanceTwoGift = true;
        }
        else if (info.id == 44)
        {
            GameDataManager.HaveBuySeniorGift = true;
        }
        PlayerPrefs.SetInt("IapBought" + info.id, 1);
        data.Save();
    }

    private bool IsBought(int id)
    {
        return PlayerPrefs.GetInt("IapBought" + id, 0) == 1;
    }

    /// <summary>
    /// Finishes what the purchase was started for: the garage's glove, the special mode's unlock,
    /// the HUD's diamond revive, and closes the one-time offer windows it was bought from.
    /// </summary>
    private void FinishPurchase()
    {
        PlayerData data = PlayerData.instance;
        if (data.garageBuyGloveKey)
        {
            data.garageBuyGloveKey = false;
            GloveCfgInfo cfg = GloveManager.instance.GetGloveInfo(data.garageBuyGloveId);
            if (cfg != null && data.GetBoughtGlove(cfg.id) == null && data.gold >= cfg.price)
            {
                AdManager.instance.curAd.Buy(cfg.name, 1, cfg.price);
                data.BuyGlove(cfg);
                data.curUseGlove = cfg.id;
                data.gold -= cfg.price;
                data.Save();
                if (GloveInfos.instance != null)
                {
                    GloveInfos.instance.RefreshGloveInfos();
                }
            }
        }
        if (data.lvModelIapGetkey)
        {
            data.lvModelIapGetkey = false;
            UnlockSpecialMode();
        }
        if (data.hudIsBuyingDiamond)
        {
            data.hudIsBuyingDiamond = false;
            if (UIManager.instance != null && UIManager.instance.hud != null)
            {
                UIManager.instance.hud.BuyDiamond();
            }
        }
        if (data.isGoldPackageBuy)
        {
            data.isGoldPackageBuy = false;
            IapGoldPackage window = UnityEngine.Object.FindObjectOfType<IapGoldPackage>();
            if (window != null)
            {
                window.OnSetActiveFalse();
            }
        }
        if (data.isRecommontBuy)
        {
            data.isRecommontBuy = false;
            IapRecommend window = UnityEngine.Object.FindObjectOfType<IapRecommend>();
            if (window != null)
            {
                window.OnSetActiveFalse();
            }
        }
    }

    /// <summary>
    /// Pays for the mode ShowSpecailLevelModel asked to unlock, as its UnlockMode does (gold at the
    /// required level, a motor key and gold below it), and moves its selection there.
    /// </summary>
    private void UnlockSpecialMode()
    {
        ShowSpecailLevelModel model = UnityEngine.Object.FindObjectOfType<ShowSpecailLevelModel>();
        if (model == null || model._unLockInfo == null)
        {
            return;
        }
        PlayerData data = PlayerData.instance;
        SpecialLevelModelInfo info = model._unLockInfo;
        bool levelReached = PlayerExpManager.instance.GetPlayerLever() >= info.level;
        if (data.gold >= info.gold && (levelReached || data.unlockMotorKey > 0))
        {
            data.gold -= info.gold;
            if (!levelReached)
            {
                data.unlockMotorKey--;
            }
            data.UnlockSpecilMark(info.mark);
            data.Save();
            model.IapCallRefresh();
        }
    }
}
