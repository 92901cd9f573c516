/*
 * Holds game-wide tuning constants and a few mutable statics: traffic and spawn distances, speed
 * conversion factors, revive and rating timings, PlayerPrefs key strings, paired bills-to-gold
 * price tables and the current state of each gift offer. const fields are compiled into the code
 * that uses them, while the static fields can change at runtime and are shared by every reader.
 */
using UnityEngine;
using System;
public class GlobalConfig
{

    public static bool DEBUG = false;

	public const bool FOR_VIDEO = true;
	public const bool DRIVE_ON_LEFT = false;
	public const float OVERTAKE_VEC_DIST = 5.0f;	// for overtaking moved vehicles opposite
	public const float OVERTAKE_HOR_DIST = 1.5f;	// for overtaking moved vehicles opposite
	public const float MS_TO_KMH_FACTOR = 2.5f;
	public const float MAX_SPAWN_COUNT = 12.0f;
	public const float MIN_VEHICLE_DISTANCE = 14.0f; // allows raods as slow as minimally 60 km/h
    
    /// <summary>
    /// Equals 1 / MS_TO_KMH_FACTOR = 1 / 2.5 = 0.4, but is written as a literal, so changing one of
    /// the two values requires changing the other.
    /// </summary>
    public static float oneOverMsToKmhFactor = 0.4f;

    /// <summary>
    /// Symmetric terrain edges on the x axis at ±7.26. They are static rather than const, so they
    /// can be reassigned at runtime.
    /// </summary>
    public static float RIGHT_BORDER_TERRAIN = 7.26f;
    public static float LEFT_BORDER_TERRAIN = -7.26f;

    public const int MAX_LEVEL_COUNT_PET_PAGE = 10;
    public const int VIEW_RANGE = 250;
    public const int KM_TO_GOLD = 100;
    public const int REVIVE_ADD_TIME = 15;
    public const int REVIVE_WAIT_TIME = 5;
	//报名视频复活次数
	public const int PLAY_VIDEO_REVIVE_COUNT = 2;
	public const int MAX_PROB_VALUE = 10000;
    public const string UMENG_APP_KEY = "YOUR_UMENG_APP_KEY";

    public const int RATE_INTERVAL = 5;  // 玩5次关卡之后，会弹出评分窗口
    public const int SHOW_BANNER_LEVEL_GROUP = 5;


	public const int SHOW_WIND_SPEED_KMH = 60;	//60km/h 显示风速倒计时


    //间隔时间 1Min30s
    public const int INTESECT_PAUSE_SPAN = 90;
    // intersect End Level Span 间隔时间 2Min
    public const int INTESECT_ENDLEVEL_SPAN =120;

    public const string MARRY_CHRISTMAS_YEAR = "MarryChristmasYear";
    public const string YIUYI_YEAR = "LiuyiYear";
    public const string FIRSTBUYBILLS = "FirstBuyBills";

    /// <summary>
    /// Each BillsToGolds value pairs by name with a GetGold value, and every pair works out to 860
    /// gold per bill; for example 5 gives 4300 and 1000 gives 860000.
    /// </summary>
    public const int BillsToGoldsOne = 1;
    public const int BillsToGoldsTwo = 5;
    public const int BillsToGoldThree = 10;
    public const int BillsToGoldsFour = 20;
    public const int BillsToGoldsFive = 50;
    public const int BillsToGoldsSix = 100;
    public const int BillsToGoldsSenven = 200;
    public const int BillsToGoldsEight = 1000;

    public const int GetGoldOne = 860;
    public const int GetGoldTwo = 4300;
    public const int GetGoldThree = 8600;
    public const int GetGoldFour = 17200;
    public const int GetGoldFive = 43000;
    public const int GetGoldSix = 86000;
    public const int GetGoldSenven = 172000;
    public const int GetGoldEight = 860000;

	/// <summary>
	/// A single System.Random created once and shared, so all callers draw from one sequence.
	/// </summary>
	public static readonly System.Random Srand = new System.Random ();

    public enum GreenHandGift
    {
        GreenHandNull = 0,
        GreenHandMain = 1, //进入主页
        GreenHandFail = 2, //赛车失败后，到失败页面
        GreenHandSettleBackMain = 3, //结算有摩托，回主界面
        GreenHandUpleverTwo = 4, //比赛到3级
        GreenHandShopClick = 5,  //商店点击
    }
    public enum AdvanceOneGift
    {

        AdvanceOneNull = 0,
        AdvanceOneShopClick = 1,  //商店点击
        AdvanceOneLevelUpAfFour = 2,
        AdvanceOneEveryDay = 3,  //每日登陆
        AdvanceOneTenMins = 4,
        AdvanceOneBackToGarage = 5,
        AdvanceOneDiffSettle = 6,  //在能购买以前不同界面弹出
        AdvanceOneShopredident = 7,  //结算有摩托，回主界面小红点   
    }
    public enum AdvanceTwoGift
    {
        AdvanceTwoNull = 0,
        AdvanceTwoShopClick = 1,  //商店点击
        AdvanceTwoDiffSettle = 2,  //在能购买以前不同界面弹出
        AdvanceTwoShopredident = 3,  //结算有摩托，回主界面小红点         
    }
    public enum SeniorGift
    {
        SeniorNull = 0,
        SeniorShopClick = 1,  //商店点击
        SeniorEverDayOpen = 2,  //每日进入关闭（每日登录第一次界面和关闭时在界面闪）
        SeniorImposLevel = 3,  //强制升级返回
        SeniorImposSettle = 4,  //强制失败结算返回
        SeniorShopredient = 5,//结算有摩托，回主界面小红点   
    }
    public enum FunctionGift
    {

        FunctionNull = 0,
        FunctionEveryOpen = 1,  //每日登陆的时候
        FunctionImposSettle = 2,  //强制失败结算
        FunctionBackMain = 3,  //返回主界面，只要比赛结束都可以
        FunctionUplevel = 4,  //升级的时候，结算
        Functionredient = 5,  //结算有摩托，回主界面小红点
    }

    //定义运行中的赠送码，
    public static GreenHandGift greenHandGift = GreenHandGift.GreenHandMain;
    public static AdvanceOneGift advanceOneGift = AdvanceOneGift.AdvanceOneNull;
    public static AdvanceTwoGift advanceTwoGift = AdvanceTwoGift.AdvanceTwoNull;
    public static SeniorGift seniorGift = SeniorGift.SeniorNull;
    public static FunctionGift functionGift = FunctionGift.FunctionNull;

}
