/*
 * Runs the in-race heads-up display: Update and FixedUpdate refresh speed, the overtake streak,
 * flying gold icons and the low-time countdown effect, while other game code pushes values in
 * through the Show and Play methods. When the rider crashes or runs out of time, GameOver works
 * out the vehicle's life total and either opens the revive panel through InnerGameOver or starts
 * the ShowSettlement coroutine directly. While the revive panel is up, the _stae field drives a
 * countdown in Update that ends in OnEnd. The video, interstitial and diamond revive paths hide
 * the panel and start one of the DelayReset coroutines. Pause, continue, reset and scene exits
 * share _isPanelPauseActive and Time.timeScale, so a pause has to be undone through
 * HidePausePanel.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using ClientCore;
using PathologicalGames;

public class HUD : WWindow
{
    /// <summary>
    /// Drives the revive countdown in Update. InnerGameOver sets ReviveTick, Update moves it to
    /// ShowSettlement after 8 seconds, and on the next frame Update calls OnEnd and returns it to
    /// Default. Each revive button returns early while it is ShowSettlement, so a revive cannot
    /// begin once settlement has been reached.
    /// </summary>
    private HUDState _stae = HUDState.Default;

    public enum HUDState
    {
        Default = 0,
        ReviveTick,
        ShowSettlement
    }

    public GameObject rateSuccObj;
    public GameObject guideOvertake;
    public GameObject gameOvertakeTip1;
    public GameObject gameOvertakeTip2;
    public GameObject gameOvertakeTip3;


    /// <summary>
    /// Reads the shared instance from TSingletonn&lt;HUD&gt;. ShowSettlement reaches the draw
    /// button and draw panel through this accessor rather than through this object.
    /// </summary>
    public static HUD instance
    {
        get { return TSingletonn<HUD>.Instance; }
    }

    public UIBackground backGround;
    public Text txtSpeed;
    public Text txtTaskSpeed;
    public Text txtScore;
    public Text txtOverTakeCount;
    public Slider sliderOverTakeTime;
    public Text txtTime;
    public RectTransform cursor;
    public Text txtSpeedTime;
    public Text txtOpposingTime;

    public GameObject progressBar;
    public Transform progressFlag;
    public Sprite flagOn;
    public Sprite flagOff;
    public Text txtExtraLabel;

    public Transform pausePanel;
    public Transform gameOverPanel;
    public GameObject playVideoBtn;
    public GameObject playVideoBtnForAddTimer;
    public GameObject playInterstitialBtn;
    public GameObject Btn_GetCash;
    public Text txtDiamond;

    public UISettlement settlement;
  
    public Sprite[] crashSprites;
    public Sprite[] countDownSprites;

    public Image effect;
    public Image countDown;

    public GameObject speedTimeGO;  //加速

    public GameObject opposingTimeGo; //逆向

    public GameObject overTakeGo; //连续超车

    public GameObject taskSpeedGO; //时速

    public GameObject distanceGO; //路程

    public GameObject remainTimeGO; //倒计时

    public GameObject bestDistanceGO; //最佳路程

    public GameObject goldGO;  //金币

    public GameObject speedRearchGO;

    public GameObject levelInfoGO; //第几关

    public GameObject steerGO;

    public GameObject questTipGo;

    public GameObject infoProgressGo;

    public GameObject windGo;

    public GameObject progressHeader;

    public UITweener rateGO;

    public Image reciprocalBar;

    public Text txtDistance;

    public Text txtBestDistance;

    public Text txtFloat;

    public Text txtAddScore;

    public Text txtAddCurLevelTime;

    public Text txtGold;

    public Text txtGameOverTitle;

    public Text txtGameOverLife;

    public Text txtLevelInfo;

    public Text txtQuestTip;
    public Text txtQuestTip2;

    public Text txtRateMes;

    /// <summary>
    /// Start fills these pairs with rest and slide-to positions for the three sliding badges. Each
    /// end position keeps its badge's own y and z but takes the x of taskSpeedGO.
    /// </summary>
    private Vector3 beginV3 = new Vector3(0, 0, 0); //加速时间

    private Vector3 endV3 = new Vector3(0, 0, 0);

    private Vector3 overTakeBV3 = new Vector3(0, 0, 0); //超车

    private Vector3 overTakeEV3 = new Vector3(0, 0, 0);

    private Vector3 opposingBV3 = new Vector3(0, 0, 0); //逆向

    private Vector3 opposingEV3 = new Vector3(0, 0, 0);

    /// <summary>
    /// PrecessTime swings the countdown text between this red and the orange below once fewer than
    /// 10 seconds remain.
    /// </summary>
    public Color textRedColor = new Color(255f / 255f, 45f / 255f, 45f / 255f);

    public Color textOrangeColor = new Color(255f / 255f, 179f / 255f, 0f / 255f); //255, 179, 0

    /// <summary>
    /// The peak scale the countdown text pulses to, with 1 as the low point.
    /// </summary>
    private Vector3 textScaleVec = new Vector3(1.2f, 1.2f, 1f);

    /// <summary>
    /// OnPause sets this and HidePausePanel clears it. PrecessTime mutes the countdown sound while
    /// it is true, and both scene exits check it to decide whether the pause panel must be hidden
    /// first.
    /// </summary>
    private bool _isPanelPauseActive = false;

    public SpawnPool spawnPool;

    public GameObject touchMode;

    public GameObject tiltMode;

    public GameObject DrawPanel;

    public UINewBie uiNewBiew;

    public RectTransform endFlag;

    public RectTransform nativeAdPoint;

    /// <summary>
    /// Holds the flag images created by InitProgress, in stage order. RefreshFlag uses the list
    /// index as the stage number. Within this class entries are only appended.
    /// </summary>
    private List<Image> _imgFlags = new List<Image>();
    /// <summary>
    /// Counts the steps of the "+Ns" fade: ten ticks at 0.1 seconds each. It is reset to 10 when
    /// the fade finishes.
    /// </summary>
    private int _fadeoutTime = 10;//倒数
    /// <summary>
    /// The resume countdown starts from 3. StartCountdownAndRun counts it down, and HidePausePanel
    /// sets it back to 3.
    /// </summary>
    private int _countDownTime = 3;//暂停倒数
    /// <summary>
    /// The current overtake streak. PlayOverTakeCar resets it to 0 once the streak slider drains.
    /// _totalOverTakeNum, by contrast, only grows and is passed to the settlement.
    /// </summary>
    public int _overtakeCarCount;//超车数
    /// <summary>
    /// Pooled gold icons spawned by PlayGoldEffect. Entries stay in the list; Update skips inactive
    /// ones and despawns active ones that come near the gold counter.
    /// </summary>
    private List<Transform> _goldTransList = new List<Transform>();
    public GameObject strakeTop; //顶部条

    public UIFloatNumberManager floatManager;
    public Camera hudCamera;

    public AudioSource goSound;

    public Text TimerText;
    public Button _btnDraw;
    public MultiImageButton _btnRestart;
    public MultiImageButton _btnNext;

    /// <summary>
    /// Records the badge rest positions before any tween moves them, then registers this HUD with
    /// UIManager. It shows the touch or tilt control hint that matches
    /// GameStateManager.controllerType.
    /// </summary>
    private void Start()
    {
        _totalOverTakeNum = 0;
        beginV3 = speedTimeGO.transform.position;
        endV3 = new Vector3(taskSpeedGO.transform.position.x, beginV3.y, beginV3.z);
        overTakeBV3 = overTakeGo.transform.position;
        // This x works out to taskSpeedGO's x. For example, a begin x of 100 and a task x of 400
        // give 100 + (400 - 100) = 400. The opposing badge below is computed the same way.
        overTakeEV3 = new Vector3(overTakeBV3.x + (taskSpeedGO.transform.position.x - overTakeBV3.x), overTakeBV3.y, overTakeBV3.z);
        opposingBV3 = opposingTimeGo.transform.position;
        opposingEV3 = new Vector3(opposingBV3.x + (taskSpeedGO.transform.position.x - opposingBV3.x), opposingBV3.y, opposingBV3.z);
        UIManager.instance.hud = this;

        strakeTop.SetActive(false);
        // For a newbie both hints are hidden, and the method returns before subscribing to
        // onChangeControllerType. The hints therefore do not follow later controller changes in
        // that case.
        if (PlayerData.instance.newBie)
        {
            touchMode.SetActive(false);
            tiltMode.SetActive(false);
            return;
        }

        touchMode.SetActive(GameStateManager.controllerType == ControllerType.Touch);
        tiltMode.SetActive(GameStateManager.controllerType == ControllerType.GSensor);

        // Plain assignment replaces any handler stored earlier. OnDestroy sets it back to null so
        // the lambda no longer reaches this destroyed HUD's objects.
        GameStateManager.onChangeControllerType = () =>
        {
            touchMode.SetActive(GameStateManager.controllerType == ControllerType.Touch);
            tiltMode.SetActive(GameStateManager.controllerType == ControllerType.GSensor);
        };
    }

    /// <summary>
    /// Undoes both registrations made in Start.
    /// </summary>
    private void OnDestroy()
    {
        UIManager.instance.hud = null;
        GameStateManager.onChangeControllerType = null;
    }

    /// <summary>
    /// Runs from FixedUpdate only while the game state is Running. Below 10 seconds it sets the
    /// countdown volume to Min(1, 2 * (1 - t * 0.1)). At t = 8 that gives 0.4, at t = 4 the value
    /// 1.2 is capped to 1, and at t = 10 it would be 0. The volume is forced to 0 while the pause
    /// panel is open.
    /// </summary>
    void PrecessTime()
    {
        float time = LevelManager.instance.time;
        if (time < 10)
        {
            int intTime = (int)time;
            SoundManger.instance.SetCountDownVolume(_isPanelPauseActive ? 0f : Mathf.Min(1f, 2f * (1f - time * 0.1f)));
            // Even and odd whole seconds run the lerp in opposite directions, so color and scale
            // swing toward red and back every two seconds. At t = 6.25 the second is even and the
            // weight is 0.25, giving scale 1.05. At t = 5.25 the second is odd and the weight is
            // 0.75.
            if (intTime % 2 == 0)
            {
                txtTime.color = Color.Lerp(textOrangeColor, textRedColor, time - intTime);
                txtTime.transform.localScale = Vector3.Lerp(new Vector3(1, 1, 1), textScaleVec, time - intTime);
            }
            else
            {
                txtTime.color = Color.Lerp(textOrangeColor, textRedColor, 1 - (time - intTime));
                txtTime.transform.localScale = Vector3.Lerp(new Vector3(1, 1, 1), textScaleVec, 1 - (time - intTime));
            }
        }
        else
        {
            // Above 10 seconds the text is reset to scale 1 and a fixed amber only when no
            // add/subtract pop is running. This keeps PlayAddOrSubTime's green or red color and
            // its scale-up from being overwritten mid-tween.
            if (!playtimeAnimation)
            {
                txtTime.transform.localScale = new Vector3(1, 1, 1);
                txtTime.color = new Color(232f / 255f, 167f / 255f, 15f / 255f); //232, 167, 15
            }
        }
    }

    /// <summary>
    /// Colors the timer green for a positive change, and red for zero or a negative one. It then
    /// starts a 0.3 second scale-up to 1.2 whose completion calls PlayAddOrSubEnd. While
    /// playtimeAnimation is true, another call only recolors the text. Nothing here scales the text
    /// back; PrecessTime does that on its next run.
    /// </summary>
    public void PlayAddOrSubTime(float time)
    {
        if (time > 0)
        {
            txtTime.color = Color.green;
        }
        else
        {
            txtTime.color = Color.red;
        }
        if (!playtimeAnimation)
        {
            iTween.ScaleTo(txtTime.gameObject, iTween.Hash("scale", new Vector3(1.2f, 1.2f, 1.2f), "time", 0.3f
              , "oncomplete", "PlayAddOrSubEnd", "oncompletetarget", gameObject));
            playtimeAnimation = true;
        }
    }
    void PlayAddOrSubEnd()
    {
        playtimeAnimation = false;
    }
    /// <summary>
    /// True from the start of the pop tween until PlayAddOrSubEnd. PrecessTime reads it to leave
    /// the text alone while it is true.
    /// </summary>
    bool playtimeAnimation = false;

    /// <summary>
    /// True while the free-cash video plays. Update skips the whole revive countdown block while it
    /// is set.
    /// </summary>
    private bool isShowVideo;
    /// <summary>
    /// Seconds since _reviveStartTick, as of the last ReviveTick frame. The free-cash video
    /// callbacks subtract it from Time.time so the countdown resumes where it stopped.
    /// </summary>
    private float elapseTime;
    private void Update()
    {
        // Shows speed rounded up, so 87.2 km/h displays as 88. The same rounded value updates
        // PlayerData's maxSpeed record.
        txtSpeed.text = Mathf.CeilToInt(BikeControlEx.instance.speedKmh) + string.Empty;

        if (Mathf.CeilToInt(BikeControlEx.instance.speedKmh) > PlayerData.instance.maxSpeed)
        {
            PlayerData.instance.maxSpeed = Mathf.CeilToInt(BikeControlEx.instance.speedKmh);
        }
        // Calling with false each frame only drains the streak slider, refreshes the label and
        // keeps the streak badge's slide position in step.
        PlayOverTakeCar(false);

        for (int i = 0; i < _goldTransList.Count; i++)
        {
            Transform goldObj = _goldTransList[i];
            if (goldObj.gameObject.activeSelf)
            {
                // Gold icons fly up toward goldGO. Once an active icon is less than 30 units below
                // the counter, its tween is stopped and it goes back to the pool.
                if (goldObj.position.y > goldGO.transform.position.y - 30f)
                {
                    iTween.Stop(goldObj.gameObject);
                    spawnPool.Despawn(goldObj);
                }
            }
        }
        // The Escape key routes to OnPause, which does nothing once the state is Finished.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            Debug.Log("Escape Level Scene");
            OnPause();
        }
        if (!isShowVideo)
        {
            if (_stae == HUDState.ReviveTick)
            {
                // The bar shrinks from 313 to 0 wide over 5 seconds; at 2.5 seconds it is 156.5
                // wide. From 5 to 8 seconds nothing changes. After 8 seconds the state moves on to
                // settlement.
                elapseTime = Time.time - _reviveStartTick;
                if (elapseTime < 5f)
                {
                    float percent = elapseTime / 5f;
                    reciprocalBar.rectTransform.sizeDelta = Vector2.Lerp(new Vector2(313f, 29f), new Vector2(0, 29), percent);
                }
                else if (elapseTime > 8)
                {
                    _stae = HUDState.ShowSettlement;
                }
            }
            else if (_stae == HUDState.ShowSettlement)
            {
                // One frame after the countdown expires, OnEnd hides the panel and starts the
                // failure settlement.
                OnEnd();
                _stae = HUDState.Default;
            }
        }
    }

    /// <summary>
    /// OnPause sets the state to Finished, so the countdown effect stops while paused. It resumes
    /// once StartCountdownAndRun sets the state back to Running.
    /// </summary>
    private void FixedUpdate()
    { 
        if (GameStateManager.state != GameState.Running)
        {
            return;
        }

        PrecessTime();
    }

    public void PlayGoSound()
    {
        if (GameStateManager.enableSound && goSound != null)
        {
            goSound.Play();
        }
    }

    /// <summary>
    /// Maps percent 0..1 onto the range -endFlagX..+endFlagX. With endFlagX 300 and percent 0.25,
    /// the result is -300 + 0.25 * 600 = -150. Zero or negative input is ignored, and the cursor
    /// keeps its last position.
    /// </summary>
    public void UpdateCursor(float percent)
    {
        if (percent > 0)
        {
            Vector2 cursorPosition = cursor.anchoredPosition;
            float endFlagX = endFlag.anchoredPosition.x;
            cursor.anchoredPosition = new Vector2(-endFlagX + percent * (endFlagX * 2f), cursorPosition.y);
        }
    }

    /// <summary>
    /// Uses a fixed span of -349..+349 instead of the end flag. A percent of 0.5 gives 0 and 1
    /// gives 349. The cursor's y is reused so the flags sit on the cursor's line.
    /// </summary>
    private Vector3 Percent3Position(float percent)
    {
        Vector2 cursorPosition = cursor.anchoredPosition;

        return new Vector3(-349 + percent * 698, cursorPosition.y, 0);
    }

    /// <summary>
    /// Creates one flag per stage percent under progressBar and tints all but the last one green.
    /// The flags are appended to _imgFlags, so a second call adds a second set beside the first.
    /// </summary>
    public void InitProgress(bool visible, List<float> stages = null)
    {
        progressBar.SetActive(visible);
        if (stages != null)
        {
            for (int i = 0; i < stages.Count; i++)
            {
                Transform flag = Instantiate(progressFlag);
                // SetParent keeps the world transform, so local position and scale are set
                // explicitly afterward.
                flag.SetParent(progressBar.transform);
                flag.GetComponent<RectTransform>().localPosition = Percent3Position(stages[i]);
                flag.GetComponent<RectTransform>().localScale = Vector3.one;
                if (i != stages.Count - 1)
                {
                    flag.GetComponent<Image>().color = Color.green;
                }
                _imgFlags.Add(flag.GetComponent<Image>());
            }
        }
    }
    /// <summary>
    /// Freezes the game with timeScale 0. CloseGuideOverTake later sets it back to 1.
    /// </summary>
    public void ShowGuideOverTake()
    {
        guideOvertake.SetActive(true);
        Time.timeScale = 0;
    }
    /// <summary>
    /// Flags with an index below stageIndex get flagOn. A stageIndex of 2 turns on flags 0 and 1
    /// and turns off the rest. It then raises the "+ passTime s" text to txtExtraLabel's height
    /// while scaling it to 1.3 over 1 second. The move's completion starts the fade.
    /// </summary>
    public void RefreshFlag(int stageIndex)
    {
        for (int i = 0; i < _imgFlags.Count; i++)
        {
            if (i < stageIndex)
            {
                _imgFlags[i].sprite = flagOn;
            }
            else
            {
                _imgFlags[i].sprite = flagOff;
            }
        }

        Vector3 targetPos = new Vector3(txtAddCurLevelTime.transform.position.x, txtExtraLabel.transform.position.y, txtAddCurLevelTime.transform.position.z);
        txtAddCurLevelTime.gameObject.SetActive(true);
        txtAddCurLevelTime.text = string.Format("+ {0}s", curLevel.passTime);
        iTween.ScaleTo(txtAddCurLevelTime.gameObject, iTween.Hash("scale", new Vector3(1.3f, 1.3f, 1.3f), "time", 1f));
        iTween.MoveTo(txtAddCurLevelTime.gameObject, iTween.Hash("position", targetPos, "time", 1f, "oncomplete", "PlayAddCurLevelTimeEnd", "oncompletetarget", gameObject));
    }

    public void PlayAddCurLevelTimeEnd()
    {
        // Starts the fade tick at once, then repeats it every 0.1 seconds until
        // PlayAddCurLevelTimeFadeout cancels it.
        InvokeRepeating("PlayAddCurLevelTimeFadeout", 0, 0.1f);
    }

    /// <summary>
    /// Each tick lowers _fadeoutTime by one and alpha by 0.1. On the tenth tick, after nine alpha
    /// steps, it hides the text and shifts it 200 units down. It then restores scale 1 and alpha 1
    /// and cancels the repeat, so the next RefreshFlag starts fresh.
    /// </summary>
    public void PlayAddCurLevelTimeFadeout()
    {
        _fadeoutTime--;
        if (_fadeoutTime == 0)
        {
            txtAddCurLevelTime.gameObject.SetActive(false);
            txtAddCurLevelTime.transform.position = new Vector3(txtAddCurLevelTime.transform.position.x, txtAddCurLevelTime.transform.position.y - 200, txtAddCurLevelTime.transform.position.z);
            txtAddCurLevelTime.transform.localScale = new Vector3(1, 1, 1);

            CancelInvoke("PlayAddCurLevelTimeFadeout");
            _fadeoutTime = 10;

            Color color_ = txtAddCurLevelTime.GetComponent<Text>().color;
            color_.a = 1;
            txtAddCurLevelTime.GetComponent<Text>().color = color_;
        }
        else
        {
            Color color_ = txtAddCurLevelTime.GetComponent<Text>().color;
            color_.a = Mathf.MoveTowards(color_.a, 0, 0.1f);
            txtAddCurLevelTime.GetComponent<Text>().color = color_;
        }
    }

    public void ShowExtraInfo(bool visible, string content)
    {
        txtExtraLabel.gameObject.SetActive(visible);
        txtExtraLabel.text = content;
    }

    public void ShowTaskSpeed(bool visible, int taskSpeed)
    {
        taskSpeedGO.SetActive(visible);
        // Shows the target speed in kilometres per hour.
        txtTaskSpeed.text = taskSpeed + "千米/小时";
    }

    /// <summary>
    /// Guard flags for the speed and opposing badges. Each is true while a slide tween runs and is
    /// cleared by its End callback, which stops a new MoveTo from starting on every call.
    /// </summary>
    private bool HighSpeedAnimation;
    private bool OpposingAnimation;

    /// <summary>
    /// When isRearchSpeed is set, the badge is only shown. Otherwise it slides to endV3 while
    /// speedTime is positive and back to beginV3 otherwise. The tween length, deltaTime * 50, is
    /// about 0.83 seconds at 60 frames per second. Visibility is applied last in both cases. The
    /// value is rounded to one decimal, so 3.46 shows as 3.5.
    /// </summary>
    public void ShowSpeedTime(bool visible, float speedTime, bool isRearchSpeed)
    {
        if (isRearchSpeed)
        {
            speedTimeGO.SetActive(visible);
        }
        else
        {
            if (!HighSpeedAnimation)
            {
                if (speedTime > 0)
                {
                    iTween.MoveTo(speedTimeGO.gameObject, iTween.Hash("position", endV3, "time", Time.deltaTime * 50f
                        , "oncomplete", "ShowSpeedTimeEnd", "oncompletetarget", gameObject));
                    HighSpeedAnimation = true;
                }
                else
                {
                    iTween.MoveTo(speedTimeGO.gameObject, iTween.Hash("position", beginV3, "time", Time.deltaTime * 50f
                        , "oncomplete", "ShowSpeedTimeEnd", "oncompletetarget", gameObject));
                    HighSpeedAnimation = true;
                }

            }
        }
        speedTimeGO.SetActive(visible);
        txtSpeedTime.text = Math.Round(speedTime, 1) + string.Empty;
        speedRearchGO.SetActive(isRearchSpeed);
    }

    /// <summary>
    /// Uses the same slide pattern as ShowSpeedTime: out to opposingEV3 while the time is positive,
    /// back to opposingBV3 otherwise, guarded by OpposingAnimation.
    /// </summary>
    public void ShowOpposingTime(float opposingTime)
    {
        if (!OpposingAnimation)
        {
            if (opposingTime > 0)
            {
                iTween.MoveTo(opposingTimeGo.gameObject, iTween.Hash("position", opposingEV3, "time", Time.deltaTime * 50f
                       , "oncomplete", "ShowOpposingTimeEnd", "oncompletetarget", gameObject));
                OpposingAnimation = true;
            }
            else
            {
                iTween.MoveTo(opposingTimeGo.gameObject, iTween.Hash("position", opposingBV3, "time", Time.deltaTime * 50f
                       , "oncomplete", "ShowOpposingTimeEnd", "oncompletetarget", gameObject));
                OpposingAnimation = true;
            }
        }

        txtOpposingTime.text = Math.Round(opposingTime, 1) + string.Empty;
    }

    public void ShowOpposingTimeEnd()
    {
        OpposingAnimation = false;
    }
    public void ShowSpeedTimeEnd()
    {
        HighSpeedAnimation = false;
    }
    public void ShowDistance(bool visible, float distance)
    {
        distanceGO.SetActive(visible);
        // Rounds to two decimals, so 1.2345 shows as 1.23.
        txtDistance.text = Math.Round(distance, 2) + string.Empty;
    }

    public void ShowScoer(float scoer)
    {
        // The cast truncates, so a score of 12.9 shows as 12.
        txtScore.text = (int)scoer + string.Empty;
    }

    public void ShowRemainTime(bool visible, float leftTime)
    {
        remainTimeGO.SetActive(visible);
        // F1 rounds to one decimal, so 9.96 shows as "10.0".
        txtTime.text = string.Format("{0:F1}", leftTime);
    }

    public void ShowBestDistance(bool visible, float bestDistance)
    {
        bestDistanceGO.SetActive(visible);
        txtBestDistance.text = bestDistance + " 千米";
    }

    public void ShowLevelInfo(bool visible, int level)
    {
        levelInfoGO.SetActive(visible);
        txtLevelInfo.text = level.ToString();
    }

    /// <summary>
    /// The progress panel opens only for level types other than Endless and TimeTrial. The header
    /// is hidden for groups above 5.
    /// </summary>
    public void ShowProgressPanel()
    {
        LevelInfo level = LevelManager.instance.curLevel;
        if (curLevel.levelType != LevelType.Endless && curLevel.levelType != LevelType.TimeTrial)
        {
            infoProgressGo.SetActive(true);
        }
        if (level.group > 5)
        {
            progressHeader.SetActive(false);
        }
    }

    /// <summary>
    /// Shows the quest tip. The coroutine hides it and then opens the progress panel.
    /// </summary>
    public void ShowQuestTip()
    {
        questTipGo.SetActive(true);
        StartCoroutine(OnHideQuestTip());
    }

    /// <summary>
    /// WaitForSeconds uses scaled time, so a pause with timeScale 0 stretches these 6 + 1 seconds.
    /// </summary>
    IEnumerator OnHideQuestTip()
    {
        yield return new WaitForSeconds(6f);
        questTipGo.GetComponent<AnimationTools>().Trigger("Hide");
        yield return new WaitForSeconds(1f);
        ShowProgressPanel();
    }

    /// <summary>
    /// Does nothing once the state is Finished. Because pausing sets that state, a second press is
    /// ignored. It stops the countdown sound, freezes time and shows the panel, then swaps the
    /// running ads for the pause banner and interstitial. Play resumes only through OnContinue's
    /// countdown or one of the exits.
    /// </summary>
    [ComBind]
    public void OnPause()
    {
        if (GameStateManager.state != GameState.Finished)
        {
            SoundManger.instance.PlayCountDownSound(false);
            Time.timeScale = 0;
            pausePanel.gameObject.SetActive(true);
            _isPanelPauseActive = true;
            GameStateManager.state = GameState.Finished;

            AdManager.instance.curAd.CloseAllAd();
            Debug.Log("暂停界面下方展示banner");
            LorroFenAdManager.Instance.ShowBanner(AlneNorAd.BOTTOM, "pause");
            AdManager.instance.ShowInterstitial(PlayerData.instance.noAds, AlneNorAd.PAGE_PAUSE, 0, AdManager.INTERSECT_CUSTOM_PAUSE, null, null);
        }
    }

    /// <summary>
    /// The cached screen y of nativeAdPoint; 0 means it has not been computed yet. The first
    /// ShowNative looks up the camera tagged UICamera to convert the point.
    /// </summary>
    private int _nativeAdPointY = 0;
    public void ShowNative()
    {
        if (_nativeAdPointY == 0)
        {
            hudCamera = GameObject.FindWithTag("UICamera").GetComponent<Camera>();
            Vector3 nativeScreenPos = hudCamera.WorldToScreenPoint(nativeAdPoint.position);
            _nativeAdPointY = (int)nativeScreenPos.y;
            Debug.Log("nativePosY:" + _nativeAdPointY);
        }
        // Sizes the native ad at 90% of screen width with a 5% left offset, which centers it. On a
        // 1080-wide screen that is width 972 at x 54.
        AdManager.instance.curAd.ShowNative((int)(Screen.width * 0.9f), _nativeAdPointY, (int)(Screen.width * 0.05f), 0, AlneNorAd.PAGE_PAUSE);
    }
    public void OnPauseShown()
    {

    }
    
    /// <summary>
    /// Leaves for the StartGarage scene. An active lucky task is cancelled and given a cooldown of
    /// 35 minutes from now in UTC. The pause panel is hidden first so timeScale returns to 1 before
    /// the load. If this level's group is at or past the last unlocked level, group - 1 is reported
    /// to the ad layer.
    /// </summary>
    [ComBind]
    public void BackToEntryScene()
    {
        AdManager.instance.curAd.TrackEventOne("0garage", true);

        PlayerData.instance.UseFreeBike = false;

        if (PlayerData.instance.onLuckyTask)
        {
            PlayerData.instance.onLuckyTask = false;
            PlayerData.instance.luckyTaskTime = DateTime.UtcNow.AddMinutes(35);
            PlayerData.instance.luckyLevelId = 0;
            PlayerData.instance.luckyMotorId = 0;
            PlayerData.instance.luckyMultiple = 1;
        }

        if (_isPanelPauseActive)
        {
            HidePausePanel();
        }
        UIController.controlState = UIControlState.Main;
        AdManager.instance.curAd.HideBanner();
        AdManager.instance.curAd.HideNative();
        if (PlayerData.instance.newBie)
        {
            TSingleton<UIManagerT>.Singleton.DestroyWindow("NewBie_UI");
        }
        if (curLevel.group >= PlayerData.instance.GetLastUnlockLevel())
        {
            Debug.Log(curLevel.group - 1);
            AdManager.instance.curAd.HighUnLockLevel((curLevel.group - 1).ToString());
        }
        SceneManager.LoadScene("StartGarage");
    }

    /// <summary>
    /// Another route to StartGarage. It first reads the fail and success counters from PlayerPrefs.
    /// Three or more fails, or two or more successes, trigger an interstitial and zero that
    /// counter; both can fire in one call. Unlike BackToEntryScene, it sets isReturnByMain and the
    /// green-hand gift stage and sends no unlock report.
    /// </summary>
    public void BackScene()
    {
        AdManager.instance.curAd.TrackEventOne("0garage", true);
        GlobalConfig.greenHandGift = GlobalConfig.GreenHandGift.GreenHandSettleBackMain;
        int failCount = PlayerPrefs.GetInt("FailedCount", 0);
        int successCount = PlayerPrefs.GetInt("SuccessCount", 0);
        if (failCount >= 3)
        {
            Debug.Log("失败三次弹插屏");
            AdManager.instance.ShowInterstitial(PlayerData.instance.noAds, "failed", 0, 6, null, null);

            PlayerPrefs.SetInt("FailedCount", 0);
            PlayerPrefs.Save();
        }
        if (successCount >= 2)
        {
            Debug.Log("胜利两次弹插屏");
            AdManager.instance.ShowInterstitial(PlayerData.instance.noAds, "success", 0, 6, null, null);

            PlayerPrefs.SetInt("SuccessCount", 0);
            PlayerPrefs.Save();
        }
        PlayerData.instance.UseFreeBike = false;
        PlayerData.instance.isReturnByMain = true;
        if (PlayerData.instance.onLuckyTask)
        {
            PlayerData.instance.onLuckyTask = false;
            PlayerData.instance.luckyTaskTime = DateTime.UtcNow.AddMinutes(35);
            PlayerData.instance.luckyLevelId = 0;
            PlayerData.instance.luckyMotorId = 0;
            PlayerData.instance.luckyMultiple = 1;
        }

        if (_isPanelPauseActive)
        {
            HidePausePanel();
        }
        UIController.controlState = UIControlState.Main;
        AdManager.instance.curAd.HideBanner();
        AdManager.instance.curAd.HideNative();
        if (PlayerData.instance.newBie)
        {
            TSingleton<UIManagerT>.Singleton.DestroyWindow("NewBie_UI");
        }
        SceneManager.LoadScene("StartGarage");
    }

    /// <summary>
    /// HidePausePanel restores time scale first. The real-time countdown then runs before the state
    /// returns to Running.
    /// </summary>
    [ComBind]
    public void OnContinue()
    {
        HidePausePanel();
        StartCoroutine(StartCountdownAndRun(1f, true));
    }

    /// <summary>
    /// The banner is hidden only for level groups up to SHOW_BANNER_LEVEL_GROUP. This method
    /// restores timeScale and resets the countdown to 3 but leaves GameStateManager.state alone.
    /// Callers that resume play rely on StartCountdownAndRun to set Running.
    /// </summary>
    public void HidePausePanel()
    {
        AdManager.instance.curAd.HideNative();
        LevelInfo level = LevelManager.instance.curLevel;
        if (level.group <= GlobalConfig.SHOW_BANNER_LEVEL_GROUP)
        {
            AdManager.instance.curAd.HideBanner();
        }

        pausePanel.GetComponent<AnimationTools>().Trigger("Hide");
        Time.timeScale = 1f;
        _isPanelPauseActive = false;
        _countDownTime = 3;
    }

    /// <summary>
    /// Starting at 3, it shows 3, 2, 1 and 0, waiting waitTime after each, then shows -1 and stops.
    /// With 1 second that makes four waits. The real-time branch measures with
    /// realtimeSinceStartup, so it also advances when timeScale is 0.
    /// </summary>
    IEnumerator StartCountdownAndRun(float waitTime, bool ignoreTimeScale)
    {
        while (true)
        {
            LevelManager.instance.ShowCountDown(_countDownTime);
            if (_countDownTime < 0)
            {
                break;
            }
            _countDownTime--;
            if (ignoreTimeScale)
            {
                float start = Time.realtimeSinceStartup;
                while (Time.realtimeSinceStartup < start + waitTime)
                {
                    yield return null;
                }
            }
            else
            {
                yield return new WaitForSeconds(waitTime);
            }
        }
        Time.timeScale = 1f;
        GameStateManager.state = GameState.Running;
    }

    /// <summary>
    /// Life total is the base life of the vehicle in use plus addMotorLife. The first match decides
    /// the vehicle: newbie, then free bike, then lucky task, then the current config. If
    /// reviveCount is below that total, a revive is offered. A LimitSpeed level whose distance has
    /// already been reached goes to settlement instead. For example, life 2 plus bonus 1 against
    /// reviveCount 3 goes straight to the failure settlement.
    /// </summary>
    public void GameOver(bool crash = false)
    {
        ShowWind(false);
        int lifeTotal = 0;
        if (PlayerData.instance.newBie || PlayerData.instance.newBieBuyMotor)
        {
            Debug.Log(1111111);
            lifeTotal = VehicleManager.instance.GetNewBieVehicleInfo().life + PlayerData.instance.addMotorLife;
        }
        else if (PlayerData.instance.UseFreeBike)
        {
            Debug.Log(2222222);
            lifeTotal = VehicleManager.instance.GetFreeVehicleInfo().life + PlayerData.instance.addMotorLife;
        }
        else if (PlayerData.instance.onLuckyTask)
        {
            Debug.Log(3333333);
            lifeTotal = VehicleManager.instance.GetVehicleInfo(PlayerData.instance.luckyMotorId).life + PlayerData.instance.addMotorLife;
        }
        else
        {
            Debug.Log(4444444);
            lifeTotal = BikeControlEx.instance._curVehicleCfg.life + PlayerData.instance.addMotorLife;
        }
        if (PlayerData.instance.reviveCount < lifeTotal)
        {
            if (curLevel.levelType == LevelType.LimitSpeed)
            {
                Debug.Log(5555555);
                if (BikeControlEx.instance.position.z >= curLevel.distance)
                {
                    StartCoroutine(ShowSettlement(false));
                }
                else
                {
                    Debug.Log(6666666);
                    _reviveTime = GlobalConfig.REVIVE_WAIT_TIME;
                    StartCoroutine(InnerGameOver(crash));
                }
            }
            else
            {
                Debug.Log(77777777);
                _reviveTime = GlobalConfig.REVIVE_WAIT_TIME;
                StartCoroutine(InnerGameOver(crash));
            }
        }
        else
        {
            Debug.Log(8888888);
            StartCoroutine(ShowSettlement(false));
        }

    }

    /// <summary>
    /// After a crash it waits one second before showing the panel; otherwise it waits one frame. A
    /// crash offers the revive video only when a video is ready and a resurgence count is left. A
    /// timeout offers the add-time video under the matching add-time count. The interstitial button
    /// is always hidden here. It ends by starting the ReviveTick countdown.
    /// </summary>
    IEnumerator InnerGameOver(bool crash)
    {
        if (crash)
        {
            yield return new WaitForSeconds(1);
        }
        else
        {
            yield return null;
        }
        effect.gameObject.SetActive(false);
        // The diamond revive price is 2n + 1, where n is the number of diamond revives used. It
        // costs 1, then 3, then 5.
        txtDiamond.text = (2 * PlayerData.instance.diamodReviveCount + 1) + string.Empty;

        if (LorroFenAdManager.Instance.HasVideo("freecash1"))
        {
            Btn_GetCash.gameObject.SetActive(true);
            AdManager.instance.curAd.OnEvent("freecash1_showUI");
        }
        else
        {
            Btn_GetCash.gameObject.SetActive(false);
        }

        if (BikeControlEx.instance.Iscrash)
        {
            TimerText.gameObject.SetActive(false);
            if (LorroFenAdManager.Instance.HasVideo("gift")&&GameDataManager.IsHaveResurgenceCount()>0)
            {
                playVideoBtn.SetActive(true);
                playVideoBtnForAddTimer.SetActive(false);
                AdManager.instance.curAd.OnEvent("gift_showUI");
            }
            else
            {
                playVideoBtn.SetActive(false);
                playVideoBtnForAddTimer.SetActive(false);
                AdManager.instance.curAd.OnEvent("gift_showUI");
            }
        }
        else
        {
            TimerText.gameObject.SetActive(true);
            if (LorroFenAdManager.Instance.HasVideo("gift") && GameDataManager.IsHaveAddTimeCount() > 0)
            {
                playVideoBtnForAddTimer.SetActive(true);
                playVideoBtn.SetActive(false);
                AdManager.instance.curAd.OnEvent("gift_showUI");
            }
            else
            {
                playVideoBtnForAddTimer.SetActive(false);
                playVideoBtn.SetActive(false);
                AdManager.instance.curAd.OnEvent("gift_showUI");
            }
        }
    
        playInterstitialBtn.SetActive(false);
        gameOverPanel.gameObject.SetActive(true);
        // Captures the speed from the on-screen text. The DelayReset coroutines restore the bike
        // with this value after a revive.
        _curmoveSpeed = BikeControlEx.instance.GetCurMoveSpeed(txtSpeed.text);
        txtGameOverTitle.text = crash ? Language.instance.GetText(50) : Language.instance.GetText(22);

        // Remaining lives subtract diamond revives from base life plus bonus. Unlike GameOver,
        // this chain also checks GaragePanel.IsTryUseCar before the lucky task.
        int left_life = 0;
        if (PlayerData.instance.newBie || PlayerData.instance.newBieBuyMotor)
        {
            Debug.Log(1);
            left_life = VehicleManager.instance.GetNewBieVehicleInfo().life + PlayerData.instance.addMotorLife - PlayerData.instance.diamodReviveCount;
        }
        else if (PlayerData.instance.UseFreeBike)
        {
            Debug.Log(2);
            left_life = VehicleManager.instance.GetFreeVehicleInfo().life + PlayerData.instance.addMotorLife - PlayerData.instance.diamodReviveCount;
        }
        else if (GaragePanel.IsTryUseCar)
        {
            left_life = VehicleManager.instance.GetVehicleInfo(GaragePanel.TryUseCarId).life + PlayerData.instance.addMotorLife - PlayerData.instance.diamodReviveCount;
        }
        else if (PlayerData.instance.onLuckyTask)
        {
            Debug.Log(3);
            left_life = VehicleManager.instance.GetVehicleInfo(PlayerData.instance.luckyMotorId).life + PlayerData.instance.addMotorLife - PlayerData.instance.diamodReviveCount;
        }
        else
        {
            Debug.Log(4);
            left_life = BikeControlEx.instance._curVehicleCfg.life + PlayerData.instance.addMotorLife - PlayerData.instance.diamodReviveCount;
        }
        txtGameOverLife.text = left_life + string.Empty;
        _reviveStartTick = Time.time;
        _stae = HUDState.ReviveTick;
    }

    /// <summary>
    /// Returns once settlement has begun. Otherwise it sets Default, which stops Update's countdown
    /// so the panel cannot time out during the ad. On success it hides the panel, counts the revive
    /// and restores the bike through DelayReset with the captured speed. On failure it goes to
    /// OnEnd. The Temp field records whether a crash or the clock ended the run.
    /// </summary>
    [ComBind]
    public void OnPlayVideo()
    {
        SoundManger.instance.PlayClickSound();

        if (_stae == HUDState.ShowSettlement)
        {
            return;
        }
        _stae = HUDState.Default;

        Dictionary<string, string> dic = new Dictionary<string, string>();
        dic.Add("Temp", BikeControlEx.instance.crash ? "Crash" : "NoTime");

        StopCoroutine(InnerGameOver(BikeControlEx.instance.crash));
        AdManager.instance.curAd.OnEvent("gift_showAD");
        AdManager.instance.curAd.OnEvent("gift_touchUI");

        AdManager.instance.PlayLorroFenVideo(AdManager.REVIVE_TYPE, AlneNorAd.PAGE_GIFT, ((int succ) =>
        {
            PlayerData.instance.hasADReward = false;
            gameOverPanel.GetComponent<AnimationTools>().Trigger("Hide");

            PlayerData.instance.totalContinues++;
            PlayerData.instance.reviveCount++;
           

            AdManager.instance.curAd.OnEvent("PlayVideo", dic);
            _reviveTime = 0;
            StartCoroutine(DelayReset(_curmoveSpeed));
            AdManager.instance.curAd.OnEvent("gift_finishAD");
        }), ((int fail) =>
       {
           OnEnd();
       }));
    }

    /// <summary>
    /// Setting isShowVideo freezes the revive countdown while _stae stays ReviveTick. Both
    /// callbacks set _reviveStartTick to Time.time - elapseTime, so the countdown resumes where it
    /// stopped. If 3 seconds had passed before a 30 second video, it continues from 3. Only success
    /// hides the button and grants one diamond.
    /// </summary>
    public void OnPlayVideoGetCash()
    {
        AdManager.instance.curAd.OnEvent("freecash1_touchUI");
        AdManager.instance.curAd.OnEvent("freecash1_showAD");
        isShowVideo = true;
        AdManager.instance.PlayLorroFenVideo(1, "freecash1", (succ) =>
        {
            AdManager.instance.curAd.OnEvent("freecash1_finishAD");
            isShowVideo = false;
            Btn_GetCash.gameObject.SetActive(false);
            _reviveStartTick = Time.time - elapseTime;
            PlayerData.instance.diamond += 1;
        }, (fail) =>
        {
            isShowVideo = false;
            _reviveStartTick = Time.time - elapseTime;
        });
    }


    /// <summary>
    /// Performs the same resume as the free-cash success callback after a fixed 5 seconds, but
    /// grants no diamond.
    /// </summary>
    IEnumerator WaitVideoShowTest()
    {
        yield return new WaitForSeconds(5);
        isShowVideo = false;
        Btn_GetCash.gameObject.SetActive(false);
        _reviveStartTick = Time.time - elapseTime;
    }

    /// <summary>
    /// Follows the same flow as OnPlayVideo, but success goes through DelayResetForAddTimer, which
    /// adds clock time instead of only resetting the bike.
    /// </summary>
    public void OnPlayVideoForAddTimer()
    {
        SoundManger.instance.PlayClickSound();

        if (_stae == HUDState.ShowSettlement)
        {
            return;
        }
        _stae = HUDState.Default;

        Dictionary<string, string> dic = new Dictionary<string, string>();
        dic.Add("Temp", BikeControlEx.instance.crash ? "Crash" : "NoTime");

        StopCoroutine(InnerGameOver(BikeControlEx.instance.crash));
        AdManager.instance.curAd.OnEvent("gift_showAD");
        AdManager.instance.curAd.OnEvent("gift_touchUI");
        AdManager.instance.PlayLorroFenVideo(AdManager.REVIVE_TYPE, AlneNorAd.PAGE_GIFT, ((int succ) =>
        {
            PlayerData.instance.hasADReward = false;
            gameOverPanel.GetComponent<AnimationTools>().Trigger("Hide");

            PlayerData.instance.totalContinues++;
            PlayerData.instance.reviveCount++;


            AdManager.instance.curAd.OnEvent("PlayVideo", dic);
            _reviveTime = 0;
            StartCoroutine(DelayResetForAddTimer(_curmoveSpeed));
            AdManager.instance.curAd.OnEvent("gift_finishAD");
        }), ((int fail) =>
        {
            OnEnd();
        }));
    }

    /// <summary>
    /// Offers the revive through an interstitial instead of a rewarded video. Success runs the same
    /// bookkeeping and DelayReset as OnPlayVideo.
    /// </summary>
    public void OnClickInterstitialBtn()
    {
        SoundManger.instance.PlayClickSound();

        if (_stae == HUDState.ShowSettlement)
        {
            return;
        }
        _stae = HUDState.Default;

        Dictionary<string, string> dic = new Dictionary<string, string>();
        dic.Add("Temp", BikeControlEx.instance.crash ? "Crash" : "NoTime");

        StopCoroutine(InnerGameOver(BikeControlEx.instance.crash));

        AdManager.instance.ShowInterstitial(false, AlneNorAd.PAGE_GIFT, 1, AdManager.REVIVE_TYPE, ((int succ) =>
        {
            PlayerData.instance.hasADReward = false;
            gameOverPanel.GetComponent<AnimationTools>().Trigger("Hide");

            PlayerData.instance.totalContinues++;
            PlayerData.instance.reviveCount++;


            AdManager.instance.curAd.OnEvent("PlayInterstitial", dic);
            _reviveTime = 0;
            StartCoroutine(DelayReset(_curmoveSpeed));
        }), ((int fail) =>
        {
            OnEnd();
        }));
    }


    [ComBind]
    public void OnPlayDiamond()
    {
        if (_stae == HUDState.ShowSettlement)
        {
            return;
        }
        _stae = HUDState.Default;
        BuyDiamond();
    }

    /// <summary>
    /// The price is 2n + 1. With 4 diamonds and n = 1, the price is 3, leaving 1 diamond and
    /// raising the next price to 5. If the player is short, the gap is sent to IAP: 1 diamond with
    /// n = 2 needs 4. The hudIsBuyingDiamond flag marks that the purchase started here. In that
    /// branch _stae stays Default, so the panel waits for another button.
    /// </summary>
    public void BuyDiamond()
    {
        if (PlayerData.instance.diamond >= 2 * PlayerData.instance.diamodReviveCount + 1)
        {
            PlayerData.instance.hudIsBuyingDiamond = false;
            PlayerData.instance.diamond -= (2 * PlayerData.instance.diamodReviveCount + 1);
            PlayerData.instance.totalContinues++;
            PlayerData.instance.reviveCount++;
            PlayerData.instance.diamodReviveCount++;

            _reviveTime = 0;
            StopCoroutine(InnerGameOver(BikeControlEx.instance.crash));
            gameOverPanel.GetComponent<AnimationTools>().Trigger("Hide");
            StartCoroutine(DelayResetForResurgenceOrAddTimer(_curmoveSpeed));
        }
        else
        {
            PlayerData.instance.hudIsBuyingDiamond = true;
            int needDiamodNumber = 2 * PlayerData.instance.diamodReviveCount + 1 - PlayerData.instance.diamond;
            IapInfo info = IapManager.instance.GetIapInfoWithNeedDiamond(needDiamodNumber);
            IapManager.instance.InPurchasing(info);
        }
    }

    [ComBind]
    public void OnEnd()
    {
        _stae = HUDState.Default;
        gameOverPanel.GetComponent<AnimationTools>().Trigger("Hide");
        StartCoroutine(ShowSettlement(false));   
    }

    /// <summary>
    /// Returns without resetting during a lucky task. Otherwise it hides the pause panel first,
    /// restoring time scale, and then resets the level.
    /// </summary>
    public void OnReset()
    {
        if (PlayerData.instance.onLuckyTask)
        {
            return;
        }
        if (PlayerData.instance.newBie)
        {
            TSingleton<UIManagerT>.Singleton.DestroyWindow("NewBie_UI");
        }
        PlayerData.instance.UseFreeBike = false;
        HidePausePanel();
        LevelManager.instance.ResetLevel();
    }

    public LevelInfo curLevel
    {
        get
        {
            return LevelManager.instance.curLevel;
        }
    }

    /// <summary>
    /// Keeps a per-level failure count under the key "Level" plus the group, so group 12 uses
    /// "Level12". ShowSettlement reads it through ContinousFailedCount and zeroes it through
    /// SetContinousFailedCount after offering the try-car window.
    /// </summary>
    public void AddContinousFailedCount()
    {
        int failedCount = PlayerPrefs.GetInt("Level" + curLevel.group, 0);
        PlayerPrefs.SetInt("Level" + curLevel.group, failedCount + 1);
        PlayerPrefs.Save();
    }

    public void SetContinousFailedCount()
    {
        PlayerPrefs.SetInt("Level" + curLevel.group, 0);
        PlayerPrefs.Save();
    }

    public int ContinousFailedCount
    {
        get
        {
            return PlayerPrefs.GetInt("Level" + curLevel.group, 0);
        }
    }

    /// <summary>
    /// The Time.time at which the revive countdown began. The free-cash video callbacks move it
    /// forward so paused time does not count.
    /// </summary>
    private float _reviveStartTick;
    private float _reviveTime;
    /// <summary>
    /// Records a failure in both counters, hides the draw controls and clears _rating. After one
    /// second it reports the failure and shows the settlement. Two seconds later it may open the
    /// try-car window, and then at most one gift panel.
    /// </summary>
    IEnumerator ShowSettlement(bool bWin)
    {
        Debug.Log("通关失败");
        GameDataManager.AddFailedCount();
        AddContinousFailedCount();
        instance._btnDraw.gameObject.SetActive(false);
        instance.DrawPanel.gameObject.SetActive(false);
        _rating = false;
        yield return new WaitForSeconds(1);
        AdManager.instance.curAd.FailLevel(curLevel.group + string.Empty);
        Debug.Log("解锁的关卡" + PlayerData.instance.GetLastUnlockLevel());
        if (curLevel.group >= PlayerData.instance.GetLastUnlockLevel())
        {
            Debug.Log(curLevel.group - 1);
            AdManager.instance.curAd.HighUnLockLevel((curLevel.group - 1).ToString());
        }
        // A Gold level pays the collected gold. Endless and TimeTrial levels pay kilometres times
        // KM_TO_GOLD: posZ 2500 gives 2.5 times that rate, truncated. Other levels pay their prize
        // only on a win.
        int prize = curLevel.levelType == LevelType.Gold ? LevelManager.instance.goldCollection : curLevel.levelType == LevelType.Endless || curLevel.levelType == LevelType.TimeTrial ? (int)(BikeControlEx.instance.posZ / 1000f * GlobalConfig.KM_TO_GOLD) : (bWin ? curLevel.prize : 0);
        settlement.Show(bWin, prize, BikeControlEx.instance.posZ / 1000f, LevelManager.instance.totalTime, _totalOverTakeNum, LevelManager.instance._totalSpeedTime, LevelManager.instance._totalOppositeDirectionTime, LevelManager.instance.totalScore);
        yield return new WaitForSeconds(2);

        // Three or more consecutive failures on this group, with a try video ready, open the
        // try-car window and zero the count.
        if (ContinousFailedCount >= 3 && LorroFenAdManager.Instance.HasVideo("try2"))
        {
            TSingleton<UIManagerT>.Singleton.ShowWindow("TryCarWindowPanel");
            UILevelDifficlty.instance.SetInfo(curLevel, false);
            SetContinousFailedCount();
        }

        // The else-if lets only one gift panel show per settlement. The advanced gift needs
        // difficult mode and a group above 17. The senior gift needs impossible mode and a group
        // above 27. Each panel uses up one of its show counts.
        if (PlayerData.instance.diffcult && curLevel.group > 17 && GameDataManager.GetAdvanceOneGift() > 0 && !GameDataManager.HaveBuyAdvacanceOneGift)
        {
            WPanelInterface advanceone = TSingleton<UIManagerT>.Singleton.ShowWindow("jinjielibao1");
            advanceone.GetGameObject().GetComponent<Advanceone>().Show(false);
            IapInfo advanceoneinfo = IapManager.instance.GetAdvancedOneIapInfo();
            IapManager.instance.GAPackage(advanceoneinfo.id, "Open", "Player");
            GameDataManager.CutAdvacneOneGift();
            GlobalConfig.advanceOneGift = GlobalConfig.AdvanceOneGift.AdvanceOneDiffSettle;
        }
        else if (curLevel.group > 27 && GameDataManager.GetSeniorShowTwo() > 0 && PlayerData.instance.impossible && !GameDataManager.HaveBuySeniorGift)
        {
            WPanelInterface seniorGiftWindow = TSingleton<UIManagerT>.Singleton.ShowWindow("gaojilibao");
            seniorGiftWindow.GetGameObject().GetComponent<SeniorIapPanel>().Show(false);
            IapInfo seniiorgiftinfo = IapManager.instance.SeniiorGiftIapinfo();
            IapManager.instance.GAPackage(seniiorgiftinfo.id, "Open", "Player");
            GameDataManager.CutSeniorShowTwo();
            GlobalConfig.seniorGift = GlobalConfig.SeniorGift.SeniorImposSettle;
        }
    }

    private float _curmoveSpeed;
    /// <summary>
    /// The camera resets at once. After one second, non-Endless levels get the bike back at the
    /// captured speed, refresh the resurgence count and clear the crash flag. Reset(8) then runs
    /// for every level type.
    /// </summary>
    IEnumerator DelayReset(float curmoveSpeed)
    {
        BikeControlEx.instance.ResetCamera();
        Debug.Log("aaaa");
        yield return new WaitForSeconds(1.0f);

        if (curLevel.levelType != LevelType.Endless)
        {
            BikeControlEx.instance.Reset(curmoveSpeed);
            GameDataManager.RefreshResurgenceCount();
            Debug.Log("复活");
            BikeControlEx.instance.Iscrash = false;

        }
        else
        {
            Debug.Log("cccc");
        }
        BikeControlEx.instance.Reset(8);
    }

    /// <summary>
    /// Same sequence as DelayReset, but non-Endless levels also gain REVIVE_ADD_TIME seconds and
    /// refresh the add-time count.
    /// </summary>
    IEnumerator DelayResetForAddTimer(float curmoveSpeed)
    {
        BikeControlEx.instance.ResetCamera();
        Debug.Log("aaaa");
        yield return new WaitForSeconds(1.0f);

        if (curLevel.levelType != LevelType.Endless)
        {
            Debug.Log("bbbb");
            BikeControlEx.instance.Reset(curmoveSpeed);
            LevelManager.instance.AddTime(GlobalConfig.REVIVE_ADD_TIME);
            GameDataManager.RefreshAddTimeCount();
            Debug.Log("加时");
            BikeControlEx.instance.Iscrash = false;
        }
        else
        {
            Debug.Log("cccc");
        }
        BikeControlEx.instance.Reset(8);
    }

    /// <summary>
    /// Used for diamond revives. Iscrash picks between a plain reset and a reset plus
    /// REVIVE_ADD_TIME. Neither video count is refreshed.
    /// </summary>
    IEnumerator DelayResetForResurgenceOrAddTimer(float curmoveSpeed)
    {
        BikeControlEx.instance.ResetCamera();
        Debug.Log("aaaa");
        yield return new WaitForSeconds(1.0f);

        if (curLevel.levelType != LevelType.Endless)
        {
            if (BikeControlEx.instance.Iscrash)
            {
                BikeControlEx.instance.Reset(curmoveSpeed);
                Debug.Log("复活");
            }
            else
            {
                BikeControlEx.instance.Reset(curmoveSpeed);
                LevelManager.instance.AddTime(GlobalConfig.REVIVE_ADD_TIME);
                Debug.Log("加时");
            }
            BikeControlEx.instance.Iscrash = false;
        }
        else
        {
            Debug.Log("cccc");
        }
        BikeControlEx.instance.Reset(8);
    }

    /// <summary>
    /// After 3.2 seconds it clears the crash effect, takes 3 seconds off the clock and resets the
    /// bike at 8.
    /// </summary>
    IEnumerator CrashRevive()
    {
        yield return new WaitForSeconds(3.2f);
        Debug.Log("紧急复活");
        effect.gameObject.SetActive(false);
        ShowWind(false);

        LevelManager.instance.AddTime(-3);
        BikeControlEx.instance.Reset(8);
    }

    public void PlayCrashEffect()
    {
        effect.gameObject.SetActive(true);
        // The integer Range excludes its upper bound, so any index from 0 to Length - 1 can come
        // up. crashSprites must hold at least one sprite.
        int spriteId = UnityEngine.Random.Range(0, crashSprites.Length);
        effect.sprite = crashSprites[spriteId];
    }
    public int _totalOverTakeNum = 0;

    private bool OverTakeAnimation = false; //连续超车动画 

    /// <summary>
    /// Passing true extends the streak, fills the slider and scores by streak length. Every call
    /// drains the slider by deltaTime / 5, so a full slider empties after about 5 seconds of
    /// frames, and the streak then returns to 0. The badge slides out while the streak is above 1
    /// and back otherwise.
    /// </summary>
    public void PlayOverTakeCar(bool overtake)
    {
        if (overtake)
        {
            _overtakeCarCount++;
            _totalOverTakeNum++;
            sliderOverTakeTime.value = 1;

            LevelManager.instance.AddOverTakeScore(_overtakeCarCount);
        }
        txtOverTakeCount.text = "连续  X  " + _overtakeCarCount;
        sliderOverTakeTime.value = Mathf.MoveTowards(sliderOverTakeTime.value, 0, Time.deltaTime / 5);
        if (sliderOverTakeTime.value == 0)
        {
            _overtakeCarCount = 0;
        }
        if (!OverTakeAnimation)
        {
            if (_overtakeCarCount > 1)
            {
                iTween.MoveTo(overTakeGo.gameObject, iTween.Hash("position", overTakeEV3, "time", Time.deltaTime * 50f
                       , "oncomplete", "PlayOverTakeCarEnd", "oncompletetarget", gameObject));
                OverTakeAnimation = true;
            }
            else
            {
                iTween.MoveTo(overTakeGo.gameObject, iTween.Hash("position", overTakeBV3, "time", Time.deltaTime * 50f
            , "oncomplete", "PlayOverTakeCarEnd", "oncompletetarget", gameObject));
                OverTakeAnimation = true;
            }
        }

    }


    public void PlayOverTakeCarEnd()
    {
        OverTakeAnimation = false;
    }

    /// <summary>
    /// Outside Endless levels, a streak that is a multiple of 5, including 0, adds 2 seconds: 5
    /// adds 2 and 6 adds 0.1. In Endless it only shows the streak times 100, capped at
    /// _maxOvertakeScore, so 3 shows "+ 300". The text appears at 40% of screen width for isRight
    /// and 60% otherwise, at 40% height. On 1080 by 1920 that is (432, 768).
    /// </summary>
    public void PlayFloatEffect(bool isRight)
    {
        SoundManger.instance.PlayOvertakeSound();
        string floatInfo = string.Empty;
        if (curLevel.levelType != LevelType.Endless)
        {
            if (_overtakeCarCount % 5 == 0)
            {
                floatInfo = "+ 2秒";
                LevelManager.instance.AddTime(2);
            }
            else
            {
                floatInfo = "+ 0.1秒";
                LevelManager.instance.AddTime(0.1f);
            }
        }
        else
        {
            floatInfo = "+ " + Mathf.Min(LevelManager.instance._maxOvertakeScore, _overtakeCarCount * 100f);
        }

        Vector3 screenPos = new Vector3(isRight ? Screen.width * 0.4f : Screen.width * 0.6f, 0.4f * Screen.height, 0);
        Debug.Log("screenPos:" + screenPos);
        screenPos.z = 0;
        floatManager.ShowDamage(screenPos, floatInfo);

        

    }
    /// <summary>
    /// Spawns a pooled icon that flies to the gold counter over 2 seconds, and Update despawns it
    /// on arrival. The counter text then pulses to 1.5 over 1.5 seconds. ScaleComplete snaps it
    /// back to scale 1.
    /// </summary>
    public void PlayGoldEffect(Vector3 startPoint)
    {
        Transform goldObj = spawnPool.Spawn("GoldEffect", startPoint, Quaternion.identity);
        goldObj.position = startPoint;
        Hashtable ht = new Hashtable();
        ht.Add("position", goldGO.transform.position);
        ht.Add("time", 2f);
        iTween.MoveTo(goldObj.gameObject, ht);
        _goldTransList.Add(goldObj);

        txtGold.text = LevelManager.instance.goldCollection + string.Empty;
        ht.Clear();
        ht.Add("scale", new Vector3(1.5f, 1.5f, 1.5f));
        ht.Add("time", 1.5f);
        ht.Add("oncompletetarget", gameObject);
        ht.Add("oncomplete", "ScaleComplete");
        iTween.ScaleTo(txtGold.gameObject, ht);
    }

    void ScaleComplete()
    {
        txtGold.transform.localScale = new Vector3(1, 1, 1);
    }

    void PlayFloatComplete()
    {
        txtFloat.gameObject.SetActive(false);
    }

    void PlayAddScoerComplete()
    {
        txtAddScore.gameObject.SetActive(false);
    }

    void FlyGoldUpdate(Transform trans)
    {

    }

    public void ShowWind(bool active)
    {
        
    }

    public void StartNewBie(Action onEnd)
    {
        uiNewBiew.gameObject.SetActive(true);
        uiNewBiew.onEnd = onEnd;
    }

    private bool _rating = false;
    /// <summary>
    /// On success, the market callback clears canRate, adds 500 gold, closes the rate panel and
    /// shows the success notice.
    /// </summary>
    [ComBind]
    public void OnRate()
    {
        
        _rating = true;
        AdManager.instance.LorroFenGotoMarket((int succ) =>
        {
            PlayerData.instance.canRate = false;
            PlayerData.instance.gold += 500;
            OnCloseRate();
            rateSuccObj.SetActive(true);
        });
    }

    [ComBind]
    public void OnCloseRate()
    {
        ControlBGisActive(false);
        rateGO.MoveOut(0, true);
        _rating = false;
    }

    public void OnCloseRateSucc()
    {
        SoundManger.instance.PlayClickSound();
        rateSuccObj.SetActive(false);
    }

    /// <summary>
    /// Fills the message from text id 67. It turns on the background's raycast blocking and slides
    /// the rate panel in.
    /// </summary>
    public void ShowRate(bool bVisible)
    {
        
        txtRateMes.text = Language.instance.GetText(67);
        ControlBGisActive(true);
        rateGO.MoveIn(0.1f, true, true);
    }

    /// <summary>
    /// Records the overtake guide as seen and lifts the freeze set by ShowGuideOverTake.
    /// </summary>
    public void CloseGuideOverTake()
    {
        PlayerData.instance.guideOverTake = true;
        guideOvertake.SetActive(false);
        Time.timeScale = 1;
    }

    /// <summary>
    /// The guide steps through tip 1, then 2, then 3. The third step closes the guide and restores
    /// time.
    /// </summary>
    public void ChangeGuideOverTakeTipone()
    {
        gameOvertakeTip1.SetActive(false);
        gameOvertakeTip2.SetActive(true);
        gameOvertakeTip3.SetActive(false);
    }
    public void ChangeGuideOverTakeTiptwo()
    {
        gameOvertakeTip1.SetActive(false);
        gameOvertakeTip2.SetActive(false);
        gameOvertakeTip3.SetActive(true);
    }

    public void ChangeGuideOverTakeTipthree()
    {
        CloseGuideOverTake();
    }

    /// <summary>
    /// Turns the background's click blocking on or off together with its active flag. ShowRate and
    /// OnCloseRate keep the two in step.
    /// </summary>
    public void ControlBGisActive(bool isAct)
    {
        backGround.GetComponent<Image>().raycastTarget = isAct;
        backGround.isActive = isAct;
    }

    public void OpenSettingPanel()
    {
        TSingleton<UIManagerT>.Singleton.ShowWindow("OptionsWindowPanel");
    }
}
