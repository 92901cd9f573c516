/*
 * Feeds simulated touches and mouse buttons into the game frame by frame and records the order of
 * the Gesture events they raise. It then drives standalone components directly: cubemapper probe
 * settings and file-path helpers, a gradient mesh effect, a component that grants everything and
 * hides objects, a map toggle, and the boot-time prefab pool log. Most tests boot first, so
 * components run inside the game's frame loop; the path helper test needs no boot.
 */
using System;
using System.Collections.Generic;
using System.IO;
using ClientCore;
using Cubemapper;
using UnityEngine;
using UnityEngine.Rendering;
using UnityEngine.UI;
using Xunit;

[Collection("game")]
public class InputAndToolsTests
{
    /// <summary>
    /// Each call is one input frame: it sets one button's held state and the pointer's x at height
    /// 100, then runs a frame.
    /// </summary>
    static void Mouse(int button, bool held, float x)
    {
        Input.simMouseButtons[button] = held;
        Input.simMousePosition = new Vector3(x, 100, 0);
        UnityEngine.Player.Frame();
    }

    [Fact]
    public void TouchesAndMouseButtonsRaiseTouchAndDragEventsAndATapNoDrag()
    {
        GameHost.Boot();
        List<string> log = new List<string>();
        // These handlers go onto static events. The next boot's static reset restores the events,
        // so they do not fire in later tests.
        Gesture.onTouchDown += p => log.Add("down");
        Gesture.onTouch += p => log.Add("on");
        Gesture.onTouchUp += p => log.Add("up");
        Gesture.onDraggingEvent += d => log.Add("drag" + d.type + ":" + d.delta.x);
        Gesture.onDraggingEndEvent += p => log.Add("end" + p.x);

        // A tap raises only down and up, with no held or drag events.
        GameHost.Tap(100, 100);
        Assert.Equal(new[] { "down", "up" }, log);

        log.Clear();
        GameHost.Touch(100, 100, TouchPhase.Began);
        GameHost.Touch(110, 100, TouchPhase.Moved);
        GameHost.Touch(125, 100, TouchPhase.Moved);
        GameHost.Touch(125, 100, TouchPhase.Ended);
        // Worked: x moves 100 → 110 → 125, so the drag deltas are 10 and 15. The end event reports
        // the last x, 125.
        Assert.Equal(new[] { "down", "on", "drag0:10", "on", "drag0:15", "up", "end125" }, log);

        // A still frame stops the drag: the next moving frame only re-arms it.
        log.Clear();
        Mouse(0, true, 200);
        Mouse(0, true, 205);
        Mouse(0, true, 205);
        Mouse(0, true, 210);
        Mouse(0, true, 220);
        Mouse(0, false, 220);
        // Worked: 200 → 205 drags 5. The still frame at 205 stops the drag, 205 → 210 only raises
        // on, and 210 → 220 drags 10. Type 1 marks the left mouse button.
        Assert.Equal(new[] { "down", "on", "drag1:5", "on", "on", "on", "drag1:10", "up", "end220" }, log);

        log.Clear();
        Mouse(1, true, 300);
        Mouse(1, true, 290);
        Mouse(1, false, 290);
        // Button 1 raises no touch events, only a type 2 drag of −10 and an end at 290.
        Assert.Equal(new[] { "drag2:-10", "end290" }, log);
        Assert.Empty(UnityEngine.Player.exceptions);
    }

    [Fact]
    public void ProbeTakesItsGroupsSettingsOrItsOwnAndTheGeneratorRemovesItself()
    {
        GameHost.Boot();
        CubemapperGroup group = new GameObject("group").AddComponent<CubemapperGroup>();
        ReflectionProbeSettings source = new ReflectionProbeSettings
        {
            mode = ReflectionProbeSettings.ReflectionMode.Custom, intensity = 2, resolution = 256,
            refreshMode = ReflectionProbeRefreshMode.EveryFrame,
        };
        group.MatchSettings(source);
        // MatchSettings stores a copy and keeps the resolution, but forces the refresh mode to
        // OnAwake.
        Assert.NotSame(source, group.customSettings);
        Assert.Equal(256, group.customSettings.resolution);
        Assert.Equal(ReflectionProbeRefreshMode.OnAwake, group.customSettings.refreshMode);

        CubemapperProbe probe = new GameObject("probe").AddComponent<CubemapperProbe>();
        probe.group = group;
        probe.customSettings = new ReflectionProbeSettings { mode = ReflectionProbeSettings.ReflectionMode.Realtime, intensity = 0.5f };
        probe.SyncProbeSettings();
        ReflectionProbe rp = probe.GetComponent<ReflectionProbe>();
        // In group mode the probe takes the group's Custom mode, intensity 2 and resolution 256
        // instead of its own settings.
        Assert.Equal(ReflectionProbeMode.Custom, rp.mode);
        Assert.Equal(2f, rp.intensity);
        Assert.Equal(256, rp.resolution);

        // Group mode with no group falls back to the probe's own settings.
        probe.group = null;
        probe.SyncProbeSettings();
        // Syncing again reuses the existing ReflectionProbe and does not add a second one.
        Assert.Single(probe.GetComponents<ReflectionProbe>());
        Assert.Equal(ReflectionProbeMode.Realtime, rp.mode);
        Assert.Equal(0.5f, rp.intensity);

        CubemapGenerator generator = new GameObject("gen").AddComponent<CubemapGenerator>();
        UnityEngine.Player.Frame();
        // After one frame the generator compares equal to null, meaning its object destroyed
        // itself.
        Assert.True(generator == null);
        Assert.Empty(UnityEngine.Player.exceptions);
    }

