using System;
using ClientCore;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The main menu's screens under UIController: the main screen (bottom bar, free coins), the game-mode
/// choice, the career level list, the special modes and the online modes. Each Open sets
/// UIController.controlState and shows its screen over the common background.
/// </summary>
public class MainPanel : MonoBehaviour
{
    static MainPanel _instance;
    public static MainPanel instance
    {
        get { return _instance; }
    }

    /// <summary>
    /// Seconds a free-coin step cools down after the step before it was claimed.
    /// </summary>
    public const int FreeCoinIntervalTime = 1800;

    public GameObject newbieEffectObj;
    public GameObject bottomPanel;
    public GameObject gameModePanel;
    public GameObject levelPanel;
    public GameObject specailLevelPanel;
    public GameObject muiltPlayerPanel;
    public UIBackground commonBackground;
    public Button btnFreeCoins;
    public Text txtFreeCoinsTime;
    /// <summary>
    /// The way to the gas station: offered while today's gas stations last and the wait after the
    /// last lucky task (PlayerData.luckyTaskTime) has passed.
    /// </summary>
    public Button btnGasStation;

    void Awake()
    {
        _instance = this;
        btnFreeCoins.onClick.AddListener(OnFreeCoins);
    }

    void Update()
    {
        CheckForFreeCoins();
        btnGasStation.interactable = GameDataManager.GetGasStationCount() > 0 && PlayerData.instance.luckyTaskTime <= DateTime.UtcNow;
    }

    public void TouchToStart()
    {
        ShowMain();
        newbieEffectObj.SetActive(PlayerData.instance.newBie);
    }

    public void OpenGameMode()
    {
        ShowScreen(gameModePanel, UIControlState.GameMode);
    }

    public void OpenGameCareer()
    {
        ShowScreen(levelPanel, UIControlState.Level);
    }

    public void OpenSpecailLevelModel()
    {
        ShowScreen(specailLevelPanel, UIControlState.SpecailLevel);
    }

    public void OpenMuiltPlayerModel()
    {
        ShowScreen(muiltPlayerPanel, UIControlState.MuiltPlayer);
    }

    /// <summary>
    /// The game-mode screen's choice: 0 career, 1031 online, else the special group to ride.
    /// </summary>
    public void ChooseGameMode(int levelType)
    {
        SoundManger.instance.PlayClickSound();
        PlayerData.instance.lastLevelType = levelType;
    }

    /// <summary>
    /// The online screen's choice: the special-mode mark to ride online.
    /// </summary>
    public void ChooseMuiltPlayerLevel(int mark)
    {
        SoundManger.instance.PlayClickSound();
        PlayerData.instance.lastMuiltPlayerlevel = mark;
    }

    /// <summary>
    /// One step back: from a mode's screen to the game-mode choice, else to the main screen.
    /// </summary>
    public void BackToMain()
    {
        if (IsModeScreen())
        {
            OpenGameMode();
        }
        else
        {
            ShowMain();
        }
    }

    /// <summary>
    /// One step back when the choice began in the garage: from a mode's screen to the game-mode
    /// choice, from there to the garage (UIController reopens it).
    /// </summary>
    public void BackFromGarage()
    {
        if (IsModeScreen())
        {
            OpenGameMode();
        }
        else
        {
            HideScreens();
            commonBackground.Hide(0);
            UIController.controlState = UIControlState.Garage;
        }
    }

    public void HideBottomPanel()
    {
        bottomPanel.SetActive(false);
    }

    /// <summary>
    /// The lucky wheel has closed: the main screen comes back up to date.
    /// </summary>
    public void CloseLuckyPanel()
    {
        if (UIController.controlState == UIControlState.Main)
        {
            bottomPanel.SetActive(true);
        }
        CheckForFreeCoins();
    }

    /// <summary>
    /// The menu's buttons for the windows that no script opens (gas station, piggy bank, diamond
    /// exchange, the video offers) pass the window's name, as the view wires them.
    /// </summary>
    public void OpenWindow(string name)
    {
        SoundManger.instance.PlayClickSound();
        TSingleton<UIManagerT>.Singleton.ShowWindow(name);
    }

