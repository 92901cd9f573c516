/*
 * A single lazily created PlayerData holds the player's state. The private constructor reads every
 * kept value from PlayerPrefs, falling back to a default when the key is absent. Each kept
 * property's setter updates its field and its PlayerPrefs entry together. The bought bikes, gloves
 * and special marks are LitJson lists, and the whole list is serialized again whenever one is
 * added. Upgrade levels changed in place on a bike reach PlayerPrefs only when Save or Buy
 * serializes the bike list again, and Save is what calls PlayerPrefs.Save.
 */
using System;
using System.Collections.Generic;
using LitJson;
using UnityEngine;

/// <summary>
/// The player's state. Progress, money and purchases are kept in PlayerPrefs under
/// "PlayerData.&lt;member&gt;" as they change (the bought bikes, gloves and special marks as JSON
/// lists) and Save writes them to disk. Flags that only live through one session (entering the
/// menus, the bike of this run, revives, a purchase under way) are plain fields and start cleared.
/// </summary>
public class PlayerData
{
    /// <summary>
    /// Every key this class builds through SetInt, SetBool, SetTime, GetBool, GetTime or the direct
    /// PlayerPrefs calls starts with this prefix; the static key names below are plain strings
    /// without it.
    /// </summary>
    private const string KEY = "PlayerData.";

    // PlayerPrefs keys of the claim times of the free-coin steps (written by GradeFreeCoins).
    public static string Gift_FreeCoinOne = "Gift_FreeCoinOne";
    public static string Gift_FreeCoinTwo = "Gift_FreeCoinTwo";
    public static string Gift_FreeCoinThree = "Gift_FreeCoinThree";
    public static string Gift_FreeCoinFour = "Gift_FreeCoinFour";

    // PlayerPrefs keys of the last test drive of bikes 5, 9 and 10, and their cool-downs in seconds.
    public static string Feichi_Interval_Time = "Feichi_Interval_Time";
    public static string Liexing_Interval_Time = "Liexing_Interval_Time";
    public static string Chishuan_Interval_Time = "Chishuan_Interval_Time";
    public static int FeichiIntervalTime = 1800;
    public static int LiexingIntervalTime = 3600;
    public static int ChishuanIntervalTime = 7200;

    /// <summary>
    /// Set on the first read of instance and cleared only by Reload; PlayerData is a plain class,
    /// not a MonoBehaviour, so scene loads do not affect it.
    /// </summary>
    private static PlayerData _instance;

    public static PlayerData instance
    {
        get
        {
            if (_instance == null)
            {
                // Running the constructor here reads every kept key from PlayerPrefs once; later
                // reads use the cached fields.
                _instance = new PlayerData();
            }
            return _instance;
        }
    }

    /// <summary>
    /// Test hook: drops the state in memory, so the next access reads PlayerPrefs again as a new
    /// start does.
    /// </summary>
    public static void Reload()
    {
        // The next instance rebuilds everything from PlayerPrefs. Setters have already written
        // their keys, so those values come back; session fields reset, and bike upgrades not yet
        // written by Save or Buy are lost.
        _instance = null;
    }

    #region session
    /// <summary>
    /// Session fields are never written to PlayerPrefs; a new instance starts them at false, 0 or
    /// null.
    /// </summary>
    public bool enterGame;
    public bool enterGarage;
    public bool UseFreeBike;
    public bool hasADReward;
    public bool onLuckyTask;
    public bool startLevel;
    public bool isReturnByMain;
    public bool haveBuyByMarket;
    public int reviveCount;
    public int diamodReviveCount;
    public bool diffcult;
    public bool impossible;
    public GameObject curPreviewMotor;
    public bool showgoldPackage;

    // Set before a purchase starts; IapManager.InPurchasCallBack finishes or clears them.
    public bool garageBuyGloveKey;
    public int garageBuyGloveId;
    public bool lvModelIapGetkey;
    public bool hudIsBuyingDiamond;
    public bool isGoldPackageBuy;
    public bool isRecommontBuy;
    public bool isUseRedemptionCodeCallbackSucc;

    /// <summary>
    /// The glove the piggy bank sells.
    /// </summary>
    public int GloveIdTwo = 4;
    #endregion

