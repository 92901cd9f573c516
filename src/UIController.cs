/*
 * Runs the front-end menu flow from one static value, controlState, which the click handlers and
 * the per-frame update read to decide what to show and do. Start wires the canvas and main camera,
 * subscribes a touch handler and loads a preview vehicle. The first touch calls TouchStart, which
 * moves from Entry to Main. OnClickPlay then advances by state: Main opens the garage or mode
 * selection, GameMode opens a mode panel, and the level states build a LevelInfo and load it.
 * OnClickBack, also bound to Escape, steps back per state, and _openFromGarage records whether the
 * garage was on the route.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using ClientCore;
using UnityEngine;
using UnityEngine.UI;

public class UIController : WWindow
{
    public UIMover btnPlay;
    /// <summary>
    /// Static, so every caller reads and writes the one value through the class rather than through
    /// an instance.
    /// </summary>
    public static UIControlState controlState { get; set; }
    /// <summary>
    /// State restored when OnClickBack closes the Iap window.
    /// </summary>
    public UIControlState lastContorlState;
    public Camera mainCamera;
    public CameraTweener tweenCamara;
    public CameraOrbit rotationCamera;
    public MainPanel mainPanel;
    public Animator levelAnimator;
    public AnimationTools animationTools;

    public GameObject entryTouchPanel;
    public GameObject garagePanel;
    public GameObject motorPreview;
    public GameObject fullscreenMask;

    public Text lblTouchToStart;

    private bool _bStart;
    #region Singleton

    static UIController _instance;

    void Awake()
    {
        // Set in Awake so other components can reach the controller through instance before their
        // own Start runs.
        _instance = this;
    }
    public static UIController instance { get { return _instance; } }
    #endregion

    /// <summary>
    /// Seconds spent in Entry, used to pulse the touch-to-start label.
    /// </summary>
    float _runTimer;
    /// <summary>
    /// Time.time at touch-down, compared on release to tell a tap from a hold.
    /// </summary>
    float _touchTime;
    /// <summary>
    /// True while the garage is part of the current route; OnClickBack and BackToMain use it to
    /// return to the garage instead of the main view.
    /// </summary>
    bool _openFromGarage;
    bool _oldIsCameraRotatorActive = true;
    
    void Start()
    {
        PlayerData.instance.haveBuyByMarket = false;
        // The canvas sits on the parent object and renders through the camera tagged UICamera.
        transform.parent.GetComponent<Canvas>().worldCamera = GameObject.FindGameObjectWithTag("UICamera").GetComponent<Camera>();

        mainCamera = Camera.main;

        tweenCamara = Camera.main.gameObject.GetComponent<CameraTweener>();
        rotationCamera = Camera.main.gameObject.GetComponent<CameraOrbit>();

        // Removed again in TouchStart, so only the first touch-down leaves Entry.
        Gesture.onTouchDown += new Gesture.TouchDownHandler(Gesture_onTouchDown);
        btnPlay.isInside = false;
        fullscreenMask.SetActive(false);

        // A player who has already entered the game skips the touch prompt, and TouchStart runs at
        // the end of the first frame.
        if (PlayerData.instance.enterGame)
        {
            StartCoroutine(YieldTouchStart());
        }
        
        // This runs before the deferred TouchStart, so when a current vehicle exists
        // newBieBuyMotor is already cleared by the time TouchStart checks it.
        ShowMotor();
    }
    
    void Gesture_onTouchDown(Vector2 pos)
    {
        TouchStart();
    }

    IEnumerator YieldTouchStart()
    {
        yield return new WaitForEndOfFrame();
        TouchStart();
    }
    
    void Update()
    {
        // Escape acts as back only while none of the three tutorial flags is set.
        if (Input.GetKeyDown(KeyCode.Escape)
            && !PlayerData.instance.newBie
            && !PlayerData.instance.guideToUpAttribute
            && !PlayerData.instance.newBieBuyMotor)
        {
            OnClickBack();
        }

        if (controlState == UIControlState.Entry)
        {

            _runTimer += Time.deltaTime;
            // Alpha follows sin(2t): at t = 0.785 s it peaks at 1, at t = 1.571 s it is 0, and for
            // the next 1.571 s the sine is negative.
            lblTouchToStart.color = new Color(1, 1, 1, Mathf.Sin(2 * _runTimer));
        }
                
        else if (!_bStart)
        {
            _bStart = true;
        }

        // The play button sits inside in every state except Entry.
        btnPlay.isInside = controlState != UIControlState.Entry;

        if (controlState == UIControlState.Level && !PlayerData.instance.newBie)
        {
            btnPlay.gameObject.SetActive(false);
        }
        else
        {
            btnPlay.gameObject.SetActive(true);
        }
    }

    [ComBind]
    public void OnTouchStartBegin () {

        _touchTime = Time.time;
    }

    public void OnTouchStartEnd () {

        // A press shorter than 0.5 s counts as a tap: down at 10.0 and up at 10.3 gives 0.3 and
        // starts; up at 10.6 does not.
        if (Time.time - _touchTime < 0.5f)
        {
            TouchStart();
        }
        LoggerHelper.Debug("click elpase:" + (Time.time - _touchTime));
    }
    

    void TouchStart()
    {
        AdManager.instance.curAd.TrackEventOne("0start", true);

        // Delegate removal matches by target and method, so the new delegate instance removes the
        // one added in Start.
        Gesture.onTouchDown -= new Gesture.TouchDownHandler(Gesture_onTouchDown);
        lblTouchToStart.gameObject.SetActive(false);
        entryTouchPanel.SetActive(false);
        controlState = UIControlState.Main;
        PlayerData.instance.enterGame = true;
        tweenCamara.MoveToNormal(0, true);
        btnPlay.gameObject.SetActive(true);
        btnPlay.isInside = true;
        mainPanel.transform.parent.gameObject.SetActive(true);

        mainPanel.TouchToStart();
        // A pending garage request or a tutorial vehicle purchase goes straight to the garage;
        // enterGarage is cleared so the request applies once.
        if (PlayerData.instance.enterGarage || PlayerData.instance.newBieBuyMotor)
        {
            OpenGaragePanel();
            PlayerData.instance.enterGarage = false;
        }
    }

    #region click button

    /// <summary>
    /// 开始进入游戏模式选择
    /// </summary>
    [ComBind]
    public void OnClickPlay()
    {
        // After the hide trigger the state is still Garage, which matches none of the later
        // branches, so the final else opens mode selection.
        if (controlState == UIControlState.Garage)
        {
            garagePanel.GetComponent<AnimationTools>().Trigger("Hide");
        }
        if (controlState == UIControlState.Main)
        {
            AdManager.instance.curAd.TrackEventOne("0main", true);
            _openFromGarage = false;

            // Tutorial players go straight to mode selection; everyone else sees the garage first.
            if (PlayerData.instance.newBie || PlayerData.instance.newBieBuyMotor)
            {
                mainPanel.OpenGameMode();
            }
            else
            {
                OpenGaragePanel();
                mainPanel.HideBottomPanel();
            }
        }
        else if (controlState == UIControlState.Level)
        {
            AdManager.instance.curAd.TrackEventOne("0level", true);
            LevelInfo curLevel = LevelManager.instance.GetLevelFromGroup(PlayerData.instance.curLevel);
            // A null level leaves the click without effect.
            if (curLevel != null)
            {
                mainPanel.newbieEffectObj.SetActive(false);
                LevelManager.instance.LoadLevel(curLevel);
            }
        }
        else if (controlState == UIControlState.SpecailLevel)
        {
            LevelInfo curLevel = LevelManager.instance.GetLevelFromGroup(PlayerData.instance.lastLevelType);
            if (curLevel != null)
            {
                // lastSpecilLevel packs three decimal digits: 123 gives track 1, scene 2 and time
                // 3, which become Two, Town and Night.
                var trackType = PlayerData.instance.lastSpecilLevel / 100;
                var sceneType = PlayerData.instance.lastSpecilLevel % 100 / 10;
                var sceneTime = PlayerData.instance.lastSpecilLevel % 10;

                // Only digit 1 maps to track type Two. Every other track digit, including 0, maps
                // to Single.
                curLevel.trackType = trackType == 1 ? TrackType.Two : TrackType.Single;
                // Scene digits 1, 2 and 3 map to Countryside, Town and Beech. Any other digit,
                // including 0, falls through to MarsRegion.
                curLevel.sceneType = (sceneType == 1) ? SceneType.Countryside : sceneType == 2 ?
                    SceneType.Town : sceneType == 3 ? SceneType.Beech : SceneType.MarsRegion;
                // Time digit 1 maps to Noon and digit 2 maps to Dusk. Every other digit maps to Night.
                curLevel.sceneTime = sceneTime == 1 ? SceneTime.Noon : sceneTime == 2 ? SceneTime.Dusk : SceneTime.Night;

                mainPanel.newbieEffectObj.SetActive(false);
                LevelManager.instance.LoadLevel(curLevel);
            }
        }
        else if (controlState == UIControlState.MuiltPlayer)
        {
            LevelInfo curLevel = LevelManager.instance.GetLevelFromGroup(PlayerData.instance.lastLevelType);
            if (curLevel != null)
            {
                // The model info is looked up by the stored multiplayer level mark.
                SpecialLevelModelInfo spec = LevelManager.instance.GetSpcialLevelModelInfoWithMark(PlayerData.instance.lastMuiltPlayerlevel);
                // An odd mark selects track type Two and an even mark selects Single. spec is
                // dereferenced without a null check, so the mark must resolve to a model info.
                curLevel.trackType = spec.mark % 2 == 1 ? TrackType.Two : TrackType.Single;
                curLevel.roadblock = spec.roadblock;
                mainPanel.newbieEffectObj.SetActive(false);
                LevelManager.instance.LoadMultiplayLevel(curLevel);
            }
        }
        else if (controlState == UIControlState.GameMode)
        {
            AdManager.instance.curAd.TrackEventOne("0mode",true);
            // lastLevelType 0 opens the career and 1031 opens multiplayer; any other value opens
            // the special level panel.
            if (PlayerData.instance.lastLevelType == 0)
            {
                mainPanel.OpenGameCareer();
            }
            else if (PlayerData.instance.lastLevelType == 1031)
            {
                // Multiplayer needs a player name; without one the ComeUpName window opens
                // instead.
                if (PlayerData.instance.playerName.Length > 0)
                {
                    MainPanel.instance.OpenMuiltPlayerModel();
                }
                else
                {
                    TSingleton<UIManagerT>.Singleton
                        .ShowWindow("ComeUpName", new UnityEngine.Object[0]);
                }

            }
            else
            {
                mainPanel.OpenSpecailLevelModel();
            }
        }
        else 
        {
            mainPanel.OpenGameMode();
        }
    }
    #endregion

    #region Move Camera

    /// <summary>
    /// Returns, without moving the camera, the camera position moved dis units toward the origin
    /// along its direction: (0, 3, 4) has length 5, and dis 1 gives (0, 2.4, 3.2).
    /// </summary>
    public Vector3 setMianCameraPosition(float dis)
    {
        Vector3 newPos = mainCamera.transform.position;
        var allDis = newPos.magnitude;
        allDis -= dis;
        newPos = newPos.normalized * allDis;
        return newPos;
    }

    #endregion

    #region OnMainPanelClick
    /// <summary>
    /// Steps back one level according to the current state.
    /// </summary>
    public void OnClickBack()
    {
        if (controlState == UIControlState.Garage)
        {
            GaragePanel.instance.btnPlay.interactable = true;
            tweenCamara.MoveToNormal(0, true);
            GaragePanel.instance.BackToMain();
            btnPlay.gameObject.SetActive(true);
            mainPanel.BackToMain();
        }
        else if (controlState == UIControlState.Main)
        {
            Debug.Log("press escape");
            AdManager.instance.curAd.ShowExit();
        }
        else if (controlState == UIControlState.Iap)
        {
            // Iap returns to the saved state, while SpecialIap below always returns to Main.
            controlState = lastContorlState;
            TSingleton<UIManagerT>.Singleton.DestroyWindow("IapWindowPanel");
        }
        else if (controlState == UIControlState.SpecialIap)
        {
            controlState = UIControlState.Main;
            TSingleton<UIManagerT>.Singleton.DestroyWindow("SpecialIapPanel");
        }
        else if (_openFromGarage)
        {
            mainPanel.BackFromGarage();
            if (controlState == UIControlState.Garage)
            {
                OpenGaragePanel();
            }
        }
        else
        {
            mainPanel.BackToMain();
        }
    }

    public void OnTestClick()
    {
        Debug.Log("Click BG");
    }

    public void OnClickTestButton()
    {
        Debug.Log("Click Button");
    }
    #endregion


    #region Open Garage From Anywhere

    /// <summary>
    /// Marks the garage route, moves the camera close and refreshes the garage with the vehicle in
    /// use.
    /// </summary>
    public void OpenGaragePanel()
    {
        _openFromGarage = true;
        tweenCamara.MoveToClose(0, true);
        controlState = UIControlState.Garage;
        garagePanel.SetActive(true);
        GaragePanel.instance.Refresh(PlayerData.instance.curUseVehicle);
    }

    public void OpenGaragePanelT()
    {
        _openFromGarage = true;
        // Unlike OpenGaragePanel, this also hides the common background and the level panel.
        mainPanel.commonBackground.Hide(0);
        tweenCamara.MoveToClose(0, true);
        mainPanel.levelPanel.gameObject.SetActive(false);
        controlState = UIControlState.Garage;
        garagePanel.SetActive(true);
        GaragePanel.instance.Refresh(PlayerData.instance.curUseVehicle);
    }

    [ComBind]
    public void PlayNextFromGarage()
    {
        garagePanel.SetActive(false);
        mainPanel.OpenGameMode();
        
        // Kept true so backing out of mode selection returns to the garage.
        _openFromGarage = true;
    }

    [ComBind]
    public void BakeToMainFromGarage()
    {
        garagePanel.SetActive(false);
    }

    [ComBind]
    public void BackToMain()
    {
        // Reshows the garage only when it was on the route, then clears the route flag.
        if (_openFromGarage)
        {
            garagePanel.SetActive(true);
        }
     
        _openFromGarage = false;
    }

    IEnumerator ShowGaragePanelLater()
    {
        // Shows the garage half a second after the coroutine starts.
        yield return new WaitForSeconds(0.5f);
        garagePanel.SetActive(true);
    }

    #endregion


    #region Showmaincat
    void ShowMotor()
    {
        VehicleInfo info = PlayerData.instance.curVehicle;
        if (info != null)
        {
            PlayerData.instance.newBieBuyMotor = false;
            // Owning a current vehicle ends the tutorial purchase step; its preview is stored on
            // PlayerData for other code to reach.
            GameObject curMotor = VehicleManager.instance.LoadPreviewModel(info.cfg, new Vector3(0f, 120f, 0f));
            PlayerData.instance.curPreviewMotor = curMotor;
        }
        else
        {
            // Without a current vehicle the preview falls back to entry 7 of _vehicleInfos.
            GameObject curMotor = VehicleManager.instance.LoadPreviewModel(VehicleManager.instance._vehicleInfos[7], new Vector3(0f, 120f, 0f));
            PlayerData.instance.curPreviewMotor = curMotor;
        }    
    }

    #endregion

}
