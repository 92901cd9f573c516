using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using ClientCore;
using UnityEngine;
using Xunit;

[CollectionDefinition("game", DisableParallelization = true)]
public class GameCollection
{
}

/// <summary>
/// Boots the game through GameMain in the engine stand-in, as the host does, on a fresh world.
/// </summary>
public static class GameHost
{
    static readonly List<KeyValuePair<FieldInfo, object>> statics = Snapshot();

    /// <summary>The game's static fields as they are before any start, to put back between tests.</summary>
    static List<KeyValuePair<FieldInfo, object>> Snapshot()
    {
        var types = typeof(GameMain).Assembly.GetTypes().Where(t => !t.ContainsGenericParameters).ToList();
        types.AddRange(types.Select(t => t.BaseType).Where(b => b != null && b.IsConstructedGenericType && b.Assembly == typeof(GameMain).Assembly).ToList());
        return types.Distinct().Where(t => !t.ContainsGenericParameters)
            .SelectMany(t => t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            .Where(f => !f.IsLiteral && !f.IsInitOnly)
            .Select(f => new KeyValuePair<FieldInfo, object>(f, f.GetValue(null))).ToList();
    }

    public static void Boot()
    {
        PlayerPrefs.DeleteAll();
        Restart();
    }

    /// <summary>Starts the game again on a fresh world, keeping what PlayerPrefs saved.</summary>
    public static void Restart()
    {
        UnityEngine.Player.Reset();
        PlayerPrefs.Reload();
        UnityEngine.Random.InitState(1);
        foreach (var s in statics) s.Key.SetValue(null, s.Value);
        new GameObject("GameMain").AddComponent<GameMain>();
        UnityEngine.Player.Frame();
    }

    /// <summary>Boots a player past the tutorial and taps through touch-to-start to the main menu.</summary>
    public static void BootToMain()
    {
        Boot();
        LorroFenSdk.log.Clear();
        PlayerData.instance.newBie = false;
        Run(1);
        Tap(100, 100);
        Run(1);
    }

    public static void Run(float seconds)
    {
        UnityEngine.Player.Run(seconds);
    }

    /// <summary>The open window of that name, or null.</summary>
    public static GameObject Window(string name)
    {
        WPanelInterface w = TSingleton<UIManagerT>.Singleton.GetWindow(name);
        return w == null ? null : w.GetGameObject();
    }

    /// <summary>Presses the Button at that hierarchy path as a player does (a switched-off one does nothing), then runs a frame.</summary>
    public static void Click(string path)
    {
        UnityEngine.UI.Button button = GameObject.Find(path).GetComponent<UnityEngine.UI.Button>();
        if (button.interactable) button.onClick.Invoke();
        UnityEngine.Player.Frame();
    }

    /// <summary>A touch pressed and released at one point.</summary>
    public static void Tap(float x, float y)
    {
        Touch(x, y, TouchPhase.Began);
        Touch(x, y, TouchPhase.Ended);
    }

    public static void Touch(float x, float y, TouchPhase phase)
    {
        Input.simTouches.Clear();
        Input.simTouches.Add(new UnityEngine.Touch { position = new Vector2(x, y), phase = phase });
        UnityEngine.Player.Frame();
        Input.simTouches.Clear();
    }
}