    [Fact]
    public void CubemapPathHelpers()
    {
        // MakeUnityPath turns backslashes into slashes and cuts the path at Assets. Passing false
        // also drops the Assets/ prefix, and a path without Assets gives null.
        Assert.Equal("Assets/Tex/a.png", CMFile.MakeUnityPath("C:\\p\\Assets\\Tex\\a.png"));
        Assert.Equal("Tex/a.png", CMFile.MakeUnityPath("/p/Assets/Tex/a.png", false));
        Assert.Null(CMFile.MakeUnityPath("/p/Tex/a.png"));
        // VerifyPath needs a folder part, and an empty path fails.
        Assert.True(CMFile.VerifyPath("Out/file.png"));
        Assert.False(CMFile.VerifyPath("file.png"));
        Assert.False(CMFile.VerifyPath(""));
        Assert.Equal("my cube 1.png", CMFile.RemoveSpecialCharacters("my cube#1.png"));

        // Creates a temporary folder holding an empty cube.png. The file is found by its name
        // under the pattern, another name gives null, and the folder is deleted at the end.
        string dir = Directory.CreateTempSubdirectory().FullName;
        File.WriteAllText(Path.Combine(dir, "cube.png"), "");
        Assert.Equal(Path.Combine(dir, "cube.png"), CMFile.FindCubemapPath(dir, "*.png", "cube"));
        Assert.Null(CMFile.FindCubemapPath(dir, "*.png", "other"));
        Directory.Delete(dir, true);
    }

    [Fact]
    public void GradientTintsByHeightAndRebuildsATriangleList()
    {
        GameHost.Boot();
        UnityEngine.UI.Gradient gradient = new GameObject("g").AddComponent<UnityEngine.UI.Gradient>();
        VertexHelper vh = new VertexHelper();
        // Four vertices make a quad out of two triangles, with bottom edge y 0 and top edge y 10.
        foreach (float y in new[] { 0f, 10f, 10f, 0f })
        {
            vh.AddVert(new Vector3(0, y, 0), new Color32(255, 255, 255, 255), Vector2.zero);
        }
        vh.AddTriangle(0, 1, 2);
        vh.AddTriangle(2, 3, 0);

        gradient.enabled = false;
        gradient.ModifyMesh(vh);
        // While the gradient is disabled it leaves the mesh untouched at 4 vertices.
        Assert.Equal(4, vh.currentVertCount);

        gradient.enabled = true;
        gradient.ModifyMesh(vh);
        // While enabled it rebuilds the mesh as a plain triangle list, 2 × 3 = 6 vertices. Top
        // vertices become white and bottom ones black.
        Assert.Equal(6, vh.currentVertCount);
        List<UIVertex> stream = new List<UIVertex>();
        vh.GetUIVertexStream(stream);
        foreach (UIVertex v in stream)
        {
            byte c = v.position.y > 0 ? (byte)255 : (byte)0;
            Assert.Equal(new Color32(c, c, c, 255).ToString(), v.color.ToString());
        }
    }

    [Fact]
    public void JustForGrantsAndHidesAndGraphicsDebugTogglesTheMap()
    {
        GameHost.Boot();
        GameObject hidden = new GameObject("hidden");
        JustFor justFor = new GameObject("justFor").AddComponent<JustFor>();
        justFor.inVisibles = new[] { hidden };
        UnityEngine.Player.Frame();
        // One frame of JustFor grants gold and diamonds, unlocks up to level 99 and owns all 11
        // bikes.
        Assert.Equal(900000000, PlayerData.instance.gold);
        Assert.Equal(1000, PlayerData.instance.diamond);
        Assert.Equal(99, PlayerData.instance.GetLastUnlockLevel());
        for (int id = 1; id <= 11; id++)
        {
            Assert.NotNull(PlayerData.instance.GetBoughtVehicle(id));
        }
        hidden.SetActive(true);
        UnityEngine.Player.Frame();
        // An object listed in inVisibles that is switched back on is hidden again on the next
        // frame.
        Assert.False(hidden.activeSelf);

        UIGraphicsDebug debug = new GameObject("debug").AddComponent<UIGraphicsDebug>();
        debug.mapNode = new GameObject("map");
        // Each call flips the map node's active state.
        debug.OnDisableMap();
        Assert.False(debug.mapNode.activeSelf);
        debug.OnDisableMap();
        Assert.True(debug.mapNode.activeSelf);
        Assert.Empty(UnityEngine.Player.exceptions);
    }

    [Fact]
    public void StartInitialisesThePrefabPoolAndLogsIt()
    {
        TextWriter console = Console.Out;
        StringWriter output = new StringWriter();
        Console.SetOut(output);
        try
        {
            GameHost.Boot();
        }
        finally
        {
            // The console is restored in finally, so a failing boot does not leave later output
            // captured.
            Console.SetOut(console);
        }
        Assert.Contains("PrefabPoolManager Initial OK", output.ToString());
    }
}