    #region kept
    /// <summary>
    /// Backing fields of the kept values. Each one changes only through its property setter, which
    /// also writes its key, so field and PlayerPrefs stay equal; _lastUnlockLevel has no setter and
    /// changes only in UnlockLevel.
    /// </summary>
    private int _gold, _diamond, _playerExp, _curLevel, _lastLevelType, _lastMuiltPlayerlevel, _lastSpecilLevel;
    private int _curUseVehicle, _curUseGlove, _unlockMotorKey, _addMotorLife, _maxSpeed, _totalOvertake;
    private int _totalContinues, _comboWinCount, _luckyMotorId, _luckyLevelId, _luckyMultiple, _lastUnlockLevel;
    private float _bestDistance, _timetrialBestDistance;
    private string _playerName;
    private bool _newBie, _newBieBuyMotor, _noviceIap, _noAds, _canRate, _guideOverTake, _guideToUpAttribute;
    private bool _haveUpBikeAttribute, _firstLuckyTask, _buyDailyBike;
    private bool _piggyOne, _piggyTwo, _piggyThree, _piggyFour, _piggyFive, _piggySix;
    private DateTime _luckyTaskTime, _takePiggyBikeTime, _functionPackageTime;
    /// <summary>
    /// _vehicles holds the VehicleInfo entries made by Buy; _gloves holds the GloveCfgInfo objects
    /// passed to BuyGlove; _specilMarks holds packed special-mode marks.
    /// </summary>
    private List<VehicleInfo> _vehicles;
    private List<GloveCfgInfo> _gloves;
    private List<int> _specilMarks;

    /// <summary>
    /// Each setter writes its key even when the value is unchanged, and no setter checks its range,
    /// so a negative gold value would be kept as given.
    /// </summary>
    public int gold { get { return _gold; } set { _gold = value; SetInt("gold", value); } }
    public int diamond { get { return _diamond; } set { _diamond = value; SetInt("diamond", value); } }
    public int playerExp { get { return _playerExp; } set { _playerExp = value; SetInt("playerExp", value); } }
    /// <summary>
    /// Strings and floats skip the Set helpers and call PlayerPrefs with the prefix added by hand.
    /// </summary>
    public string playerName { get { return _playerName; } set { _playerName = value; PlayerPrefs.SetString(KEY + "playerName", value); } }
    public bool newBie { get { return _newBie; } set { _newBie = value; SetBool("newBie", value); } }
    public bool newBieBuyMotor { get { return _newBieBuyMotor; } set { _newBieBuyMotor = value; SetBool("newBieBuyMotor", value); } }
    public bool noviceIap { get { return _noviceIap; } set { _noviceIap = value; SetBool("noviceIap", value); } }
    public bool noAds { get { return _noAds; } set { _noAds = value; SetBool("noAds", value); } }
    public bool canRate { get { return _canRate; } set { _canRate = value; SetBool("canRate", value); } }
    public bool guideOverTake { get { return _guideOverTake; } set { _guideOverTake = value; SetBool("guideOverTake", value); } }
    public bool guideToUpAttribute { get { return _guideToUpAttribute; } set { _guideToUpAttribute = value; SetBool("guideToUpAttribute", value); } }
    public bool haveUpBikeAttribute { get { return _haveUpBikeAttribute; } set { _haveUpBikeAttribute = value; SetBool("haveUpBikeAttribute", value); } }

    /// <summary>
    /// The career group chosen in the level list (groups start at 1, the tutorial).
    /// </summary>
    public int curLevel { get { return _curLevel; } set { _curLevel = value; SetInt("curLevel", value); } }

    /// <summary>
    /// The game mode chosen: 0 career, 1031 online, else the group of a special mode.
    /// </summary>
    public int lastLevelType { get { return _lastLevelType; } set { _lastLevelType = value; SetInt("lastLevelType", value); } }
    /// <summary>
    /// Defaults to 11 when the key was never written (see the constructor).
    /// </summary>
    public int lastMuiltPlayerlevel { get { return _lastMuiltPlayerlevel; } set { _lastMuiltPlayerlevel = value; SetInt("lastMuiltPlayerlevel", value); } }

