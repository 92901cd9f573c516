/*
 * Drives a special-level selection panel. It reads the last chosen mode from PlayerData as a
 * three-digit code, highlights the chosen direction, scene and time slots, shows lock, level and
 * gold badges, and saves the code back whenever an unlocked combination is shown. The public Swich
 * methods each change one choice and call RefreshModel, which redraws the panel. Choosing a locked
 * option goes to UnlockMode, which spends gold (plus a key when the level is too low) or opens a
 * purchase window. Unlocks are keyed by marks: 2 for the two-way mode and scene*10+time for a
 * scene's time slot. IapCallRefresh applies the last unlocked mark to the selection and redraws.
 */
using UnityEngine;
using UnityEngine.UI;
using ClientCore;

public class ShowSpecailLevelModel : MonoBehaviour
{
    [SerializeField] public Image danxiangIcon;
    [SerializeField] public Image shuangxiangIcon;
    [SerializeField] public Image sceneSp;
    [SerializeField] public Image timeSp;
    [SerializeField] public Transform[] sceneTransform;
    [SerializeField] public Transform[] timeTransform;
    [SerializeField] public Image[] imgLocks;
    [SerializeField] public Text[] txtneedLevels;
    [SerializeField] public Text[] needGolds;
    /// <summary>
    /// Info for the mark last passed to UnlockMode; IapCallRefresh reads its mark to decide which
    /// selection to change, so UnlockMode must have run first.
    /// </summary>
    public SpecialLevelModelInfo _unLockInfo;
    /// <summary>
    /// _wayType is 1 or 2; _sceneType and _timeType are 1-based and are used as array indices after
    /// subtracting one.
    /// </summary>
    private int _wayType = 1;
    private int _sceneType = 1;
    private int _timeType = 1;
    private int playerLevel;
    /// <summary>
    /// Scene type last laid out by PlaySceneTypeAnimation; it starts at 0, so the first
    /// RefreshModel always lays out the scene row.
    /// </summary>
    private int shownSceneType;

    public static ShowSpecailLevelModel instance
    {
        get
        {
            return TSingletonn<ShowSpecailLevelModel>.Instance;
        }
    }

    private void Start () 
    {
        // The saved code packs way, scene and time as hundreds, tens and units: 213 gives way 2,
        // scene 1, time 3.
        _wayType = PlayerData.instance.lastSpecilLevel / 100;
        _sceneType = PlayerData.instance.lastSpecilLevel % 100 / 10;
        _timeType = PlayerData.instance.lastSpecilLevel % 10;
        // The level is read only here, so a level gained while the panel is open is not seen by
        // the lock checks.
        playerLevel = PlayerExpManager.instance.GetPlayerLever();
        RefreshModel();
	}
    private void PlaySceneTypeAnimation()
    {
        float y;
        // The first layout has no earlier row height, so the selected item's own y becomes the
        // baseline; later layouts take it from index (shownSceneType+1)%4, e.g. shown scene 1
        // reads index 2.
        if (shownSceneType == 0)
        {
            y = this.sceneTransform[_sceneType - 1].position.y;
        }
               else
        {
            y = this.sceneTransform[(shownSceneType + 1) % 4].position.y;
        }

        // Reset all four items to normal size and the common baseline, undoing the lift and
        // enlargement of the previously selected item.
        for (int i = 0; i <= 3; i++)
        {
            this.sceneTransform[i].localScale = new Vector3(1f, 1f, 1f);
            this.sceneTransform[i].position = new Vector3(this.sceneTransform[i].position.x, y, this.sceneTransform[i].position.z);
        }
        // Slide the highlight sprite under the selected item, then raise that item to the sprite's
        // height and enlarge it slightly.
        this.sceneSp.transform.position = new Vector3(this.sceneTransform[_sceneType - 1].position.x, this.sceneSp.transform.position.y, this.sceneSp.transform.position.z);
        this.sceneTransform[_sceneType - 1].position = new Vector3(this.sceneTransform[_sceneType - 1].position.x, this.sceneSp.transform.position.y, this.sceneTransform[_sceneType - 1].position.z);
        this.sceneTransform[_sceneType - 1].localScale = new Vector3(1.05f, 1.05f, 1.05f);

        this.shownSceneType = _sceneType;
    }

