/*
 * Receives string callbacks from the ad and payment layer. It splits underscore-separated payloads
 * such as "succ_3" and passes the parsed integer to AdManager.InvokeLorrofenSuccCallback or
 * IapManager.InPurchasCallBack. The type argument given to AdManager picks which ad event gets
 * reported. PlayerData.instance.hasADReward and _lastCustomVal are shared with OnApplicationFocus,
 * which replays the stored value if the flag is still set when focus returns. Most malformed
 * payloads are ignored, but a non-numeric number part makes int.Parse throw.
 */
using UnityEngine;
using System;
using ClientCore;
using LitJson;

public class AdCallback : MonoBehaviour
{
    /// <summary>
    /// Holds the last custom value from a video, interstitial or market callback; only
    /// OnApplicationFocus reads it.
    /// </summary>
    private int _lastCustomVal;

    void Start()
    {
        
    }

    void Update()
    {

    }
    public void OnApplicationFocus(bool focus)
    {
        if (focus)
        {
            Debug.Log("adlog----------focus");
            // The flag is cleared before the call so that a later focus change cannot replay the
            // same reward; type 2 reports an interstitial click.
            if (PlayerData.instance.hasADReward)
            {
                Debug.Log("adlog----------showLorrofenAD");
                PlayerData.instance.hasADReward = false;
                AdManager.instance.InvokeLorrofenSuccCallback(_lastCustomVal, 2);
            }
        }
    }
    public void VedioPlayedCallback(string strCustomVal)
    {
        Debug.Log("adlog----------VedioPlayedCallback");
        string[] strValues = strCustomVal.Split('_');

        // Only a payload of exactly two parts with the prefix "succ" counts: "succ_3" gives custom
        // value 3 and type 1, which reports a video finish, while "fail_3" or a bare "succ" does
        // nothing.
        if (strValues.Length == 2)
        {
            if (strValues[0].Equals("succ"))
            {
                PlayerData.instance.hasADReward = true;
                _lastCustomVal = int.Parse(strValues[1].Trim());
                AdManager.instance.InvokeLorrofenSuccCallback(int.Parse(strValues[1].Trim()), 1);
            }
        }    
    }
    public void GiftPlayedCallback(string strCustomVal)
    {
        LoggerHelper.Info("GiftPlayedCallback:" + strCustomVal);

    }
    public void ExitCallback(string strCustomVal)
    {
        LoggerHelper.Info("ExitCallback:" + strCustomVal);
        // Only the value 1 opens the exit window; its confirm delegate quits the application and
        // its cancel delegate closes the window.
        int val = int.Parse(strCustomVal.Trim());
        
        if (val == 1)
        {
            WPanelInterface exitWindow = TSingleton<UIManagerT>.Singleton.ShowWindow("ExitWindowPanel");
            exitWindow.GetGameObject().GetComponent<UICommonWnd>().ShowExitWindow(delegate ()
            {
                SoundManger.instance.PlayClickSound();
                Application.Quit();
            }, delegate ()
            {
                SoundManger.instance.PlayClickSound(); 
                TSingleton<UIManagerT>.Singleton.DestroyWindow("ExitWindowPanel");
            });
        }
    }
    public void InterstitialPlayedCallback(string strCustomVal)
    {
        Debug.Log("adlog----------InterstitialPlayedCallback");
        PlayerData.instance.hasADReward = true;
        // The whole payload is the custom value, with no prefix to strip.
        _lastCustomVal = int.Parse(strCustomVal.Trim());
        AdManager.instance.InvokeLorrofenSuccCallback(int.Parse(strCustomVal.Trim()), 2);
    }

    public void GotoMarketCallback(string data)
    {
        // The payload is ignored; 6 is a fixed value, and type 0 reports no ad event.
        _lastCustomVal = 6;
        AdManager.instance.InvokeLorrofenSuccCallback(6, 0);
    }

    public void UseRedemptionCodeCallbackSucc(string data)
    {
        PlayerData.instance.isUseRedemptionCodeCallbackSucc = true;
        // The payload is parsed directly as the purchase id and passed with both flags false.
        IapManager.instance.InPurchasCallBack(int.Parse(data), false, false);
        WPanelInterface messageWindow = TSingleton<UIManagerT>.Singleton.ShowWindow("UseRedemptionCodeBack");
        messageWindow.GetGameObject().GetComponent<UseRedemptionCodeBack>().ShowWithMes("领取成功！");
    }
    public void UseRedemptionCodeCallbackFail(string data)
    {
        string[] strValues = data.Split('_');
        if (strValues.Length == 2)
        {
            WPanelInterface messageWindow = TSingleton<UIManagerT>.Singleton.ShowWindow("UseRedemptionCodeBack");
            messageWindow.GetGameObject().GetComponent<UseRedemptionCodeBack>().ShowWithMes("请检查网络或者兑换码是否正确!");
        }
    }

    public void PayCallBack(string result)
    {
        // "succ_12" calls InPurchasCallBack with (12, false, true); "fail_12" and any other prefix
        // call it with (12, true, false); payloads that do not split into exactly two parts are
        // dropped.
        string[] strValues = result.Split('_');
        if (strValues.Length == 2)
        {
            if (strValues[0].Equals("succ"))
            {
                IapManager.instance.InPurchasCallBack(int.Parse(strValues[1].Trim()), false, true);
            }    
            else if (strValues[0].Equals("fail"))
            {
                IapManager.instance.InPurchasCallBack(int.Parse(strValues[1].Trim()), true, false);
            }
            else
            {
                IapManager.instance.InPurchasCallBack(int.Parse(strValues[1].Trim()), true, false);
            }
        }
    }

}