    /// <summary>
    /// Way, scene and time of the special mode packed as way*100 + scene*10 + time.
    /// </summary>
    public int lastSpecilLevel { get { return _lastSpecilLevel; } set { _lastSpecilLevel = value; SetInt("lastSpecilLevel", value); } }
    /// <summary>
    /// Holds a bike id; curVehicle resolves it against the bought bikes.
    /// </summary>
    public int curUseVehicle { get { return _curUseVehicle; } set { _curUseVehicle = value; SetInt("curUseVehicle", value); } }
    public int curUseGlove { get { return _curUseGlove; } set { _curUseGlove = value; SetInt("curUseGlove", value); } }
    public int unlockMotorKey { get { return _unlockMotorKey; } set { _unlockMotorKey = value; SetInt("unlockMotorKey", value); } }
    public int addMotorLife { get { return _addMotorLife; } set { _addMotorLife = value; SetInt("addMotorLife", value); } }
    public int maxSpeed { get { return _maxSpeed; } set { _maxSpeed = value; SetInt("maxSpeed", value); } }
    public float bestDistance { get { return _bestDistance; } set { _bestDistance = value; PlayerPrefs.SetFloat(KEY + "bestDistance", value); } }
    public float timetrialBestDistance { get { return _timetrialBestDistance; } set { _timetrialBestDistance = value; PlayerPrefs.SetFloat(KEY + "timetrialBestDistance", value); } }
    public int totalOvertake { get { return _totalOvertake; } set { _totalOvertake = value; SetInt("totalOvertake", value); } }
    public int totalContinues { get { return _totalContinues; } set { _totalContinues = value; SetInt("totalContinues", value); } }
    public int comboWinCount { get { return _comboWinCount; } set { _comboWinCount = value; SetInt("comboWinCount", value); } }
    public bool firstLuckyTask { get { return _firstLuckyTask; } set { _firstLuckyTask = value; SetBool("firstLuckyTask", value); } }
    public int luckyMotorId { get { return _luckyMotorId; } set { _luckyMotorId = value; SetInt("luckyMotorId", value); } }
    public int luckyLevelId { get { return _luckyLevelId; } set { _luckyLevelId = value; SetInt("luckyLevelId", value); } }
    public int luckyMultiple { get { return _luckyMultiple; } set { _luckyMultiple = value; SetInt("luckyMultiple", value); } }
    /// <summary>
    /// DateTime values go through SetTime, so they are stored as text and survive a restart with
    /// their DateTimeKind.
    /// </summary>
    public DateTime luckyTaskTime { get { return _luckyTaskTime; } set { _luckyTaskTime = value; SetTime("luckyTaskTime", value); } }
    public bool PiggyBankBuyOne { get { return _piggyOne; } set { _piggyOne = value; SetBool("PiggyBankBuyOne", value); } }
    public bool PiggyBankBuyTwo { get { return _piggyTwo; } set { _piggyTwo = value; SetBool("PiggyBankBuyTwo", value); } }
    public bool PiggyBankBuyThree { get { return _piggyThree; } set { _piggyThree = value; SetBool("PiggyBankBuyThree", value); } }
    public bool PiggyBankBuyFour { get { return _piggyFour; } set { _piggyFour = value; SetBool("PiggyBankBuyFour", value); } }
    public bool PiggyBankBuyFive { get { return _piggyFive; } set { _piggyFive = value; SetBool("PiggyBankBuyFive", value); } }
    public bool PiggyBankBuySix { get { return _piggySix; } set { _piggySix = value; SetBool("PiggyBankBuySix", value); } }
    public bool buyDailyBike { get { return _buyDailyBike; } set { _buyDailyBike = value; SetBool("buyDailyBike", value); } }
    public DateTime takePiggyBikeTime { get { return _takePiggyBikeTime; } set { _takePiggyBikeTime = value; SetTime("takePiggyBikeTime", value); } }
    public DateTime FunctionPackageTime { get { return _functionPackageTime; } set { _functionPackageTime = value; SetTime("FunctionPackageTime", value); } }
    #endregion

