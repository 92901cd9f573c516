/*
 * Runs one race from scene load to result screen. Awake loads the level tables once and subscribes
 * to scene loads. LoadLevel sets curLevel before loading the scene, and the sceneLoaded handler
 * calls OnEnterLevel, which spawns the bike, camera, traffic and effects and resets per-run
 * counters. LoadingOver then starts the countdown. After that, Update's CheckLevel scores each
 * frame, advances sub-levels and decides pass or fail, while FixedUpdate runs the clock.
 * OnLevelPass and OnLevelFail set the Finished state, which stops CheckLevel.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using ClientCore;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityStandardAssets.Utility;

public class LevelManager : MonoBehaviour
{
    /// <summary>
    /// Read only in Awake when GlobalConfig.DEBUG is set, to pick a starting level by id without
    /// going through LoadLevel.
    /// </summary>
    public int testLevelId = 1;
    
    private WPanelInterface loadingPanel;  // 保存关卡信息面板

    /// <summary>
    /// Holds the CommonLevel entries followed by the SpecailLevel entries. Every lookup below scans
    /// it in that order, so the first match wins when ids or groups repeat.
    /// </summary>
    private List<LevelInfo> _levelInfos = new List<LevelInfo>(); // 关卡数据

    /// <summary>
    /// Raised by the curLevel setter on every assignment, including sub-level switches made inside
    /// CheckLevel.
    /// </summary>
    public Action<LevelInfo> onChangeLevel; // 关卡改变Action

    /// <summary>
    /// Reset to 0 by LoadLevel and SetMultiplayLevel, grown in FixedUpdate only while the clock is
    /// above zero, and passed to the settlement panel on a pass.
    /// </summary>
    public float totalTime = 0f;  // 总时间

    /// <summary>
    /// Reset in OnEnterLevel; grows every frame from CheckLevel's speed score and from
    /// AddOverTakeScore.
    /// </summary>
    public float totalScore = 0f; // 总分

    private static LevelManager _instance;
    public static LevelManager instance {
        get { return _instance; }
    }

    //是否是多人游戏模式
    [NonSerialized]
    public bool isMultiplay = false;

    // 游戏启动的时候会执行一些初始化代码,这个函数在脚本的整个生命期中仅执行一次。
    void Awake()
    {
        // Only the first LevelManager to wake becomes the instance; any later one skips all of
        // this setup, including the table loads and the scene subscription.
        if (_instance == null) {
            _instance = this;
            // Loads both level tables and the special model table once; LoadLevel, ResetLevel and
            // every id or group lookup read from these lists.
            _levelInfos = Utils.LoadXML<LevelInfo>("Cfg/CommonLevel");
            _levelInfos.AddRange (Utils.LoadXML<LevelInfo> ("Cfg/SpecailLevel"));
            _specialLevelModelInfos = Utils.LoadXML<SpecialLevelModelInfo> ("Cfg/specailLevelModel");
            SceneManager.sceneLoaded += SceneManager_sceneLoaded;
            if(GlobalConfig.DEBUG){
                // Sets the backing field directly, so the curLevel setter's side effects (time
                // added, onChangeLevel raised) do not run here.
                _curLevel = GetLevelFromId(testLevelId);
            }
        }
    }

    void SceneManager_sceneLoaded(Scene scene, LoadSceneMode mode)
    {
        Debug.Log ("levelName:" + scene.name);
        // The comparison is case-insensitive. The two garage scenes are skipped and every other
        // scene counts as a level, so curLevel must be set before a level scene loads; LoadLevel
        // sets it before starting LoadScene.
        string sceneName = scene.name.ToLower ();
        if (sceneName.Equals ("startgarage") || sceneName.Equals("garage")) 
        {
            return;
        }

        OnEnterLevel ();
    }

    // 玩家车辆撞毁
    public void OnBikeCrash()
    {
        // _speedEffect is created in OnEnterLevel, so this works only after a level scene has
        // loaded.
        _speedEffect.SetActive(false);
    }

    /// <summary>
    /// End of the current sub-level on the z axis, accumulated across sub-levels by CheckLevel;
    /// during the newbie run FixedUpdate overwrites it.
    /// </summary>
    public float subDistance
    {
        get
        {
            return _subDistance;
        }
    }
    
    // 关卡离场
    public void LoadingOver(bool bVisible)
    {
        // Swaps the loading panel for the level canvas, then picks how the race starts. Newbie
        // goes through StartNewBie. Multiplayer lifts the camera to y = 6 and shows
        // WaitOtherPlayer. Single player starts the countdown at once.
        ShowLoading(false);
        _isLoading = false;
        if (_subLevelIndex < _subLevelCount - 1)
        {
            // Prefetches the following sub-level so nextSect is ready before the race. With one
            // sub-level the test is 0 < 0, so nextSect keeps its old value.
            _nextSect = GetLevelFromId(_curLevel.id + 1);    // 下个关卡的数据
        }
        if (PlayerData.instance.newBie)
        {
            StartNewBie();  
        }
        else
        {
            if (isMultiplay)
            {
                Vector3 v = Camera.main.transform.position;
                v.y = 6f;
                Camera.main.transform.position = v;
                TSingleton<UIManagerT>.Singleton.ShowWindow("WaitOtherPlayer");
            }
            else
            {
                StartCountDown();
            }
        }
    }
    
    
    // 停顿
    IEnumerator DelayStart()
    {
        yield return new WaitForSeconds(1f);
        StartCountDown();
    }

    // 是否正在倒计时
    public bool isOnCountDown
    {
        // Valid only after OnEnterLevel has created _countDownGO.
        get { return _countDownGO.activeSelf; }
    }

    // 开始倒计时
    public void StartCountDown()
    {
        Debug.Log("Start Count Down");

        AdManager.instance.curAd.ShowBanner(AlneNorAd.TOP, AlneNorAd.PAGE_MAIN);
        // State becomes Running before the animation plays, so CheckLevel and the FixedUpdate
        // clock already run during the countdown; the clock is refilled when the animation ends.
        GameStateManager.state = GameState.Running;
        MusicManager.instance.PlayLevelMusic();
       // 展示倒计时
        _countDownGO.SetActive(true);
        HUD.instance.PlayGoSound();
        // Assigning replaces any earlier handler, so a restarted countdown does not stack
        // callbacks.
        _countDownGO.GetComponentInChildren<AnimationTools>().onAnimationEnd = delegate()
        {
            // 关闭倒计时动画
            _countDownGO.SetActive(false);
            // Refills the clock from passTime, discarding whatever ticked away while the animation
            // ran.
            _time = curLevel.passTime;
            // 关卡进度
            AdManager.instance.curAd.StartLevel(curLevel.group + string.Empty);
            AdManager.instance.curAd.SetLevel(curLevel.group);
            UIManager.instance.hud.strakeTop.SetActive(true);
            // The HUD setup is wrapped so it can run either now or later, when the newbie window
            // calls onEnd.
            Action action = delegate()
            {
                LevelType levelType = curLevel.levelType;
                //不是特殊关卡
                if(!curLevel.special)
                {
                    UIManager.instance.hud.ShowQuestTip();
                }
                else
                {
                    UIManager.instance.hud.ShowProgressPanel();
                }
                

                UIManager.instance.hud.ShowExtraInfo(false, string.Empty);
                // 更新关卡信息
                if (_subLevelIndex < _subLevelCount - 1)
                {
                    _nextSect = GetLevelFromId(_curLevel.id + 1);
                }
                // _stages holds the cumulative fractions built by GetSubLevelInfo, giving the
                // progress bar one mark per sub-level.
                UIManager.instance.hud.InitProgress(true, _stages);
                UIManager.instance.hud.ShowLevelInfo(!curLevel.special&&!PlayerData.instance.onLuckyTask, curLevel.group);
                //切换关卡不显示目标
                if (levelType != LevelType.Endless && levelType != LevelType.TimeTrial)
                {
                    if (levelType != LevelType.Overtake && levelType != LevelType.ComboOvertake)
                    {
                        UIManager.instance.hud.InitProgress(true, null);
                    }
                    else
                    {
                        UIManager.instance.hud.InitProgress(false, null);
                        if (!PlayerData.instance.guideOverTake && levelType != LevelType.ComboOvertake)
                        {
                            UIManager.instance.hud.ShowGuideOverTake();
                        }
                    }
                }
                else
                {
                    UIManager.instance.hud.InitProgress(false, null);
                    float bestDistance = 0;
                    if (levelType != LevelType.Endless)
                    {
                        bestDistance = PlayerData.instance.timetrialBestDistance;
                    }
                    else
                    {
                        //用来测试无尽关卡的相对位置
                        var remainTimeRT = UIManager.instance.hud.remainTimeGO.GetComponent<RectTransform>();
                        var distanceRT = UIManager.instance.hud.distanceGO.GetComponent<RectTransform>();
                        // Moves the distance readout into the remaining-time slot, which Endless
                        // hides.
                        distanceRT.anchoredPosition = remainTimeRT.anchoredPosition;

                        bestDistance = PlayerData.instance.bestDistance;
                        UIManager.instance.hud.ShowRemainTime(false, _time);
                    }
                    // A stored best of 0 means no record yet, so nothing is shown.
                    if (bestDistance > 0)
                    {                        
                        UIManager.instance.hud.ShowBestDistance (true, bestDistance);
                    }
                }
                //Gold关卡显示金币的个数
                if(levelType == LevelType.Gold)
                {
                    UIManager.instance.hud.goldGO.SetActive(true);
                    UIManager.instance.hud.txtGold.text = goldCollection + string.Empty;
                }                

            
            };
            
            if (PlayerData.instance.newBie)
            {
                // 打开新手储存的面板
                WPanelInterface wp = TSingleton<UIManagerT>.Singleton.ShowWindow("NewBie_UI");
                GameObject newBieGO = wp.GetGameObject();

                // Outside Running, FixedUpdate does nothing, so the clock stays frozen during the
                // tutorial while Update still runs CheckLevel.
                GameStateManager.state = GameState.NewBie;
                newBieGO.GetComponent<UINewBie>().onEnd = action;
            }
            else
            {
                action();
            }
        };
    }
    
    // 进入新手阶段
    void StartNewBie()
    {
        // Logs the tutorial event and then runs the normal countdown; the newbie branch inside
        // StartCountDown handles the rest.
        AdManager.instance.curAd.OnEvent("NewBie");
        StartCountDown();
    }
    
    // 车辆播放函数(新手引导的时候用)
    public void PlayCar()
    {
        // Gives the four cars from ShowCarsNewBieStep speeds of 8 to 20 so they spread apart; the
        // fields are null until ShowCarsNewBieStep has run.
        _car1.GetComponent<VehicleObject>()._targetSpeed = 8;
        _car2.GetComponent<VehicleObject>()._targetSpeed = 12;
        _car3.GetComponent<VehicleObject>()._targetSpeed = 16;
        _car4.GetComponent<VehicleObject>()._targetSpeed = 20;
    }

    // 展示curLevel新手环节
    public void ShowCarsNewBieStep()
    {
        // Spawns four copies of one car 50 units ahead of the bike, one per lane (x of about ±5.5
        // and ±1.8), all at speed 12 so they hold formation until PlayCar.
        GameObject carPrefab = Resources.Load("Model/Vehicle/Car06") as GameObject;
        _car1 = Instantiate(carPrefab);
        _car2 = Instantiate(carPrefab);
        _car3 = Instantiate(carPrefab);
        _car4 = Instantiate(carPrefab);
        _car1.GetComponent<VehicleObject>()._targetSpeed = 12;
        _car2.GetComponent<VehicleObject>()._targetSpeed = 12;
        _car3.GetComponent<VehicleObject>()._targetSpeed = 12;
        _car4.GetComponent<VehicleObject>()._targetSpeed = 12;
        _car1.transform.position = new Vector3(-5.5f, 0.01f, BikeControlEx.instance.transform.position.z + 50);
        _car2.transform.position = new Vector3(-1.8f, 0.01f, BikeControlEx.instance.transform.position.z + 50);
        _car3.transform.position = new Vector3(1.9f, 0.01f, BikeControlEx.instance.transform.position.z + 50);
        _car4.transform.position = new Vector3(5.5f, 0.01f, BikeControlEx.instance.transform.position.z + 50);
    }

    void Update()
    {
        // OnEnterLevel sets Finished, so CheckLevel stays off until StartCountDown sets Running.
        // OnLevelPass and OnLevelFail set Finished again, which keeps them from firing more than
        // once per run.
        if (GameStateManager.state == GameState.Finished)
            return;
        // 每帧更新关卡状态
        CheckLevel();
    }
    
    // 倒计时
    private void CountDown()
    {
        // Each call shows the current value and then decrements it. Starting from 3, the calls
        // show 3, 2, 1 and 0, then -1, which closes the window and cancels pending Invoke calls of
        // this method.
        ShowCountDown(_countDownTime);
        if (_countDownTime < 0)
            CancelInvoke("CountDown");
        _countDownTime--;
    }
    
    // 时间字段
    public float time
    {
        get
        {
            return _time;
        }
        // The setter replaces the value outright; AddTime adds to it and also plays the HUD
        // effect.
        set
        {
            _time = value;
        }
    }

    // 更新剩余时间
    void FixedUpdate()
    {
        // Ticks the race clock at the physics rate, and only in the Running state with a level
        // set.
        if (GameStateManager.state != GameState.Running)
            return;
        if (curLevel == null)
            return;
        if (PlayerData.instance.newBie)
        {
            // In the tutorial the clock never runs. Instead the level's distance is set to the
            // group total plus the bike's z, written into the shared LevelInfo object. Because
            // this always stays ahead of the bike's z, the distance-based pass checks in
            // CheckLevel cannot succeed here.
            _curLevel.distance = _totalDistance + (int)BikeControlEx.instance.transform.position.z;
            _subDistance = _curLevel.distance;
            return;
        }
        if (_time > 0)
        {
            _time -= Time.deltaTime;
            totalTime += Time.deltaTime;
            // The warning sound turns on once the truncated time reaches 10: 10.9 truncates to 10
            // and gives true, while 11.0 gives false.
            SoundManger.instance.PlayCountDownSound((int)_time <= 10);
        }
        else
        {
            // Clamped so the <= 0 checks in CheckLevel see exactly zero after time runs out.
            _time = 0;
            SoundManger.instance.PlayCountDownSound(false);
        }
    }

    public LevelInfo nextSect
    {
        get { return _nextSect; }
    }
    
    // 检查关卡
    void CheckLevel()
    {
        // Distance travelled is the bike's z position, and speedKmh drives both scoring and the
        // speed effects.
        if (BikeControlEx.instance == null)
            return;

        float distance = BikeControlEx.instance.position.z;
        float speed = BikeControlEx.instance.speedKmh;
        // 关卡类型
        LevelType levelType = curLevel.levelType;
        // 更新UI信息
        UIManager.instance.hud.ShowDistance(true, distance / 1000);

        if (levelType != LevelType.Endless)
        {
            UIManager.instance.hud.ShowRemainTime(true, _time);
        }

        // Score per frame is 0 below 40 km/h, otherwise 7·v³/10,000,000, times 1.4 from 100 km/h.
        // At 40 it is 0.0448; at 100 it is 0.7 × 1.4 = 0.98, and 1.666 in the oncoming lanes.
        float frameScore = 0;
        if (speed >= 40)
        {
            frameScore = (speed * speed * speed * 7) / 10000000f;
            if (speed >= 100)
            {
                frameScore *= 1.4f;
            }
        }
        //在左侧行驶
        if (curLevel.trackType != TrackType.Single)
        {
            if (BikeControlEx.instance.transform.position.x < 0)
            {
                _oppositeDirectionTime += Time.deltaTime;
                _totalOppositeDirectionTime += Time.deltaTime;
                frameScore *= 1.7f;
            }
            else
            {
                _oppositeDirectionTime = 0;
            }
            UIManager.instance.hud.ShowOpposingTime(_oppositeDirectionTime);
        }

        //计算分数
        totalScore += frameScore;
        UIManager.instance.hud.ShowScoer(totalScore);

        // 刷新关卡状态
        if (distance >= _subDistance)
        {
            if (_subLevelIndex < _subLevelCount - 1)
            {
                _subLevelIndex++;
                // Goes through the curLevel setter, which adds the new sub-level's passTime to the
                // clock and raises onChangeLevel; the next sub-level is taken to have id + 1.
                curLevel = GetLevelFromId(_curLevel.id + 1);
                _subDistance += curLevel.distance;
                // levelType was read at the top, so this test and the switch below still use the
                // type of the sub-level just finished.
                if (levelType != LevelType.Endless && levelType != LevelType.Gold && levelType != LevelType.TimeTrial)
                {
                    UIManager.instance.hud.RefreshFlag(_subLevelIndex);
                }
            }

        }
        //将提示改为显示目标
        string questTip = string.Empty;
        // Default goal text; the LimitTime, LimitSpeed, Overtake and ComboOvertake cases overwrite
        // it every frame.
        UIManager.instance.hud.txtQuestTip.text = Language.instance.GetText(41);
        UIManager.instance.hud.txtQuestTip2.text = Language.instance.GetText(41);

        int index = -1;
        //airfow
        if (BikeControlEx.instance.speedKmh >= GlobalConfig.SHOW_WIND_SPEED_KMH)
        {
            UIManager.instance.hud.ShowWind(true);
            _speedEffect.SetActive(true);
            // Integer division picks the particle tier: 75 km/h gives 15/30 = 0, 95 gives 35/30 =
            // 1, 150 gives 3, clamped to 2. Speeds under 60 give 0 at most.
            index = Mathf.Clamp(((int)BikeControlEx.instance.speedKmh - 60) / 30, 0, 2);
        }
        else
        {
            index = -1;
            UIManager.instance.hud.ShowWind(false);
            _speedEffect.SetActive(false);
        }

        // Exactly one particle system is active for index 0 to 2 and none for -1; any beyond the
        // third never shows.
        for (int i = 0, length = _speedPs.Length; i < length; i++)
        {
            _speedPs[i].gameObject.SetActive(index == i);
        }

        //speed time don't has limit speee
        if (levelType != LevelType.LimitSpeed)
        {
            if (distance < _totalDistance)
            {
                if (speed >= 100)
                {
                    _speedTime += Time.deltaTime;
                    _totalSpeedTime += Time.deltaTime;
                }
                else
                {
                    _speedTime = 0;
                }
            }
            UIManager.instance.hud.ShowSpeedTime(true, _speedTime, false);
        }
        switch (levelType)
        {
            //切换后代表超时关卡，限定时间和距离
            case LevelType.LimitTime:
                //将提示改为显示目标
                UIManager.instance.hud.txtQuestTip.text = string.Format(Language.instance.GetText(42), curLevel.passTime, Math.Round(curLevel.distance / 1000.0f, 2));
                UIManager.instance.hud.txtQuestTip2.text = string.Format(Language.instance.GetText(42), curLevel.passTime, Math.Round(curLevel.distance / 1000.0f, 2));

                // Passing needs the level's own distance before the clock hits 0. With time at 0
                // but the distance already reached, neither branch fires.
                UIManager.instance.hud.UpdateCursor(distance / curLevel.distance);
                if (_time <= 0)
                {
                    if (distance < curLevel.distance)
                    {
                        Debug.Log("Fail");
                        OnLevelFail();
                    }
                }
                else if (distance >= curLevel.distance)
                {
                    Debug.Log("pass");
                    OnLevelPass();
                }
                break;
            //切换后代表限速
            case LevelType.LimitSpeed:
                //将提示改为显示目标                
                questTip = string.Format(Language.instance.GetText(44), curLevel.param1, curLevel.param2);
                UIManager.instance.hud.txtQuestTip.text = questTip;
                UIManager.instance.hud.txtQuestTip2.text = questTip;

                if (distance < curLevel.distance)
                {
                    // Speed is rounded up before the test. For example, with param1 = 120 and
                    // param2 = 5, a reading of 119.2 counts, and 5 accumulated seconds at that
                    // level set the latch.
                    if (Mathf.CeilToInt(speed) >= curLevel.param1)
                    {
                        _speedTime += Time.deltaTime;
                        _totalSpeedTime += Time.deltaTime;
                        if (_speedTime >= curLevel.param2)
                        {
                            _rearchSpeed = true;
                        }
                    }
                    else
                    {
                        // Once the latch is set, dropping below the target speed no longer clears
                        // the streak.
                        if (!_rearchSpeed)
                        {
                            _speedTime = 0;
                        }
                    }
                }

                UIManager.instance.hud.ShowTaskSpeed(true, curLevel.param1);
                UIManager.instance.hud.UpdateCursor(distance / curLevel.distance);
                UIManager.instance.hud.ShowSpeedTime(true, _speedTime, _rearchSpeed);

                // Running out of time fails even with the speed goal met; reaching the distance
                // passes only with the latch set.
                if (_time <= 0)
                {
                    OnLevelFail();
                }
                else
                {
                    if (distance >= curLevel.distance)
                    {
                        if (_rearchSpeed)
                            OnLevelPass();
                        else
                            OnLevelFail();
                    }
                }

                break;
            //切换后代表特殊关卡
            case LevelType.Sub:
            case LevelType.Gold:
                // Sub and Gold measure against the cumulative section end and the group total
                // rather than a single level's distance.
                UIManager.instance.hud.UpdateCursor(distance / _totalDistance);
                if (_time <= 0)
                {
                    if (distance < _subDistance)
                    {
                        OnLevelFail();
                    }
                }
                else if (distance >= _subDistance)
                {
                    // Passing needs the last sub-level; earlier ones were already advanced at the
                    // top of this method in the same frame.
                    if (_subLevelIndex >= _subLevelCount - 1)
                    {
                        OnLevelPass();
                    }
                }
                break;
            //切换后代表超车关卡
            case LevelType.Overtake:
                //将提示改为显示目标
                questTip = string.Format(Language.instance.GetText(46), curLevel.passTime, curLevel.param1);
                UIManager.instance.hud.txtQuestTip.text = questTip;
                UIManager.instance.hud.txtQuestTip2.text = questTip;

                // The goal is a count in param1 read from the HUD's running overtake total;
                // distance only moves the cursor.
                UIManager.instance.hud.UpdateCursor(distance / _curLevel.distance);
                UIManager.instance.hud.ShowExtraInfo(true, "超车数量 :  " + UIManager.instance.hud._totalOverTakeNum + " / " + _curLevel.param1);
                if (_time <= 0)
                {
                    OnLevelFail();
                }
                else
                {
                    if (UIManager.instance.hud._totalOverTakeNum >= _curLevel.param1)
                    {
                        OnLevelPass();
                    }
                }
                break;
            // 连续超车
            case LevelType.ComboOvertake:
                //将提示改为显示目标
                UIManager.instance.hud.txtQuestTip.text = string.Format(Language.instance.GetText(116), curLevel.passTime, curLevel.param1);
                UIManager.instance.hud.txtQuestTip2.text = string.Format(Language.instance.GetText(116), curLevel.passTime, curLevel.param1);   

                UIManager.instance.hud.UpdateCursor(distance / _curLevel.distance);
                // ComboOvertake reads the HUD's consecutive counter instead of the running total.
                UIManager.instance.hud.ShowExtraInfo(true, "连续超车数量 :  " + UIManager.instance.hud._overtakeCarCount + " / " + _curLevel.param1);

                if (_time <= 0)
                {
                    OnLevelFail();
                }
                else
                {
                    if (UIManager.instance.hud._overtakeCarCount >= _curLevel.param1)
                    {
                        OnLevelPass();
                    }
                }
                break;
            //切换后代表计时关卡
            case LevelType.TimeTrial:
                // TimeTrial has no pass condition here and ends only when time runs out; Endless
                // has no case and never ends from this method.
                if (_time <= 0)
                {
                    OnLevelFail();
                }
                break;
            default:
                break;
        }
    }

    // 总路程
    public int totalDistance
    {
        // Sub levels report the summed group distance; every other type reports the current
        // level's own distance.
        get { return curLevel.levelType == LevelType.Sub ? _totalDistance : curLevel.distance; }
    }

    // 刷新超车数量带来的分数变化
    public void AddOverTakeScore(int overTake)
    {
        // Each overtake is worth 100, capped per call. With a cap of 510, 3 overtakes add 300 and
        // 6 add 510.
        totalScore += Mathf.Min(_maxOvertakeScore, overTake * 100);
    }

    /// <summary>
    /// Sum of the distances of all sub-levels in the current group, taken from GetSubLevelInfo.
    /// </summary>
    private int _totalDistance;
    private float _subDistance;
    /// <summary>
    /// Set in OnEnterLevel from the vehicle's top speed.
    /// </summary>
    public float _maxOvertakeScore;

    // 未通过关卡执行函数
    private void OnLevelFail()
    {
        Debug.Log("over");
        SoundManger.instance.PlayCountDownSound(false);
        // Finished stops Update from calling CheckLevel again, so this runs once per level; the
        // win streak resets.
        GameStateManager.state = GameState.Finished;
        _speedEffect.SetActive(false);
        UIManager.instance.hud.GameOver(false);
        PlayerData.instance.comboWinCount = 0;
    }

   
    public void CheckForDraw()
    {
        // The draw panel shows only when the saved DrawCount is exactly 1 and a "free" video is
        // available; any other count hides it.
        if(PlayerPrefs.GetInt("DrawCount",0)==1&&LorroFenAdManager.Instance.HasVideo("free"))
        {
            HUD.instance.DrawPanel.gameObject.SetActive(true);
        }
        else
        {
            HUD.instance.DrawPanel.gameObject.SetActive(false);
        }
    }
    
    // 通过关卡
    private void OnLevelPass()
    {
        Debug.Log("通关成功");
        // Records the win, stops the warning sound and extends the win streak before setting
        // Finished.
        GameDataManager.AddSuccessCount();
        GameDataManager.AddPiggySuccessCount();
        LorroFenAdManager.Instance.ShowBanner(AlneNorAd.TOP, "end");
        BikeControlEx.instance.ShowEnd();
        HUD.instance.SetContinousFailedCount();
        SoundManger.instance.PlayCountDownSound(false);
        //更新玩家连续完成关卡的数量
        PlayerData.instance.comboWinCount++;
        
        // 调用Q讯的关卡完成接口
        AdManager.instance.curAd.FinishLevel(curLevel.group + string.Empty);
        AdManager.instance.curAd.HighUnLockLevel(curLevel.group.ToString());
        GameStateManager.state = GameState.Finished;
        if (PlayerData.instance.haveUpBikeAttribute)
        {
            StartCoroutine(WaitShow());
        }
        // Gold levels pay what was collected this run; other types pay the level's fixed prize.
        int gold = curLevel.levelType == LevelType.Gold?goldCollection:curLevel.prize;
        // Distance is the bike's posZ in km, followed by this run's totals for time, overtakes,
        // high-speed time, opposite-lane time and score.
        UIManager.instance.hud.settlement.Show(true
                                               , gold
                                               , BikeControlEx.instance.posZ/1000.0f, totalTime
                                               , UIManager.instance.hud._totalOverTakeNum, _totalSpeedTime
                                               , _totalOppositeDirectionTime, totalScore);
        // 解锁下一关
        if (!PlayerData.instance.onLuckyTask) {
            // Lucky-task runs unlock nothing; otherwise the next group is unlocked.
            PlayerData.instance.UnlockLevel(curLevel.group + 1);
        }
        //记录1——10关的数据
        if (PlayerData.instance.curLevel >= 1 && PlayerData.instance.curLevel <= 10)
        {
            AdManager.instance.CarEventTime("level1_10", "Car");
        }
        //记录11——20关的数据
        else if (PlayerData.instance.curLevel > 10 && PlayerData.instance.curLevel <= 20)
        {
            AdManager.instance.CarEventTime("level1_20", "Car");
        }    //记录21——30关的数据
        else if (PlayerData.instance.curLevel > 20 && PlayerData.instance.curLevel <= 30)
        {
            AdManager.instance.CarEventTime("level1_30", "Car");
        }
        //记录31——40关的数据
        else if (PlayerData.instance.curLevel > 30 && PlayerData.instance.curLevel <= 40)
        {
            AdManager.instance.CarEventTime("level1_40", "Car");
        }
        //记录41——50关的数据
        else if (PlayerData.instance.curLevel > 40 && PlayerData.instance.curLevel <= 50)
        {
            AdManager.instance.CarEventTime("level1_50", "Car");
        }
        //记录51——60关的数据
        else if (PlayerData.instance.curLevel > 50 && PlayerData.instance.curLevel <= 60)
        {
            AdManager.instance.CarEventTime("level1_60", "Car");
        }
    }
    /// <summary>
    /// Started only when haveUpBikeAttribute is set; waits one second before deciding on the draw
    /// panel.
    /// </summary>
    IEnumerator WaitShow()
    {
        yield return new WaitForSeconds(1);
        CheckForDraw();
    }
    
    public GameObject localMotor
    {
        get { return _localMotor; }
    }

    public GameObject _localMotor;
    
    // 加载关卡
    private void OnEnterLevel()
    {
        // Runs from sceneLoaded for every non-garage scene. It spawns the motor, camera, traffic,
        // effects and countdown object, then, outside DEBUG, resets all per-run counters and sets
        // up the traffic lanes.
        PlayerData.instance.startLevel = true;
        //Q讯隐藏广告
        AdManager.instance.curAd.HideBanner();
        // Without a try-use car, the prefab source is checked in the order newbie, free bike,
        // lucky task, then the owned current vehicle.
        if (!GaragePanel.IsTryUseCar)
        {
            if (PlayerData.instance.newBie||PlayerData.instance.newBieBuyMotor)
            {
                // _motorPrefab is a field, not a local. Only the branches that match a case assign
                // it. If the try-use id falls to the default, _motorPrefab still holds the prefab
                // loaded by the previous level.
                _motorPrefab = Resources.Load("Model/Vehicle/" + VehicleManager.instance.GetNewBieVehicleInfo().prefab) as GameObject;
                Debug.Log("newBie/newBieBuyMotor");
            }
            else if (PlayerData.instance.UseFreeBike)
            {
                _motorPrefab = Resources.Load("Model/Vehicle/" + VehicleManager.instance.GetFreeVehicleInfo().prefab) as GameObject;
                Debug.Log("FreeBike");
            }
            else if (PlayerData.instance.onLuckyTask) {
                _motorPrefab = Resources.Load ("Model/Vehicle/" + VehicleManager.instance.GetVehicleInfo (PlayerData.instance.luckyMotorId).prefab) as GameObject;
                Debug.Log("LuckyTask");
            }
            else
            {
                _motorPrefab = Resources.Load("Model/Vehicle/" + PlayerData.instance.curVehicle.cfg.prefab) as GameObject;
                Debug.Log("Other");
            }
        }
        else
        {
            // Try-use ids 2 to 11 each map to a fixed prefab name, and the mapping is not in
            // numeric order.
            switch (GaragePanel.TryUseCarId)
            {
                case 2:
                    _motorPrefab = Resources.Load("Model/Vehicle/motor2") as GameObject;
                    break;
                case 3:
                    _motorPrefab = Resources.Load("Model/Vehicle/motor1") as GameObject;
                    break;
                case 4:
                    _motorPrefab = Resources.Load("Model/Vehicle/motor7") as GameObject;
                    break;
                case 5:
                    _motorPrefab = Resources.Load("Model/Vehicle/motor3") as GameObject;
                    break;
                case 6:
                    _motorPrefab = Resources.Load("Model/Vehicle/motor8") as GameObject;
                    break;
                case 7:
                    _motorPrefab = Resources.Load("Model/Vehicle/motor4") as GameObject;
                    break;
                case 8:
                    _motorPrefab = Resources.Load("Model/Vehicle/motor5") as GameObject;
                    break;
                case 9:
                    _motorPrefab = Resources.Load("Model/Vehicle/motor6") as GameObject;
                    break;
                case 10:
                    _motorPrefab = Resources.Load("Model/Vehicle/motor11") as GameObject;
                    break;
                case 11:
                    _motorPrefab = Resources.Load("Model/Vehicle/motor9") as GameObject;
                    break;
                default:
                    break;
            }
        }
        // 加载出当前摩托车和当前摄像机
        GameObject motor = GameObject.Instantiate(_motorPrefab);
        
        _localMotor = motor;

        // A Reflect-tagged object, if the scene has one, starts at the motor's position and then
        // follows the bike.
        GameObject reflectobj = GameObject.FindGameObjectWithTag("Reflect");
        if (reflectobj != null)
        {
            reflectobj.transform.position = motor.transform.position;
            reflectobj.AddComponent<FollowBike>();
        }
            
        GameObject mainCamPrefab = Resources.Load("Main Camera") as GameObject;

        GameObject mainCam = Instantiate(mainCamPrefab);

        GameObject trafficManagerPrefab = Resources.Load("TrafficManager") as GameObject;

        Instantiate(trafficManagerPrefab);

        

        GameObject speedEffectPrefab = Resources.Load("Effect/Speed") as GameObject;

        _speedEffect = Instantiate(speedEffectPrefab);

        // The speed effect rides 32 units ahead of the camera on z and stays hidden until
        // CheckLevel turns it on.
        FollowTarget ft = _speedEffect.AddComponent<FollowTarget>();

        // Collected while the effect is still active, so CheckLevel can toggle the individual
        // particle systems later.
        _speedPs = _speedEffect.GetComponentsInChildren<ParticleSystem>();

        ft.target = mainCam.transform;

        ft.offset = new Vector3(0, 0, 32);

        _speedEffect.SetActive(false);
        // 非城镇的白天关卡加上太阳耀斑
        if (curLevel.sceneType != SceneType.Town && curLevel.sceneTime == SceneTime.Noon)
        {
            GameObject flare = Resources.Load("Flares/SunFlare") as GameObject;
            Instantiate(flare);
        }
        else
        {
            GameObject.FindGameObjectWithTag("FlareCamera").SetActive(false);
        }

        // In the tutorial a single car is placed 70 units ahead with its VehicleObject disabled,
        // so it stays still.
        if (PlayerData.instance.newBie)
        {
            GameObject carPrefab = Resources.Load("Model/Vehicle/Car02") as GameObject;
            _car = Instantiate(carPrefab);
            _car.transform.position = new Vector3(2.0f, 0, 70);
            _car.GetComponent<VehicleObject>().enabled = false;

        }
        
        // Created hidden; StartCountDown shows it and isOnCountDown reads its active state.
        _countDownGO = Instantiate(Resources.Load<GameObject>("StartAnimationParent"));

        _countDownGO.SetActive(false);

        FollowCamera fc = _countDownGO.AddComponent<FollowCamera>();

        fc.target = mainCam.transform;

        // Finished keeps CheckLevel off until the countdown. In DEBUG the race starts at once and
        // the resets below are skipped, so values from the previous run remain.
        GameStateManager.state = GameState.Finished;
        if (GlobalConfig.DEBUG)
        {
            GameStateManager.state = GameState.Running;
            return;
        }

        // Top speed is the first attribute: the vehicle's max for newbie, try-use, free and lucky
        // bikes, and interpolated by upgrade level for an owned bike.
        float maxSpeed = 0;
        if (PlayerData.instance.newBie || PlayerData.instance.newBieBuyMotor)
        {
            Debug.Log("newnew");
            var newInfo = VehicleManager.instance.GetNewBieVehicleInfo();
            maxSpeed = newInfo.maxAttr[0];
        }
        else if (GaragePanel.IsTryUseCar)
        {
            Debug.Log("tryuse");
            var newInfo = VehicleManager.instance.GetVehicleInfo(GaragePanel.TryUseCarId);
            maxSpeed = newInfo.maxAttr[0];
        }
        else if (PlayerData.instance.UseFreeBike)
        {
            Debug.Log("freebike");
            var newInfo = VehicleManager.instance.GetFreeVehicleInfo();
            maxSpeed = newInfo.maxAttr[0];
        }
        else if (PlayerData.instance.onLuckyTask) {
            Debug.Log("luckytask");
            var newInfo = VehicleManager.instance.GetVehicleInfo (PlayerData.instance.luckyMotorId);
            maxSpeed = newInfo.maxAttr [0];
        }
        else
        {
            Debug.Log("other");
            var cfg = VehicleManager.instance.GetVehicleInfo(PlayerData.instance.curUseVehicle);
            // Linear upgrade curve: with start 80, max 120, 10 levels and upgrade level 5, the
            // result is 80 + 5·40/10 = 100.
            maxSpeed = cfg.startAttr[0] + PlayerData.instance.curVehicle.attrLevel[0] * (cfg.maxAttr[0]-cfg.startAttr[0]) / cfg.maxLevelAttr[0];
        }
        totalScore = 0f;
        // Cap grows 20 per unit of top speed above 83, e.g. 100 gives 17·20 + 170 = 510.
        _maxOvertakeScore = (maxSpeed - 83) * 20 + 170f; 
        // Both start at the first sub-level's distance. GetSubLevelInfo below replaces
        // _totalDistance with the group sum, while _subDistance stays at the first section's end.
        _totalDistance = curLevel.distance;
        _subDistance = curLevel.distance;
        _subLevelIndex = 0;
        _subLevelCount = 0;
        // Overwrites the time the curLevel setter added during LoadLevel.
        _time = curLevel.passTime;
        //重置计算每关Gold
        _gold = 0;
        _countDownTime = 3;
        _rearchSpeed = false;
        _speedTime = 0;
        _totalSpeedTime = 0;
        _oppositeDirectionTime = 0; 
        _totalOppositeDirectionTime = 0;

        PlayerData.instance.reviveCount = 0;
        PlayerData.instance.diamodReviveCount = 0;

        // Also refills _stages and sets _subLevelCount through the out parameter, so the zero
        // assigned just above never survives.
        _totalDistance = GetSubLevelInfo(curLevel.group, _stages, out _subLevelCount);//整合关卡路程

        TrafficSegment seg = new TrafficSegment();
        // A two-way track puts lanes 0 and 1 (x -5.43 and -1.82) in the oncoming list and keeps 2
        // and 3 as forward lanes; a single track uses all four lanes forward.
        seg.hasOppositeLanes = (_curLevel.trackType == TrackType.Two);
        float[] posList = { -5.43f, -1.82f, 1.82f, 5.43f };
        for (int i = 0; i < 4; i++)
        {
            if (seg.hasOppositeLanes && i < 2)
                continue;
            seg.lanes.Add(posList[i]);
        }
        if (seg.hasOppositeLanes)
        {
            for (int i = 0; i < 2; i++)
            {
                seg.oppositeLanes.Add(posList[i]);
            }
        }
        seg.laneWidth = 3.63f;
        TrafficManager.Instance.SetTrafficSegment(seg);
        // 多人的时候
        if (isMultiplay)
        {
            // In multiplayer the locally spawned motor is hidden.
            motor.SetActive(false);
            var multiplayManager = TSingletonn<MultiplayGameManager>.Instance;
        }
    }

    public int goldCollection
    {
        get
        {
            return _gold;
        }
    }

    /// <summary>
    /// Each call adds one coin; OnEnterLevel resets the count, and Gold levels pay it out on a
    /// pass.
    /// </summary>
    public void AddGold()
    {
        _gold++;
    }

    /// <summary>
    /// Negative values take time away; the HUD plays the matching effect either way.
    /// </summary>
    public void AddTime(float addValue)
    {
        _time += addValue;
        HUD.instance.PlayAddOrSubTime(addValue);
    }

    private GameObject _countDownGO;
    private GameObject _speedEffect;
    private ParticleSystem[] _speedPs;
    private GameObject _car;

    GameObject _motorPrefab;

    private bool _showStartLevelInterst;

    public LevelInfo curLevel
    {
        get { return _curLevel; }
        set {
            _curLevel = value;
            // Adds rather than replaces, so each sub-level switch extends the clock: 20 s left
            // plus a passTime of 30 gives 50 s.
            _time += _curLevel.passTime;
            // 竞速关卡增加剩余时间时改用此方法提示玩家
            if (_curLevel.levelType == LevelType.Sub && _curLevel.name == null)
            {
                HUD.instance.PlayAddOrSubTime(_curLevel.passTime);
            }
            // Uses _subLevelIndex as already incremented by CheckLevel, so nextSect is refreshed
            // only while a later sub-level exists.
            if (_subLevelIndex < _subLevelCount - 1)
            {
                _nextSect = GetLevelFromId(_curLevel.id + 1);    // 下个关卡的数据
            }
            
            // 关卡改变
            if (onChangeLevel != null)
            {
                onChangeLevel (value);
            }
        }
    }

    /// <summary>
    /// _subLevelIndex is the 0-based sub-level in progress; _subLevelCount is how many entries
    /// share the group.
    /// </summary>
    int _subLevelIndex;
    int _subLevelCount;

    // 进行下一场景
    public void GoToNextLevel()
    {
        // Does nothing when no level is set or no level exists for the next group number.
        if (curLevel == null)
            return;
        // 当关卡正常执行
        int nextGroup = curLevel.group + 1;
        LevelInfo nextLevel = GetLevelFromGroup(nextGroup);
        if (nextLevel != null)
        {
            // The backing field is set first, and LoadLevel then assigns it again through the
            // setter, so the setter's side effects run once.
            _curLevel = nextLevel;
            LoadLevel(nextLevel);
        }
    }

    // 加载关卡
    public void LoadLevel(LevelInfo level)
    {
        // curLevel must be assigned before the scene coroutine starts, because OnEnterLevel reads
        // it when the scene arrives.
        isMultiplay = false;
        totalTime = 0f;
        MusicManager.instance.StopMusic ();
        ShowLoading(true);
        curLevel = level;
        StartCoroutine(LoadScene(level));
    }
    
    public void LoadMultiplayLevel(LevelInfo level)
    {
        // Only opens the network connection through the NetworkManager singleton.
        TSingletonn<NetworkManager>.Instance.Connect ();
    }

    public void SetMultiplayLevel(LevelInfo level){
        // Sets up a multiplayer run without loading a scene, recording the level's sceneName for
        // later use.
        isMultiplay = true;
        totalTime = 0f;
        curLevel = level;
        _curSceneName = curLevel.sceneName;
    }
    
    public void LoadMultiplayLevel(bool isMasterClient)
    {
        MusicManager.instance.StopMusic ();
        ShowLoading (true);

        // Only the master client issues the Photon scene load; other clients only show the loading
        // panel here.
        if (isMasterClient) {
            StartCoroutine (LoadMultiplayScene (curLevel));
        }
    }

    IEnumerator LoadMultiplayScene(LevelInfo level){
        
        // Unlike LoadScene, this path uses the level's sceneName field rather than building a name
        // from the scene enums.
        PhotonNetwork.LoadLevel (level.sceneName);
        
        yield return null;
    }
    
    // 重置当前关卡
    public void ResetLevel()
    {
        // Reloads the run from the first table entry of the current group, so a restart always
        // begins at its first sub-level.
        if (curLevel != null)
        {
            TSingleton<UIManagerT>.Singleton.DestroyWindow("LevelCanvas");
            LevelInfo firstLevel = GetLevelFromGroup(curLevel.group);
            // For group 1 the current level's distance is set back to the group total, which
            // FixedUpdate had overwritten during the tutorial.
            if (_curLevel.group  == 1)
            {
                //如果是新手引导，则说明位置没有变化
                curLevel.distance = _totalDistance;
            }
            else
            {
                if (firstLevel.levelType == LevelType.Endless || firstLevel.levelType == LevelType.TimeTrial)
                {            
                    // The saved code packs three digits: 123 gives track 1 (Two), scene 2 (Town)
                    // and time 3 (Night). Other track digits mean Single; scene digits beyond 3
                    // mean MarsRegion, and time digits other than 1 or 2 mean Night.
                    int trackType = PlayerData.instance.lastSpecilLevel / 100;
                    int sceneType = (PlayerData.instance.lastSpecilLevel % 100) / 10 ;
                    int sceneTime = (PlayerData.instance.lastSpecilLevel % 100) % 10;
                    firstLevel.trackType = (trackType == 1) ? TrackType.Two : TrackType.Single;
                    firstLevel.sceneType = (sceneType == 1?SceneType.Countryside:sceneType == 2?SceneType.Town:sceneType == 3?SceneType.Beech:SceneType.MarsRegion);                    
                    firstLevel.sceneTime = (sceneTime == 1)?SceneTime.Noon:(sceneTime == 2?SceneTime.Dusk:SceneTime.Night);
                }
            }
            LoadLevel(firstLevel);
        }
    }

    public string _curSceneName;
    public string curSceneName
    {
        get { return _curSceneName;}
    }
    IEnumerator LoadScene(LevelInfo level)
    {
        string sceneName = string.Empty;
        // Scene names follow the pattern SceneType_SceneTime built from the enum names; lucky
        // tasks always use Grass_Noon.
        sceneName = level.sceneType.ToString() + "_" + level.sceneTime.ToString();
        if(PlayerData.instance.onLuckyTask){
            sceneName = "Grass_Noon";
        }
        // Synchronous load: the scene is replaced on the next frame, and sceneLoaded then calls
        // OnEnterLevel.
        SceneManager.LoadScene(sceneName);
        yield return null;
    }

    private LevelInfo _nextSect;

    private LevelInfo _curLevel;

    private AsyncOperation _loadOperation;

    public bool isLoading{
        get{
            return _isLoading;
        }
    }
    bool _isLoading  =false;
    
    // 展示关卡信息
    void ShowLoading(bool bVisible)
    {
        // Sets the loading flag for both branches; LoadingOver clears it after hiding the panel.
        _isLoading = true;
        if (bVisible)
        {
            loadingPanel = TSingleton<UIManagerT>.Singleton.ShowWindow("LoadingPanel");// 预先创建载入画面界面
        }
        else
        {
            // This branch relies on the panel stored by an earlier ShowLoading(true); it closes
            // that panel and stores the LevelCanvas window in the same field.
            loadingPanel.GetGameObject().GetComponent<LevelLoding>().OnClose();
            loadingPanel = TSingleton<UIManagerT>.Singleton.ShowWindow("LevelCanvas");
        }
    }

    // 倒计时
    public void ShowCountDown(int number)
    {
        Debug.Log(number);
        // Fetches the CountDown window on every call and updates the digit it shows.
        WPanelInterface wp = TSingleton<UIManagerT>.Singleton.ShowWindow("CountDown");
        GameObject go = wp.GetGameObject();
        if (go != null)
        {
            UnityEngine.UI.Image img = go.GetComponent<UnityEngine.UI.Image>();
            if (img != null)
            {
                if (number >= 0)
                {
                    img.gameObject.SetActive(true);
                    // number indexes countDownSprites directly, so it must stay below that array's
                    // length.
                    img.sprite = UIManager.instance.hud.countDownSprites[number];
                    if(number == 0)
                    {
                        // 0 gets a wide green sprite; every other digit gets the narrow white
                        // size.
                        img.rectTransform.sizeDelta = new Vector2(244, 58);
                        img.color = Color.green;
                    }
                    else
                    {
                        img.rectTransform.sizeDelta = new Vector2(82, 99);
                        img.color = Color.white;
                    }
                }
                else
                {
                    // Any negative number closes the window instead of drawing a digit.
                    go.GetComponent<WWindowDestroy>().OnClose();
                }
            }
        }
    }

    /// <summary>
    /// Starts at 3 and is set back to 3 by OnEnterLevel; CountDown decrements it.
    /// </summary>
    private int _countDownTime = 3;

    private float _time = 0f;
    /// <summary>
    /// Stored as ObscuredInt; read through goldCollection and incremented by AddGold.
    /// </summary>
    private ObscuredInt _gold = 0;

    private GameObject _car1;

    private GameObject _car2;

    private GameObject _car3;

    private GameObject _car4;
    
    /// <summary>
    /// _speedTime is the current streak the HUD shows; _totalSpeedTime keeps the sum for the
    /// settlement and is reset only on level entry.
    /// </summary>
    float _speedTime = 0;

    public float _totalSpeedTime = 0;

    float _oppositeDirectionTime = 0;
    public float _totalOppositeDirectionTime = 0;

    /// <summary>
    /// Latched once a LimitSpeed goal is met; only OnEnterLevel clears it.
    /// </summary>
    bool _rearchSpeed = false;

    /// <summary>
    /// Cumulative end fractions of each sub-level, rebuilt by GetSubLevelInfo and passed to the HUD
    /// progress bar.
    /// </summary>
    private List<float> _stages = new List<float>();

    private List<SpecialLevelModelInfo> _specialLevelModelInfos = new List<SpecialLevelModelInfo>();

    // 创建关卡组合
    public List<LevelInfo> GetGroupLevels(int groupIndex)
    {
        // Returns the first entry of each of the next page-size groups, starting at groupIndex +
        // 1. With groupIndex 0 it covers groups 1 to MAX_LEVEL_COUNT_PET_PAGE; missing groups are
        // skipped, so the list can be shorter.
        List<LevelInfo> levels = new List<LevelInfo>();
        for (int i = groupIndex, max = groupIndex + GlobalConfig.MAX_LEVEL_COUNT_PET_PAGE; i < max; i++)
        {
            LevelInfo info = GetLevelFromGroup(i + 1);
            if(info != null)
            {
                levels.Add(info);
            }
        }
        return levels;
    }

    //根据ID获取关卡数据
    public LevelInfo GetLevelFromId(int id)
    {
        // Linear scan by id; returns null when no entry matches.
        for (int i = 0; i < _levelInfos.Count; i++)
        {
            if (_levelInfos[i].id == id)
            {
                return _levelInfos[i];
            }
        }
        return null;
    }

    // 获取关卡总路程
    public int GetSubLevelInfo(int group, List<float> stages, out int levelCount)
    {
        // Sums the group's distances and records each section's end as a fraction. Distances 1000,
        // 2000 and 1000 give 4000, stages 0.25, 0.75 and 1.0, and levelCount 3; an empty group
        // gives 0 and empty stages.
        List<LevelInfo> levels = GetLevelsFromGroup(group);
        levelCount = levels.Count;
        int distance = 0;
        for (int i = 0; i < levels.Count; i++)
        {
            distance += levels[i].distance;
        }

        stages.Clear();
        float sectionEnd = 0;
        for (int i = 0; i < levels.Count; i++)
        {
            sectionEnd += levels[i].distance;
            stages.Add(sectionEnd / distance);
        }
        return distance;
    }

    // 根据关卡所在组ID获取关卡数据
    public LevelInfo GetLevelFromGroup(int group)
    {
        // Returns the first table entry in the group, which is what LoadLevel and ResetLevel start
        // from; null when the group does not exist.
        for (int i = 0; i < _levelInfos.Count; i++)
        {
            if (_levelInfos[i].group == group)
            {
                return _levelInfos[i];
            }
        }
        return null;
    }

    // 根据标记获取特殊关卡模型数据
    public SpecialLevelModelInfo GetSpcialLevelModelInfoWithMark(int mark)
    {
        // Linear scan by mark; returns null when none match.
        for (int i = 0; i < _specialLevelModelInfos.Count; i++)
        {
            if (_specialLevelModelInfos[i].mark == mark)
            {
                return _specialLevelModelInfos[i];
            }
        }
        return null;
    }

    // 根据关卡所在组ID获取关卡数据
    public List<LevelInfo> GetLevelsFromGroup(int group)
    {
        // Keeps table order, which is the sub-level order GetSubLevelInfo uses for its stage
        // fractions.
        List<LevelInfo> levels = new List<LevelInfo>();
        for (int i = 0; i < _levelInfos.Count; i++)
        {
            if (_levelInfos[i].group == group)
            {
                levels.Add(_levelInfos[i]);
            }
        }
        return levels;
    }
}
