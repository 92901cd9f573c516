/*****
 * 文件：UILucky.cs
 * 功能：抽奖的UI逻辑
 *
 *
 * *******/
using UnityEngine;
using System.Collections;
using ClientCore;
using System;
using UnityEngine.UI;

/// <summary>
/// Spin-for-a-multiplier window. Start picks a challenge level. OnPlay spins the wheel while the
/// multiplier is 1, and otherwise closes and loads that level. Tween callbacks chain the spin end,
/// the coin flight and the reward pop.
/// </summary>
public class UILucky : WWindow {
    ///每个扇区的角度
    private const int ANGLE_PER_BLOCK = 72;
    ///每个扇区角度的一半
    private const int HALF_ANGLE_PER_BLOCK = 36;
    /// <summary>
    /// Set in PlayEffect to the coin effect's start and end positions.
    /// </summary>
    private Vector3 startPoint;
    private Vector3 endPoint;

    public GameObject turnPanel;
    public GameObject vedioObj;
    public GameObject effectTempOjb;
    public GameObject interstitialObj;

    public Text txtReward;
    public Text txtBtn;
    public Text txtTask;
    public Text txtinterstitial;//插屏按钮上的文本
    public Transform bgRectTran;
    private GameObject goldFlyeffect;//飞过来的砖石
    // Use this for initialization
    void Start () {
        // Loads the table that StartTurn draws wheel results from.
        LuckyConfig.Load();
        //随机获取用户需要去挑战的关卡
        RandomMotorAndLevel();
        RefreshText();
    }

    //获取用户需要去挑战的关卡
    private void RandomMotorAndLevel(){
        // The first task is always motor 8, level 5, and clearing the flag makes that happen once.
        if (PlayerData.instance.firstLuckyTask)
        {
           
            PlayerData.instance.luckyMotorId = 8;
            PlayerData.instance.luckyLevelId = 5;
            PlayerData.instance.firstLuckyTask = false;
        }
        else
        {
            // A zero id means none is stored, so an earlier pick is kept across openings; the
            // integer Range(4, 10) yields 4 to 9.
            if (PlayerData.instance.luckyMotorId == 0)
            {
                PlayerData.instance.luckyMotorId = UnityEngine.Random.Range(4, 10);
            }

            if (PlayerData.instance.luckyLevelId == 0)
            {
                // Each motor maps to a level window: 5 * (motor - 1) plus 1 to 10, so motor 4
                // gives levels 16 to 25.
                PlayerData.instance.luckyLevelId = 5 * (PlayerData.instance.luckyMotorId - 1) + UnityEngine.Random.Range(1, 11);
            }
        }
        LevelInfo level = LevelManager.instance.GetLevelFromGroup(PlayerData.instance.luckyLevelId);
        // Only these level types set txtTask; any other type leaves the previous text in place.
        switch (level.levelType)
        {
            case LevelType.LimitTime:
                // Distance is divided by 1000 and rounded to two places, so 12500 shows as 12.5.
                txtTask.text = string.Format(Language.instance.GetText(42), level.passTime, System.Math.Round(level.distance / 1000f, 2));
                break;
            case LevelType.LimitSpeed:
                txtTask.text = string.Format(Language.instance.GetText(44), level.param1, level.param2);
                break;
            case LevelType.Overtake:
                txtTask.text = string.Format(Language.instance.GetText(46), level.passTime, level.param1);
                break;
            case LevelType.ComboOvertake:
                txtTask.text = string.Format(Language.instance.GetText(116), level.passTime, level.param1);
                break;
            case LevelType.Gold:
            case LevelType.Sub:
                txtTask.text = Language.instance.GetText(41);
                break;
            case LevelType.TimeTrial:
                txtTask.text = Language.instance.GetText(41);
                break;
        }
    }

    public void RefreshText(){
        txtReward.text = PlayerData.instance.luckyMultiple.ToString();
        // A multiplier of 1 means the wheel can be spun. Any other value means a result is held
        // and the button leads to the level. The interstitial button is hidden in both branches.
        if(PlayerData.instance.luckyMultiple== 1){
            vedioObj.SetActive(false);
            interstitialObj.SetActive(false);
            txtBtn.text = Language.instance.GetText(126);
        }else{
            // The video button appears only when the ad is ready and SpecialDrawCount is exactly
            // 1.
            if (AdManager.instance.curAd.HasVideo("video_turntable3") && PlayerPrefs.GetInt("SpecialDrawCount", 0) == 1)
            {
                vedioObj.SetActive(true);
                interstitialObj.SetActive(false);
                AdManager.instance.curAd.OnEvent("video_turntable3_showUI");
            }
            else
            {
                vedioObj.SetActive(false);
                interstitialObj.SetActive(false);
            }
            txtBtn.text = Language.instance.GetText(125);
        }
    }

    private void StartTurn(){
        LuckyInfo info = LuckyConfig.RandomLuckyInfo();
        // With no wheel result nothing spins and the multiplier stays unchanged.
        if (info == null)
        {
            return;
        }
        int id = info.id;
        PlayerData.instance.luckyMultiple= info.multiple;
        // The integer range gives 9 to 11 full backward turns.
        int turns = UnityEngine.Random.Range(9, 12);
        // Lands on the centre of sector id. For example, id 2 with 10 turns gives 72 - 3600 + 36 =
        // -3492, which is 108 degrees after the full turns.
        int endAngle = (id - 1) * ANGLE_PER_BLOCK + turns * -360 + HALF_ANGLE_PER_BLOCK;

        // A 3-second ease-out spin. iTween then calls OnTweenEnd by name on this object, passing
        // info.
        Hashtable ht = iTween.Hash("time", 3f, "easetype", iTween.EaseType.easeOutCubic, "rotation", new Vector3(0, 0, endAngle));
        ht.Add("oncomplete", "OnTweenEnd");
        ht.Add("oncompleteparams", info);
        ht.Add("oncompletetarget", gameObject);
        iTween.RotateTo(turnPanel, ht);
    }