    /// <summary>
    /// A new player is a newbie with 2000 gold and 5 diamonds, owns bike 1 and rides it, and has
    /// the tutorial group 1, the one-way special mode on scene 1 at noon (mark 11) and one lucky
    /// multiple.
    /// </summary>
    private PlayerData()
    {
        // Each default applies only when the key is missing; a stored value, even 0, wins.
        _gold = PlayerPrefs.GetInt(KEY + "gold", 2000);
        _diamond = PlayerPrefs.GetInt(KEY + "diamond", 5);
        _playerExp = PlayerPrefs.GetInt(KEY + "playerExp", 0);
        _playerName = PlayerPrefs.GetString(KEY + "playerName", string.Empty);
        // Bools are stored as ints through GetBool/SetBool, so true and false read back as 1 and
        // 0.
        _newBie = GetBool("newBie", true);
        _newBieBuyMotor = GetBool("newBieBuyMotor", false);
        _noviceIap = GetBool("noviceIap", false);
        _noAds = GetBool("noAds", false);
        _canRate = GetBool("canRate", true);
        _guideOverTake = GetBool("guideOverTake", false);
        _guideToUpAttribute = GetBool("guideToUpAttribute", false);
        _haveUpBikeAttribute = GetBool("haveUpBikeAttribute", false);
        _curLevel = PlayerPrefs.GetInt(KEY + "curLevel", 1);
        _lastLevelType = PlayerPrefs.GetInt(KEY + "lastLevelType", 0);
        // The same defaults as a new player's: online level 11 and special level 111, which
        // unpacks as way 1, scene 1, time 1.
        _lastMuiltPlayerlevel = PlayerPrefs.GetInt(KEY + "lastMuiltPlayerlevel", 11);
        _lastSpecilLevel = PlayerPrefs.GetInt(KEY + "lastSpecilLevel", 111);
        _curUseVehicle = PlayerPrefs.GetInt(KEY + "curUseVehicle", 1);
        _curUseGlove = PlayerPrefs.GetInt(KEY + "curUseGlove", 0);
        _unlockMotorKey = PlayerPrefs.GetInt(KEY + "unlockMotorKey", 0);
        _addMotorLife = PlayerPrefs.GetInt(KEY + "addMotorLife", 0);
        _maxSpeed = PlayerPrefs.GetInt(KEY + "maxSpeed", 0);
        _bestDistance = PlayerPrefs.GetFloat(KEY + "bestDistance", 0f);
        _timetrialBestDistance = PlayerPrefs.GetFloat(KEY + "timetrialBestDistance", 0f);
        _totalOvertake = PlayerPrefs.GetInt(KEY + "totalOvertake", 0);
        _totalContinues = PlayerPrefs.GetInt(KEY + "totalContinues", 0);
        _comboWinCount = PlayerPrefs.GetInt(KEY + "comboWinCount", 0);
        _firstLuckyTask = GetBool("firstLuckyTask", true);
        _luckyMotorId = PlayerPrefs.GetInt(KEY + "luckyMotorId", 0);
        _luckyLevelId = PlayerPrefs.GetInt(KEY + "luckyLevelId", 0);
        _luckyMultiple = PlayerPrefs.GetInt(KEY + "luckyMultiple", 1);
        // A missing time reads as DateTime.MinValue (see GetTime).
        _luckyTaskTime = GetTime("luckyTaskTime");
        _piggyOne = GetBool("PiggyBankBuyOne", false);
        _piggyTwo = GetBool("PiggyBankBuyTwo", false);
        _piggyThree = GetBool("PiggyBankBuyThree", false);
        _piggyFour = GetBool("PiggyBankBuyFour", false);
        _piggyFive = GetBool("PiggyBankBuyFive", false);
        _piggySix = GetBool("PiggyBankBuySix", false);
        _buyDailyBike = GetBool("buyDailyBike", false);
        _takePiggyBikeTime = GetTime("takePiggyBikeTime");
        _functionPackageTime = GetTime("FunctionPackageTime");
        // Only group 1 is open on a new install.
        _lastUnlockLevel = PlayerPrefs.GetInt(KEY + "lastUnlockLevel", 1);
        // A new player's bike list is one entry: bike 1 with three upgrade levels at 0.
        _vehicles = JsonMapper.ToObject<List<VehicleInfo>>(PlayerPrefs.GetString(KEY + "vehicles", "[{\"id\":1,\"attrLevel\":[0,0,0]}]"));
        // No gloves are owned by default.
        _gloves = JsonMapper.ToObject<List<GloveCfgInfo>>(PlayerPrefs.GetString(KEY + "gloves", "[]"));
        // Mark 11 is unlocked by default, so IsUnlockSpecilMark(11) is true for a new player.
        _specilMarks = JsonMapper.ToObject<List<int>>(PlayerPrefs.GetString(KEY + "specilMarks", "[11]"));
    }

    /// <summary>
    /// The bought bike in use, or null.
    /// </summary>
    public VehicleInfo curVehicle
    {
        // Null when curUseVehicle names a bike that is not in the bought list.
        get { return GetBoughtVehicle(curUseVehicle); }
    }