    /// <summary>
    /// The function pack button: the pack opened from the menu chains into the upgrade packs when
    /// closed.
    /// </summary>
    public void OpenFunctionPack()
    {
        SoundManger.instance.PlayClickSound();
        TSingleton<UIManagerT>.Singleton.ShowWindow("FunctionIapPanel").GetGameObject().GetComponent<FunctionIapPanel>().show(true);
    }

    /// <summary>
    /// The store button: opens "IapWindowPanel"; Back (UIController.OnClickBack) closes it and
    /// returns to the state kept here.
    /// </summary>
    public void OpenIap()
    {
        SoundManger.instance.PlayClickSound();
        UIController.instance.lastContorlState = UIController.controlState;
        UIController.controlState = UIControlState.Iap;
        TSingleton<UIManagerT>.Singleton.ShowWindow("IapWindowPanel");
    }

    public void OnFreeCoins()
    {
        SoundManger.instance.PlayClickSound();
        TSingleton<UIManagerT>.Singleton.ShowWindow("FreeCoinsPanel");
    }

    public void CheckForFreeCoins()
    {
        ShowFreeCoins(btnFreeCoins, txtFreeCoinsTime);
    }

    /// <summary>
    /// Shows a free-coin button while today has a step left, with the step's cool-down as hh:mm:ss
    /// while it runs.
    /// </summary>
    public static void ShowFreeCoins(Button button, Text txtTime)
    {
        int step = GameDataManager.ISFreeRewardTime();
        button.gameObject.SetActive(step > 0);
        int cool = step == 4 ? CoolSecond(PlayerData.Gift_FreeCoinOne)
            : step == 3 ? CoolSecond(PlayerData.Gift_FreeCoinTwo)
            : step == 2 ? CoolSecond(PlayerData.Gift_FreeCoinThree)
            : step == 1 ? CoolSecond(PlayerData.Gift_FreeCoinFour) : 0;
        txtTime.gameObject.SetActive(step > 0 && cool > 0);
        txtTime.text = string.Format("{0:D2}:{1:D2}:{2:D2}", cool / 3600, cool / 60 % 60, cool % 60);
    }

    public int VideoOneCurCoolSecond
    {
        get { return CoolSecond(PlayerData.Gift_FreeCoinOne); }
    }

    public int VideoTwoCurCoolSecond
    {
        get { return CoolSecond(PlayerData.Gift_FreeCoinTwo); }
    }

    public int VideoThreeCurCoolSecond
    {
        get { return CoolSecond(PlayerData.Gift_FreeCoinThree); }
    }

    public int VideoFourCurCoolSecond
    {
        get { return CoolSecond(PlayerData.Gift_FreeCoinFour); }
    }

    /// <summary>
    /// Cool-down left after the claim kept under key, clamped to [0, interval] (none claimed: 0).
    /// </summary>
    static int CoolSecond(string key)
    {
        return Mathf.Clamp(FreeCoinIntervalTime - (GetTimeNowTimeStamp() - PlayerPrefs.GetInt(key)), 0, FreeCoinIntervalTime);
    }

    public static int GetTimeNowTimeStamp()
    {
        return UILevelDifficlty.GetTimeNowTimeStamp();
    }

    bool IsModeScreen()
    {
        return UIController.controlState == UIControlState.Level
            || UIController.controlState == UIControlState.SpecailLevel
            || UIController.controlState == UIControlState.MuiltPlayer;
    }

    void ShowMain()
    {
        UIController.controlState = UIControlState.Main;
        HideScreens();
        commonBackground.Hide(0);
        bottomPanel.SetActive(true);
        CheckForFreeCoins();
    }

    void ShowScreen(GameObject screen, UIControlState state)
    {
        UIController.controlState = state;
        HideScreens();
        bottomPanel.SetActive(false);
        commonBackground.isActive = true;
        screen.SetActive(true);
    }

    void HideScreens()
    {
        gameModePanel.SetActive(false);
        levelPanel.SetActive(false);
        specailLevelPanel.SetActive(false);
        muiltPlayerPanel.SetActive(false);
    }
}