    private void OnTweenEnd(LuckyInfo luckyInfo){
        PlayEffect();
    }

    ///<summary>
    ///金币飞动的效果
    ///</summary>
    private void PlayEffect(){
        startPoint = effectTempOjb.transform.position;
        endPoint = txtReward.transform.position;

        goldFlyeffect = PrefabPoolManager.Singleton.SpawnObject("EffectCanvas", PREFAB_TYPE.EFFECT);
        goldFlyeffect.transform.position = startPoint;
        // Parented to the lucky window so the effect renders inside it.
        goldFlyeffect.transform.SetParent(UIManagerT.Singleton.GetWindow("UILucky").GetGameObject().transform);
        Vector3[] path = new Vector3[3];
        path[0] = startPoint;
        //路径中的点为起始点到结束点之间的随机点
        path[1] = new Vector3(UnityEngine.Random.Range(startPoint.x, endPoint.x), UnityEngine.Random.Range(startPoint.y, endPoint.y), startPoint.z);
        path[2] = endPoint;
        // After 1.5 seconds iTween calls AnimationEnd on this object.
        iTween.MoveTo(goldFlyeffect, iTween.Hash("path", path, "time", 1.5f, "easeType", iTween.EaseType.easeInOutSine, "oncomplete", "AnimationEnd", "oncompletetarget", gameObject));
    }

    //播放完飞金币后的回调
    void AnimationEnd()
    {
        // Removes the coin effect before the reward text is refreshed.
        Destroy(goldFlyeffect);
        // The Video flag is set by the rewarded-video success callback in OnClickVedio.
        if(PlayerPrefs.GetInt("Video") == 1){//观看了视频
            GameDataManager.RefreshSpecialDrawCount();
        }
        RefreshText();
        // Pops the reward text to 1.3 scale over 0.3 seconds; ScaleEnd then snaps it back to 1.
        iTween.ScaleTo(txtReward.gameObject, iTween.Hash("scale", new Vector3(1.3f, 1.3f, 1.3f), "time", 0.3f, "oncomplete", "ScaleEnd", "oncompletetarget", gameObject));
    }

    void ScaleEnd()
    {
        txtReward.transform.localScale = new Vector3(1f, 1f, 1f);
    }

    public void OnPlay()
    {
        if(PlayerData.instance.luckyMultiple == 1){
            SoundManger.instance.PlayClickSound();
            StartTurn();
        }
        else
        {
            //跳转到对应的关卡
            OnCloseLucky();
            PlayerData.instance.onLuckyTask = true;
            MainPanel.instance.newbieEffectObj.SetActive(false);
            GameDataManager.haveOpenTurnGame = true;
            LevelManager.instance.LoadLevel(LevelManager.instance.GetLevelFromGroup(PlayerData.instance.luckyLevelId));
        }
    }

    ///<summary>
    ///点击奖励视频按钮的事件
    ///</summary>
    public void OnClickVedio()
    {
        // Analytics events are sent before the video plays.
        System.Collections.Generic.Dictionary<string, string> data = new System.Collections.Generic.Dictionary<string, string>();
        data.Add("Temp", "LUCKY");
        AdManager.instance.curAd.OnEvent("video_turntable3_touchUI");
        AdManager.instance.curAd.OnEvent("PlayVideo", data);
        AdManager.instance.curAd.OnEvent("video_turntable3_showAD");
        // On success the Video flag is saved and the multiplier is reset to 1, so OnPlay spins
        // again rather than loading the level.
        AdManager.instance.PlayLorroFenVideo(1, "video_turntable3", (int succ) => {
            Debug.Log("dev-------------luck");
            PlayerPrefs.SetInt("Video", 1);
            PlayerPrefs.Save();
            PlayerData.instance.hasADReward = false;
            PlayerData.instance.luckyMultiple = 1;
            //再次开始发光转动  
            OnPlay();
            AdManager.instance.curAd.OnEvent("video_turntable3_finishAD");
        }, (int fail) => {
            //回调失败
        });
    }

    ///<summary>
    ///点击插屏按钮的事件
    ///</summary>
    public void OnClickInterstitial()
    {
        System.Collections.Generic.Dictionary<string, string> data = new System.Collections.Generic.Dictionary<string, string>();
        data.Add("Temp", "LUCKY");
        AdManager.instance.curAd.OnEvent("PlayInterstitial", data);
        SoundManger.instance.PlayClickSound();
        // Same as the video path, but the Video flag is not set, so AnimationEnd skips
        // RefreshSpecialDrawCount.
        AdManager.instance.PlayYunInactive(AdManager.LUCKY_TYPE, AlneNorAd.PAGE_GIFT, (int succ) => {
            PlayerData.instance.hasADReward = false;
            Debug.Log("dev-------------luck");
            PlayerData.instance.luckyMultiple = 1;
            //回调成功
            OnPlay();
        }, (int fail) => {
            //回调失败
        });
    }

    ///<summary>
    ///点击关闭按钮   
    ///</summary>
    public void OnCloseLucky()
    {
        // Hides the panel and native ad and clears haveOpenTurnGame; OnPlay calls this before
        // setting up the level.
        OnDestroy();
        SoundManger.instance.PlayClickSound();
        MainPanel.instance.CloseLuckyPanel();
        LorroFenSdkManager.Instance.CurLorroFenSdk.HideNative();
        GameDataManager.haveOpenTurnGame = false;
    }
}