    /// <summary>
    /// Adds the bike to the bought ones, at upgrade level 0; a bike already owned stays as it is.
    /// </summary>
    public void Buy(VehicleCfgInfo cfg)
    {
        // Looks the id up first, so the list never holds two entries with the same id.
        if (GetBoughtVehicle(cfg.id) == null)
        {
            // Only id is set here; attrLevel keeps whatever VehicleInfo starts it with.
            VehicleInfo info = new VehicleInfo();
            info.id = cfg.id;
            _vehicles.Add(info);
            // The whole list is serialized to the key at once; the disk write waits for
            // PlayerPrefs.Save.
            PlayerPrefs.SetString(KEY + "vehicles", JsonMapper.ToJson(_vehicles));
        }
    }

    /// <summary>
    /// Linear search returning the stored entry itself, so edits on it change _vehicles directly
    /// and are kept only after Save serializes the list.
    /// </summary>
    public VehicleInfo GetBoughtVehicle(int id)
    {
        for (int i = 0; i < _vehicles.Count; i++)
        {
            if (_vehicles[i].id == id)
            {
                return _vehicles[i];
            }
        }
        return null;
    }

    public void BuyGlove(GloveCfgInfo cfg)
    {
        if (GetBoughtGlove(cfg.id) == null)
        {
            // Stores the config object passed in; its fields are serialized with the list.
            _gloves.Add(cfg);
            PlayerPrefs.SetString(KEY + "gloves", JsonMapper.ToJson(_gloves));
        }
    }

    /// <summary>
    /// Linear search; returns the first glove with this id, or null.
    /// </summary>
    public GloveCfgInfo GetBoughtGlove(int id)
    {
        for (int i = 0; i < _gloves.Count; i++)
        {
            if (_gloves[i].id == id)
            {
                return _gloves[i];
            }
        }
        return null;
    }

    /// <summary>
    /// Opens the career group; the highest group opened is kept.
    /// </summary>
    public void UnlockLevel(int group)
    {
        // Lower or equal groups are ignored: with group 5 open, UnlockLevel(3) changes nothing and
        // UnlockLevel(6) raises it to 6.
        if (group > _lastUnlockLevel)
        {
            _lastUnlockLevel = group;
            SetInt("lastUnlockLevel", group);
        }
    }

    /// <summary>
    /// The highest career group open to the player; every group up to it is open.
    /// </summary>
    public int GetLastUnlockLevel()
    {
        return _lastUnlockLevel;
    }

    public bool IsUnlockSpecilMark(int mark)
    {
        // Plain List.Contains over the packed marks.
        return _specilMarks.Contains(mark);
    }

    public void UnlockSpecilMark(int mark)
    {
        // A mark already present is not added again, so the list stays free of duplicates.
        if (!_specilMarks.Contains(mark))
        {
            _specilMarks.Add(mark);
            PlayerPrefs.SetString(KEY + "specilMarks", JsonMapper.ToJson(_specilMarks));
        }
    }

    /// <summary>
    /// Writes the bought bikes again (their upgrade levels change in place) and saves PlayerPrefs
    /// to disk.
    /// </summary>
    public void Save()
    {
        // Bike upgrades change in place without a setter, so the list is serialized again here;
        // gloves and marks were already written when they were added.
        PlayerPrefs.SetString(KEY + "vehicles", JsonMapper.ToJson(_vehicles));
        // Flushes every pending PlayerPrefs write, including keys set by other classes.
        PlayerPrefs.Save();
    }

    private static void SetInt(string name, int value)
    {
        PlayerPrefs.SetInt(KEY + name, value);
    }

    private static void SetBool(string name, bool value)
    {
        // true is stored as 1 and false as 0.
        PlayerPrefs.SetInt(KEY + name, value ? 1 : 0);
    }

    private static bool GetBool(string name, bool def)
    {
        // Only a stored 1 reads as true; any other stored int, such as 2, reads as false.
        return PlayerPrefs.GetInt(KEY + name, def ? 1 : 0) == 1;
    }

    private static void SetTime(string name, DateTime value)
    {
        // ToBinary packs ticks and DateTimeKind into one long, written as decimal text.
        PlayerPrefs.SetString(KEY + name, value.ToBinary().ToString());
    }

    private static DateTime GetTime(string name)
    {
        string text = PlayerPrefs.GetString(KEY + name, string.Empty);
        // An empty or missing string gives DateTime.MinValue; any other text is parsed as the long
        // from SetTime and unpacked with FromBinary.
        return text.Length > 0 ? DateTime.FromBinary(long.Parse(text)) : DateTime.MinValue;
    }
}
