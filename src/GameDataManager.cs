using System;
using UnityEngine;

/// <summary>
/// Counted offers and daily counts, kept in PlayerPrefs. The daily counts start again on the first
/// use of each new day: five free-reward steps, three video revives, three extra-time videos,
/// three test drives, one prize-wheel draw ("DrawCount"), one video spin of the lucky wheel
/// ("SpecialDrawCount"), three gas stations, five free store diamonds and two shows each of the
/// first upgrade pack and the senior pack after a hard loss.
/// </summary>
public static class GameDataManager
{
    private const string DAY = "GameDataDay";
    private const string FREE_REWARD = "FreeRewardCount";
    private const string RESURGENCE = "ResurgenceCount";
    private const string ADD_TIME = "AddTimeCount";
    private const string TEST_DRIVE = "TestDriveCount";
    private const string DRAW = "DrawCount";
    private const string SPECIAL_DRAW = "SpecialDrawCount";
    private const string GAS_STATION = "GasStationCount";
    private const string FREE_DOLLARS = "FreeDollarsCount";
    private const string ADVANCE_ONE = "AdvanceOneGiftCount";
    private const string SENIOR = "SeniorShowCount";

    private static readonly string[] DAILY_KEYS = { FREE_REWARD, RESURGENCE, ADD_TIME, TEST_DRIVE, DRAW, SPECIAL_DRAW, GAS_STATION, FREE_DOLLARS, ADVANCE_ONE, SENIOR };
    private static readonly int[] DAILY_COUNTS = { 5, 3, 3, 3, 1, 1, 3, 5, 2, 2 };

    /// <summary>
    /// True while the lucky wheel's task is on its way to a race.
    /// </summary>
    public static bool haveOpenTurnGame { get; set; }

    public static bool HaveBuyAdvacanceOneGift
    {
        get { return PlayerPrefs.GetInt("HaveBuyAdvacanceOneGift", 0) == 1; }
        set { PlayerPrefs.SetInt("HaveBuyAdvacanceOneGift", value ? 1 : 0); }
    }

    public static bool HaveBuyAdvacanceTwoGift
    {
        get { return PlayerPrefs.GetInt("HaveBuyAdvacanceTwoGift", 0) == 1; }
        set { PlayerPrefs.SetInt("HaveBuyAdvacanceTwoGift", value ? 1 : 0); }
    }

    public static bool HaveBuySeniorGift
    {
        get { return PlayerPrefs.GetInt("HaveBuySeniorGift", 0) == 1; }
        set { PlayerPrefs.SetInt("HaveBuySeniorGift", value ? 1 : 0); }
    }

    /// <summary>
    /// Today's free-reward step: 5 down to 1, 0 when all are taken.
    /// </summary>
    public static int ISFreeRewardTime()
    {
        return Count(FREE_REWARD);
    }

    public static void RefreshFreeRewardCount()
    {
        Cut(FREE_REWARD);
    }

    /// <summary>
    /// Keeps the time of the last free reward taken.
    /// </summary>
    public static void RefreshRreeRewardTime()
    {
        PlayerPrefs.SetInt("FreeRewardTime", UILevelDifficlty.GetTimeNowTimeStamp());
        PlayerPrefs.Save();
    }

    /// <summary>
    /// Gives today's free rewards again from step 5, with no cool-down.
    /// </summary>
    public static void ResetDoubleTime()
    {
        CheckDay();
        PlayerPrefs.SetInt(FREE_REWARD, 5);
        PlayerPrefs.DeleteKey(PlayerData.Gift_FreeCoinOne);
        PlayerPrefs.DeleteKey(PlayerData.Gift_FreeCoinTwo);
        PlayerPrefs.DeleteKey(PlayerData.Gift_FreeCoinThree);
        PlayerPrefs.DeleteKey(PlayerData.Gift_FreeCoinFour);
        PlayerPrefs.Save();
    }

