using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The settings window: a sound switch and a touch or tilt steering switch, both kept in
/// PlayerPrefs by GameStateManager.
/// </summary>
public class OptionsWindowPanel : WWindow
{
    public Text txtSound;
    public Text txtControl;

    void Start()
    {
        Refresh();
    }

    public void OnSwitchSound()
    {
        GameStateManager.enableSound = !GameStateManager.enableSound;
        PlayerPrefs.Save();
        // Music already playing is cut when the sound goes off.
        if (!GameStateManager.enableSound)
        {
            SoundManger.instance.StopMotorMusic();
            MusicManager.instance.StopMusic();
        }
        SoundManger.instance.PlayClickSound();
        Refresh();
    }

    /// <summary>
    /// Touch steers with drags, tilt with the phone's tilt; the setter tells the HUD
    /// (onChangeControllerType).
    /// </summary>
    public void OnSwitchControl()
    {
        SoundManger.instance.PlayClickSound();
        GameStateManager.controllerType = GameStateManager.controllerType == ControllerType.Touch ? ControllerType.GSensor : ControllerType.Touch;
        PlayerPrefs.Save();
        Refresh();
    }

    public void OnClose()
    {
        SoundManger.instance.PlayClickSound();
        OnDestroy();
    }

    void Refresh()
    {
        txtSound.text = GameStateManager.enableSound ? "音效：开" : "音效：关";
        txtControl.text = GameStateManager.controllerType == ControllerType.Touch ? "操控：触屏" : "操控：重力";
    }
}
