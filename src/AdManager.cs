/*
 * A lazily created singleton in front of an IAd implementation, which is AlneNorAd by default and
 * can be replaced through curAd. The Show and Play methods store the caller's callbacks in
 * single-slot fields, remember the page type, then ask the ad object to display. Later the Invoke
 * methods, called from AdCallback, run whatever callback is stored. Each slot keeps only the
 * latest callback and is not cleared after use, so a newer request replaces an older one and
 * repeated invocations reuse it. Init records the start time that the interstitial throttle
 * measures from.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using ClientCore;

public class AdManager
{
    /// <summary>
    /// Never assigned here, so it stays 0; a custom value of 0 adds 500 gold in both
    /// InvokeVedioCallback and InvokeIntersectCallback.
    /// </summary>
    public static int ADDMONEY_TYPE;

    public static bool ENABLE = true;

    
    public static int REVIVE_TYPE = 2;

    public static int FREEBIKE_TYPE = 3;

    public static int LUCKY_TYPE = 4;
    /// <summary>
    /// Custom value 1 makes InvokeYunbufailCallback and InvokeIntersectCallback quit the
    /// application after running the callback.
    /// </summary>
    public static int INTERSECT_CUSTOM_EXIT = 1;
    public static int INTERSECT_CUSTOM_FIRST = 2;
    public static int INTERSECT_CUSTOM_STARTLEVEL = 3;
    public static int INTERSECT_CUSTOM_PAUSE = 4;
    public static int INTERSECT_CUSTOM_ENDLEVEL = 5;
    /// <summary>
    /// Holds the page type from the latest PlayLorroFenVideo, PlayYunInactive or six-argument
    /// ShowInterstitial call and is reported with each ADEvent.
    /// </summary>
    private string evenType = string.Empty;
    private static AdManager _instace;

    private IAd _curAd;

    private float _startTime;

    /// <summary>
    /// Maps each custom value to the Time.time at which the five-argument ShowInterstitial last
    /// showed an ad for it.
    /// </summary>
    private Dictionary<int, float> _mapIntesectTime = new Dictionary<int, float>();

    private Action<int> _onCallback;
    private Action<int>  _onIntersectCallback;

    private Action<int> _lorrofenSuccCallback;

    private Action<int> _yunbufaidCallback;

    private AdManager()
    {
        _curAd = new AlneNorAd();
    }

    public static AdManager instance
    {
        get
        {
            if (_instace == null)
            {
                _instace = new AdManager();
            }
            return _instace;
        }
    }

    public void Init()
    {
        _startTime = Time.time;
        _curAd.Init();
    }

    public IAd curAd
    {
        get
        {
            return _curAd;
        }
        set
        {
            _curAd = value;
        }
    }

    public void InvokeLorrofenSuccCallback(int customVal,int type = 0)
    {
        // Type 1 reports a video finish, type 2 reports an interstitial click, and any other type
        // reports nothing.
        if (type == 1)
        {
            _curAd.ADEvent(AlneNorAd.AdType_VIDEO, evenType, AlneNorAd.AD_FINISH);
        }
        else if (type == 2)
        {
            _curAd.ADEvent(AlneNorAd.AdType_INTERSTITIAL, evenType, AlneNorAd.AD_CLICK);
        }
        Debug.Log("adlog----------InvokeLorrofenSuccCallback");
        PlayerData.instance.hasADReward = false;
        if (_lorrofenSuccCallback != null)
        {
            _lorrofenSuccCallback(customVal);
        }
    }

    public void InvokeYunbufailCallback(int customVal)
    {
        if (_yunbufaidCallback != null)
        {
            _yunbufaidCallback(customVal);
        }
        if (customVal == INTERSECT_CUSTOM_EXIT)
        {
            Application.Quit();
        }
    }

    public void InvokeVedioCallback(int customVal)
    {
        if (customVal == ADDMONEY_TYPE)
        {
            PlayerData.instance.gold += 500;    
        }
        if (_onCallback != null)
        {
            _onCallback(customVal);
        }
    }

    public void InvokeIntersectCallback(int customVal)
    {
        if (customVal == ADDMONEY_TYPE)
        {
            PlayerData.instance.gold += 500;
            
            
        }
        if (_onIntersectCallback != null)
        {
            _onIntersectCallback(customVal);
        }
        if (customVal == INTERSECT_CUSTOM_EXIT)
        {
            Application.Quit();
        }
    }

    public void PlayVideo(int customVal,Action<int> onFinish)
    {
        _onCallback = onFinish;
        _curAd.ShowVideo(customVal,AlneNorAd.PAGE_MAIN);
    }

    public void LorroFenGotoMarket(Action<int> succ)
    {
        _lorrofenSuccCallback = succ;
        _curAd.GotoMarket();
    }

    public void PlayLorroFenVideo(int customVal,string pageType, Action<int> succ, Action<int> fail)
    {
        _lorrofenSuccCallback = succ;
        _yunbufaidCallback = fail;
        evenType = pageType;
        _curAd.ShowVideo(customVal,pageType);
    }

    public void PlayYunInactive(int customVal, string pageType,Action<int> succ, Action<int> fail)
    {
        _lorrofenSuccCallback = succ;
        _yunbufaidCallback = fail;
        evenType = pageType;
        _curAd.ShowInactive(customVal, pageType);
    }

    public void ShowInterstitial(bool noad,string pageType,int adtype, int customVal,Action<int> succ,Action<int> fail)
    {
        // With noad true, the fail callback runs at once with customVal, and the stored callbacks
        // and page type stay unchanged.
        if (!noad)
        {
            _lorrofenSuccCallback = succ;
            _yunbufaidCallback = fail;
            evenType = pageType;
            _curAd.ShowInterstitial(pageType, adtype,customVal);
        }
        else
        {
            if (fail != null)
            {
                fail(customVal);
            }
        }

    }

    public void ShowInterstitial(bool noad, string pageType, int adtype, int customVal, Action<int> onClosed)
    {
        if (!noad)
        {
            // The first request for a custom value always shows. A later request shows only if
            // more than 90 seconds have passed since the last show while still within 240 seconds
            // of Init, or more than 120 seconds after that. Example: Init at 0, shown at 100; a
            // request at 180 (80 s later) is skipped and calls onClosed at once; one at 200 shows
            // and stores 200; a request at 300 needs more than 120 s, so it is skipped. A skipped
            // request leaves the stored time unchanged.
            if (_mapIntesectTime.ContainsKey(customVal))
            {

                if (Time.time - _startTime > 240)
                {
                    if (Time.time - _mapIntesectTime[customVal] > 120)
                    {
                        _onIntersectCallback = onClosed;
                        _mapIntesectTime[customVal] = Time.time;
                        _curAd.ShowInterstitial(pageType, adtype, customVal);
                    }
                    else
                    {
                        if (onClosed != null)
                        {
                            onClosed(customVal);
                        }
                    }
                }
                else
                {
                    if (Time.time - _mapIntesectTime[customVal] > 90)
                    {
                        _onIntersectCallback = onClosed;
                        _mapIntesectTime[customVal] = Time.time;
                        _curAd.ShowInterstitial(pageType, adtype, customVal);
                    }
                    else
                    {
                        if (onClosed != null)
                        {
                            onClosed(customVal);
                        }
                    }
                }

            }
            else
            {
                _onIntersectCallback = onClosed;
                _mapIntesectTime[customVal] = Time.time;
                _curAd.ShowInterstitial(pageType, adtype, customVal);
            }
        }
        else if (onClosed != null)
        {
            onClosed(customVal);
        }
    }

    public void CarEventTime(string eventid,string carname)
    {
        Dictionary<string, string> map = new Dictionary<string, string>();
        // The event value joins the car name and the current vehicle id with no separator.
        map["carname"] = carname+PlayerData.instance.curVehicle.id;
        instance.curAd.OnEvent(eventid, map);
    }
}
