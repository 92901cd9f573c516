/*
 * Holds the page names, ad type codes and ad event codes used with the ad object. AdManager
 * reports video finish and interstitial click through ADEvent and passes PAGE_MAIN for PlayVideo.
 * Any behaviour beyond these constants comes from AdBase.
 */
using UnityEngine;
using LitJson;

public class AlneNorAd : AdBase
{
    public static int TOP = 48;
    public static int BOTTOM = 80;

    public static string PAGE_HOME = "home";
    public static string PAGE_MAIN = "main";
    public static string PAGE_PAUSE = "pause";
    public static string PAGE_EXIT = "exit";
    public static string PAGE_LEVEL = "level";
    public static string PAGE_SUCCESS = "success";
    public static string PAGE_FAIL = "failed";
    public static string PAGE_GIFT = "gift";
    public static string PAGE_SIGNIN = "signin";
    public static string PAGE_SWITCHIN = "switchin";
    public static string PAGE_PAY = "pay";
    public static string PAGE_SPLASH = "splash";
    public static string PAGE_INCENTIVE = "incentive_ad";

    /// <summary>
    /// Ad type codes 1 to 5, passed as the first ADEvent argument.
    /// </summary>
    public static int AdType_SPLASH = 1;
    public static int AdType_BANNER = 2;
    public static int AdType_INTERSTITIAL = 3;
    public static int AdType_NATIVE = 4;
    public static int AdType_VIDEO = 5;

    /// <summary>
    /// Event codes 1 to 7, passed as the third ADEvent argument.
    /// </summary>
    public static int AD_REQUEST = 1;
    public static int AD_ERROR = 2;
    public static int AD_READY = 3;
    public static int AD_SHOW = 4;
    public static int AD_CLOSE = 5;
    public static int AD_CLICK = 6;
    public static int AD_FINISH = 7;

    public AlneNorAd()
    {
        
    }
     
}