    private void RefreshLockAndLevel()
    {
        // Slot 0 shows the two-way mode lock (mark 2); slots 1 to 3 show the current scene's time
        // locks, e.g. scene 2 slot 3 checks mark 23.
        for (int i = 0; i <= 3; i++)
        {
            int mark;
            if (i == 0)
            {
                mark = 2;
            }
            else
            {
                mark = _sceneType * 10 + i;
            }
            if (PlayerData.instance.IsUnlockSpecilMark(mark))
            {
                this.txtneedLevels[i].gameObject.SetActive(false);
                this.imgLocks[i].gameObject.SetActive(false);
                this.needGolds[i].gameObject.SetActive(false);
            }
            else
            {
                SpecialLevelModelInfo levelInfo = LevelManager.instance.GetSpcialLevelModelInfoWithMark(mark);
                // A locked slot shows its gold price if the player's level is high enough,
                // otherwise the required level after a localized label.
                if (playerLevel >= levelInfo.level)
                {
                    this.imgLocks[i].gameObject.SetActive(true);
                    this.txtneedLevels[i].gameObject.SetActive(false);
                    this.needGolds[i].gameObject.SetActive(true);
                    this.needGolds[i].text = levelInfo.gold + "";
                }
                else
                {
                    this.imgLocks[i].gameObject.SetActive(true);
                    this.needGolds[i].gameObject.SetActive(false);
                    this.txtneedLevels[i].gameObject.SetActive(true);

                    this.txtneedLevels[i].text = Language.instance.GetText(154) + levelInfo.level;
                }
            }
        }
    }

    private void RefreshModel()
    {
        RefreshLockAndLevel();
        bool alltimeLock = false;
        if (_wayType == 1)
        {
            this.danxiangIcon.color = Color.green;
            this.shuangxiangIcon.color = Color.white;
        }
        else
        {
            this.danxiangIcon.color = Color.white;
            this.shuangxiangIcon.color = Color.green;
        }
        // The scene row is re-laid out only when the scene actually changed.
        if (shownSceneType != _sceneType)
        {
            PlaySceneTypeAnimation();
        }
        int mark = _sceneType * 10 + _timeType;
        // Only an unlocked combination is shown and saved as the last selection.
        if (PlayerData.instance.IsUnlockSpecilMark(mark))
        {
            timeSp.gameObject.SetActive(true);
            timeSp.transform.position = timeTransform[_timeType - 1].transform.position;
            PlayerData.instance.lastSpecilLevel = _wayType * 100 + _sceneType * 10 + _timeType;
        }
        else
        {
            // If the selected time is locked for this scene, fall back to the first unlocked time
            // from 1 to 3; alltimeLock ends true only when the loop finishes without a break, and
            // then the time highlight is hidden and nothing is saved.
            for (int i = 1; i <= 3; i++)
            {
                mark = _sceneType * 10 + i;
                if (PlayerData.instance.IsUnlockSpecilMark(mark))
                {
                    _timeType = i;
                    timeSp.gameObject.SetActive(true);
                    timeSp.transform.position = timeTransform[_timeType - 1].transform.position;
                    PlayerData.instance.lastSpecilLevel = _wayType * 100 + _sceneType * 10 + _timeType;
                    alltimeLock = false;
                    break;
                }
                else
                {
                    alltimeLock = true;
                }
            }
        }

        if (alltimeLock)
        {
            this.timeSp.gameObject.SetActive(false);
        }
    }

    public void SwichWayType(int type)
    {

        // Two-way needs mark 2 to be unlocked; any other type is applied directly.
        if (_wayType != type)
        {
            if (type == 2)
            {
                if (PlayerData.instance.IsUnlockSpecilMark(type))
                {
                    this._wayType = type;
                    RefreshModel();
                }
                else
                {
                    //自适应的双向
                    UnlockMode(2);
                }
            }
            else
            {
                this._wayType = type;
                RefreshModel();
            }

        }
    }

    public void SwichSceneType(int type)
    {
        // No lock check here: RefreshModel then picks the first unlocked time for the new scene.
        if (_sceneType != type)
        {
            this._sceneType = type;
            RefreshModel();
        }
    }