    public static int IsHaveResurgenceCount()
    {
        return Count(RESURGENCE);
    }

    public static void RefreshResurgenceCount()
    {
        Cut(RESURGENCE);
    }

    public static int IsHaveAddTimeCount()
    {
        return Count(ADD_TIME);
    }

    public static void RefreshAddTimeCount()
    {
        Cut(ADD_TIME);
    }

    public static int GetTestDriveTime()
    {
        return Count(TEST_DRIVE);
    }

    public static void CutTestDriveTime()
    {
        Cut(TEST_DRIVE);
    }

    public static void RefreshDrawCount()
    {
        Cut(DRAW);
    }

    /// <summary>
    /// Spends today's video spin of the lucky wheel and clears the "Video" mark that UILucky sets
    /// when it is watched.
    /// </summary>
    public static void RefreshSpecialDrawCount()
    {
        Cut(SPECIAL_DRAW);
        PlayerPrefs.SetInt("Video", 0);
        PlayerPrefs.Save();
    }

    public static int GetGasStationCount()
    {
        return Count(GAS_STATION);
    }

    public static void CutGasStationTime()
    {
        Cut(GAS_STATION);
    }

    public static int GetFreeDollarsCountForStore()
    {
        return Count(FREE_DOLLARS);
    }

    public static void RefreshFreeDollarsCountForStore()
    {
        Cut(FREE_DOLLARS);
    }

    public static int GetAdvanceOneGift()
    {
        return Count(ADVANCE_ONE);
    }

    public static void CutAdvacneOneGift()
    {
        Cut(ADVANCE_ONE);
    }

    public static int GetSeniorShowTwo()
    {
        return Count(SENIOR);
    }

    public static void CutSeniorShowTwo()
    {
        Cut(SENIOR);
    }

    /// <summary>
    /// Races won, for the piggy bank (never reset).
    /// </summary>
    public static int GetPiggyCount
    {
        get { return PlayerPrefs.GetInt("PiggyCount", 0); }
    }

    public static void AddPiggySuccessCount()
    {
        PlayerPrefs.SetInt("PiggyCount", GetPiggyCount + 1);
        PlayerPrefs.Save();
    }

    /// <summary>
    /// Wins since the last win interstitial (HUD.BackScene shows one at 2 and resets it). A win
    /// starts the day's counts first, as LevelManager.CheckForDraw reads "DrawCount" after it.
    /// </summary>
    public static void AddSuccessCount()
    {
        CheckDay();
        PlayerPrefs.SetInt("SuccessCount", PlayerPrefs.GetInt("SuccessCount", 0) + 1);
        PlayerPrefs.Save();
    }

    /// <summary>
    /// Losses since the last loss interstitial (HUD.BackScene shows one at 3 and resets it).
    /// </summary>
    public static void AddFailedCount()
    {
        PlayerPrefs.SetInt("FailedCount", PlayerPrefs.GetInt("FailedCount", 0) + 1);
        PlayerPrefs.Save();
    }

    private static int Count(string key)
    {
        CheckDay();
        return PlayerPrefs.GetInt(key, 0);
    }

    private static void Cut(string key)
    {
        int count = Count(key);
        if (count > 0)
        {
            PlayerPrefs.SetInt(key, count - 1);
            PlayerPrefs.Save();
        }
    }

    /// <summary>
    /// On the first use of a day (or of a new player) sets every daily count to its full value.
    /// </summary>
    private static void CheckDay()
    {
        string today = DateTime.Now.ToString("yyyyMMdd");
        if (PlayerPrefs.GetString(DAY, string.Empty) != today)
        {
            for (int i = 0; i < DAILY_KEYS.Length; i++)
            {
                PlayerPrefs.SetInt(DAILY_KEYS[i], DAILY_COUNTS[i]);
            }
            PlayerPrefs.SetString(DAY, today);
            PlayerPrefs.Save();
        }
    }
}
