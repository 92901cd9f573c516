/*
 * Handles taps on a free-coins button by reading the current free-reward step from
 * GameDataManager.ISFreeRewardTime and playing a rewarded video through AdManager for steps 5 down
 * to 1. When the video succeeds, gold goes up by an amount set for that step. GameDataManager's
 * reward count and time are refreshed, both the garage and main panels recheck their free-coin
 * state, and a GetGoldTip popup shows the amount. Steps 4 to 1 first need a MainPanel video
 * cooldown at zero or below, while step 5 has no cooldown check. Any other step value does
 * nothing.
 */
using ClientCore;
using UnityEngine;
using UnityEngine.UI;

public class GradeFreeCoins : MonoBehaviour {

    void Start()
    {
        // Start runs once per component, so a single click listener is added, and it needs a
        // Button on the same GameObject.
        GetComponent<Button>().onClick.AddListener(()=>
        {
            FreeCoinsClick();
        });
    }

    void FreeCoinsClick()
    {
        Debug.Log("dddddddddddddddddddddd"+GameDataManager.ISFreeRewardTime());
        // Each else-if calls ISFreeRewardTime again instead of reusing one value. Step 5 pays
        // 4000, steps 4 to 2 pay 2750 and step 1 pays 750.
        if(GameDataManager.ISFreeRewardTime()==5)
        { 
            // Unlike the other steps, the showAD and touchUI events here are sent only inside the
            // success callback. A failed video sends nothing and grants nothing, because the fail
            // callbacks in every branch are empty.
            AdManager.instance.PlayLorroFenVideo(1, "freecoin2", (int succ) => {             
                AdManager.instance.curAd.OnEvent("freecoin2_showAD");
                AdManager.instance.curAd.OnEvent("freecoin2_touchUI");
                // Each success callback runs in the same order: gold, then the reward-count
                // refresh, then both panels' CheckForFreeCoins, and only after those the
                // reward-time refresh and the stored timestamp.
                PlayerData.instance.gold += 4000;
                GameDataManager.RefreshFreeRewardCount();
                GaragePanel.instance.CheckForFreeCoins();
                MainPanel.instance.CheckForFreeCoins();
                GameDataManager.RefreshRreeRewardTime();
                // Keys and cooldowns pair one step apart. Step 5 writes Gift_FreeCoinOne and step
                // 4 tests VideoOneCurCoolSecond. Step 4 writes Two (tested at step 3), step 3
                // writes Three (tested at step 2) and step 2 writes Four (tested at step 1).
                PlayerPrefs.SetInt(PlayerData.Gift_FreeCoinOne, MainPanel.GetTimeNowTimeStamp());
                UIManagerT.Singleton.ShowWindow("GetTipPanel").GetGameObject().GetComponent<GetGoldTip>().Show(4000, true);
                AdManager.instance.curAd.OnEvent("freecoin2_finishAD");
            },
                (int fail) => {

                }
            );
        }else if(GameDataManager.ISFreeRewardTime()==4)
        {
            // When the cooldown is still positive, only a cooldown notice is shown and no state
            // changes. Otherwise showAD and touchUI fire before the video plays, even if it then
            // fails.
            if(MainPanel.instance.VideoOneCurCoolSecond<=0)
            {                
                AdManager.instance.curAd.OnEvent("freecoin2_showAD");
                AdManager.instance.curAd.OnEvent("freecoin2_touchUI");
                AdManager.instance.PlayLorroFenVideo(1, "freecoin2", (int succ) => {                       
                    PlayerData.instance.gold += 2750;
                    GameDataManager.RefreshFreeRewardCount();
                    GaragePanel.instance.CheckForFreeCoins();
                    MainPanel.instance.CheckForFreeCoins();
                    GameDataManager.RefreshRreeRewardTime();
                    PlayerPrefs.SetInt(PlayerData.Gift_FreeCoinTwo, MainPanel.GetTimeNowTimeStamp());
                    UIManagerT.Singleton.ShowWindow("GetTipPanel").GetGameObject().GetComponent<GetGoldTip>().Show(2750, true);
                    AdManager.instance.curAd.OnEvent("freecoin2_finishAD");
                    },
                        (int fail) => {

                        }
                    );
            }
            else
            {
                UIManagerT.Singleton.ShowWindow("GetTipPanel").GetGameObject().GetComponent<GetGoldTip>().ShowTex("还在冷却中，请稍后在来");
            }
        }else if(GameDataManager.ISFreeRewardTime()==3)
        {
            if (MainPanel.instance.VideoTwoCurCoolSecond <= 0)
            {                
                AdManager.instance.curAd.OnEvent("freecoin2_showAD");
                AdManager.instance.curAd.OnEvent("freecoin2_touchUI");
                AdManager.instance.PlayLorroFenVideo(1, "freecoin2", (int succ) => {                       
                    PlayerData.instance.gold += 2750;
                    GameDataManager.RefreshFreeRewardCount();
                    GaragePanel.instance.CheckForFreeCoins();
                    MainPanel.instance.CheckForFreeCoins();
                    GameDataManager.RefreshRreeRewardTime();
                    PlayerPrefs.SetInt(PlayerData.Gift_FreeCoinThree, MainPanel.GetTimeNowTimeStamp());
                    UIManagerT.Singleton.ShowWindow("GetTipPanel").GetGameObject().GetComponent<GetGoldTip>().Show(2750, true);
                    AdManager.instance.curAd.OnEvent("freecoin2_finishAD");
                    },
                        (int fail) => {

                    }
                );
            }
            else
            {
                UIManagerT.Singleton.ShowWindow("GetTipPanel").GetGameObject().GetComponent<GetGoldTip>().ShowTex("还在冷却中，请稍后在来");
            }
        }
        else if (GameDataManager.ISFreeRewardTime() == 2)
        {
            if (MainPanel.instance.VideoThreeCurCoolSecond <= 0)
            {                
                AdManager.instance.curAd.OnEvent("freecoin2_showAD");
                AdManager.instance.curAd.OnEvent("freecoin2_touchUI");
                AdManager.instance.PlayLorroFenVideo(1, "freecoin2", (int succ) => {                       
                    PlayerData.instance.gold += 2750;
                    GameDataManager.RefreshFreeRewardCount();
                    GaragePanel.instance.CheckForFreeCoins();
                    MainPanel.instance.CheckForFreeCoins();
                    GameDataManager.RefreshRreeRewardTime();
                    PlayerPrefs.SetInt(PlayerData.Gift_FreeCoinFour, MainPanel.GetTimeNowTimeStamp());
                    UIManagerT.Singleton.ShowWindow("GetTipPanel").GetGameObject().GetComponent<GetGoldTip>().Show(2750, true);
                    AdManager.instance.curAd.OnEvent("freecoin2_finishAD");
                    },
                        (int fail) => {

                    }
                );
            }
            else
            {
                UIManagerT.Singleton.ShowWindow("GetTipPanel").GetGameObject().GetComponent<GetGoldTip>().ShowTex("还在冷却中，请稍后在来");
            }
        }
        else if (GameDataManager.ISFreeRewardTime() == 1)
        {            
            if (MainPanel.instance.VideoFourCurCoolSecond <= 0)
            {                
                AdManager.instance.curAd.OnEvent("freecoin2_showAD");
                AdManager.instance.curAd.OnEvent("freecoin2_touchUI");
                AdManager.instance.PlayLorroFenVideo(1, "freecoin2", (int succ) => {
                    // Step 1 is the only paying step that stores no PlayerPrefs timestamp.
                    PlayerData.instance.gold += 750;
                    GameDataManager.RefreshFreeRewardCount();
                    GaragePanel.instance.CheckForFreeCoins();
                    MainPanel.instance.CheckForFreeCoins();
                    GameDataManager.RefreshRreeRewardTime();
                    UIManagerT.Singleton.ShowWindow("GetTipPanel").GetGameObject().GetComponent<GetGoldTip>().Show(750, true);
                    AdManager.instance.curAd.OnEvent("freecoin2_finishAD");
                },
                    (int fail) => {
                            
                    }
                );
            }
            else
            {
                UIManagerT.Singleton.ShowWindow("GetTipPanel").GetGameObject().GetComponent<GetGoldTip>().ShowTex("还在冷却中，请稍后在来");
            }
        }
    }
}