    public void SwichTimeType(int type)
    {
        // A locked time slot starts the unlock flow instead of being selected.
        int mark = _sceneType * 10 + type;
        if (PlayerData.instance.IsUnlockSpecilMark(mark))
        {
            this._timeType = type;
            RefreshModel();
        }
        else
        {
            UnlockMode(mark);

        }
    }
    /// <summary>
    /// At the required level an unlock costs gold only; below it, it needs an unlock key plus gold;
    /// with no key it starts an in-app purchase. needGold is the shortfall, e.g. price 500 with 320
    /// owned gives 180, and it is used only in the branches where gold is short.
    /// </summary>
    void UnlockMode(int unluckid)
    {
        _unLockInfo = LevelManager.instance.GetSpcialLevelModelInfoWithMark(unluckid);
        int needGold = _unLockInfo.gold - PlayerData.instance.gold;
        if (playerLevel >= _unLockInfo.level)
        {

            if (PlayerData.instance.gold >= _unLockInfo.gold)
            {
                PlayerData.instance.gold -= _unLockInfo.gold;
                PlayerData.instance.UnlockSpecilMark(_unLockInfo.mark);
                PlayerData.instance.Save();
                // Applies the new mark to the current selection and redraws.
                IapCallRefresh();
            }
            else
            {
                BuyGold(needGold);
            }
        }
        else
        {
            if (PlayerData.instance.unlockMotorKey > 0)
            {

                if (PlayerData.instance.gold >= _unLockInfo.gold)
                {
                    PlayerData.instance.gold -= _unLockInfo.gold;
                    PlayerData.instance.unlockMotorKey--;
                    PlayerData.instance.UnlockSpecilMark(_unLockInfo.mark);
                    PlayerData.instance.Save();
                    IapCallRefresh();
                }
                else
                {
                    BuyGold(needGold);
                }
            }
            else
            {
                if (PlayerData.instance.gold >= _unLockInfo.gold)
                {
                    // With enough gold but no key, a fixed store item is bought instead of
                    // spending gold; lvModelIapGetkey is set before every purchase this class
                    // starts.
                    PlayerData.instance.lvModelIapGetkey = true;
                    IapManager.instance.InPurchasing(IapManager.instance.GetIapInfoFromID(23));
                }
                else
                {
                    // The offered purchase is chosen by the shortfall; the second callback is an
                    // empty cancel handler.
                    IapInfo iapInfo = IapManager.instance.GetIapInfoWithNeedGold(needGold);
                    WPanelInterface wp = TSingleton<UIManagerT>.Singleton.ShowWindow("BuyCarNeedGoldWindowPanel");
                    var go = wp.GetGameObject().GetComponent<UICommonWnd>();
                    go.ShowBuyCarNeedGold(needGold + " 金币", () =>
                    {
                        PlayerData.instance.lvModelIapGetkey = true;
                        IapManager.instance.InPurchasing(iapInfo);
                    }, () =>
                    {

                    });
                }
            }
        }
    }
    /// <summary>
    /// Shows the buy-gold window for a product chosen by the gold shortfall, with its price and
    /// gold amount as labels; confirming sets lvModelIapGetkey and starts the purchase.
    /// </summary>
    void BuyGold(int needGold)
    {
        IapInfo iapInfo = IapManager.instance.GetIapInfoWithNeedGold(needGold);
        WPanelInterface wp = TSingleton<UIManagerT>.Singleton.ShowWindow("BuyCarNeedGoldWindowPanel");
        var go = wp.GetGameObject().GetComponent<UICommonWnd>();
        go.ShowBuyGold("￥ " + iapInfo.price, "购买  " + iapInfo.gold, () =>
        {
            PlayerData.instance.lvModelIapGetkey = true;
            IapManager.instance.InPurchasing(iapInfo);
        }, () =>
        {

        });
    }

    public void IapCallRefresh()
    {
        // Mark 2 is the two-way mode; any other mark is scene*10+time, so 23 selects time 3.
        if (_unLockInfo.mark == 2)
        {
            this._wayType = 2;

        }
        else
        {
            _timeType = _unLockInfo.mark % 10;
        }
        RefreshModel();

    }

}
