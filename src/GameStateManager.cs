using System;
using UnityEngine;

/// <summary>Finished is the default: no run is going on.</summary>
public enum GameState
{
    Finished,
    NewBie,
    Running,
}

public enum ControllerType
{
    Touch,
    GSensor,
}

/// <summary>
/// The run's state, and the player's sound and steering choices, kept in PlayerPrefs.
/// </summary>
public static class GameStateManager
{
    public static GameState state { get; set; }

    public static Action onChangeControllerType;

    public static bool enableSound
    {
        get { return PlayerPrefs.GetInt("EnableSound", 1) == 1; }
        set { PlayerPrefs.SetInt("EnableSound", value ? 1 : 0); }
    }

    public static ControllerType controllerType
    {
        get { return (ControllerType)PlayerPrefs.GetInt("ControllerType", (int)ControllerType.Touch); }
        set
        {
            PlayerPrefs.SetInt("ControllerType", (int)value);
            if (onChangeControllerType != null)
            {
                onChangeControllerType();
            }
        }
    }
}
