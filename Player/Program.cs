// The host: plays the engine's part for the game. It starts GameMain, steps frames, delivers
// taps, drags, keys, clicks, calls and a second online rider read one a line from standard input (or a file), and
// prints the screen.
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using ClientCore;
using UnityEngine;
using UnityEngine.UI;

static class Program
{
    static bool quit;

    static void Main(string[] args)
    {
        TextReader input = args.Length > 0 ? new StreamReader(args[0]) : Console.In;
        Application.onQuit += () => quit = true;
        new GameObject("GameMain").AddComponent<GameMain>();
        // The first frame loads the start scene; the second starts what it shows.
        UnityEngine.Player.Frame();
        UnityEngine.Player.Frame();
        string line;
        while (!quit && (line = input.ReadLine()) != null)
        {
            string[] w = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (w.Length == 0 || w[0].StartsWith("#")) continue;
            Console.WriteLine("> " + line.Trim());
            try { Do(w); }
            catch (Exception e) { Console.WriteLine("error: " + e.Message); }
        }
        PlayerPrefs.Save();
    }

    static void Do(string[] w)
    {
        switch (w[0])
        {
            case "run": UnityEngine.Player.Run(F(w[1])); break;
            case "tap": Drag(F(w[1]), F(w[2]), F(w[1]), F(w[2]), 0); break;
            case "drag": Drag(F(w[1]), F(w[2]), F(w[3]), F(w[4]), 6); break;
            case "tilt": Input.simAcceleration = new Vector3(F(w[1]), 0, 0); break;
            case "key": Input.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), w[1], true)); UnityEngine.Player.Frame(); break;
            case "click": Click(Find(w[1]).GetComponent<Button>()); UnityEngine.Player.Frame(); break;
            case "call": Call(Find(w[1]), w[2], w.Skip(3).ToArray()); UnityEngine.Player.Frame(); break;
            case "rider": Rider(w[1]); break;
            case "screen": Screen(); break;
            case "quit": quit = true; break;
            default: Console.WriteLine("unknown command " + w[0]); break;
        }
    }

    static float F(string s)
    {
        return float.Parse(s, System.Globalization.CultureInfo.InvariantCulture);
    }

    /// <summary>A touch pressed at the first point, moved to the second over the given frames, released.</summary>
    static void Drag(float x1, float y1, float x2, float y2, int moves)
    {
        Touch(x1, y1, TouchPhase.Began);
        for (int i = 1; i <= moves; i++)
        {
            Touch(x1 + (x2 - x1) * i / moves, y1 + (y2 - y1) * i / moves, TouchPhase.Moved);
        }
        Touch(x2, y2, TouchPhase.Ended);
    }

    static void Touch(float x, float y, TouchPhase phase)
    {
        Input.simTouches.Clear();
        Input.simTouches.Add(new UnityEngine.Touch { position = new Vector2(x, y), phase = phase });
        UnityEngine.Player.Frame();
        Input.simTouches.Clear();
    }

    /// <summary>Presses the button as a player does: a switched-off one does nothing.</summary>
    static void Click(Button button)
    {
        if (button.interactable) button.onClick.Invoke();
        else Console.WriteLine("button is off");
    }

    static GameObject Find(string path)
    {
        GameObject go = GameObject.Find(path);
        if (go == null) throw new Exception("no object " + path);
        return go;
    }

    /// <summary>Invokes a public method of a component on the object, as a button wired in a view does, and prints what it returns.</summary>
    static void Call(GameObject go, string method, string[] args)
    {
        // A paid answer or a granted code comes from the SDK alone, never from the host.
        if (method == "UseRedemptionCodeCallbackSucc" || method == "PayCallBack" && !args[0].StartsWith("fail_"))
            throw new Exception("only the SDK answers a purchase as paid");
        foreach (Component c in go.GetComponents<Component>())
        {
            // The component's own methods; of the engine's, only property setters and getters (typing into a field),
            // so that no message reaches the SDK's receiver from the host.
            MethodInfo m = c.GetType().GetMethods().FirstOrDefault(x => x.Name == method && x.GetParameters().Length == args.Length
                && (x.DeclaringType.Assembly != typeof(Component).Assembly || x.IsSpecialName));
            if (m == null) continue;
            object[] values = m.GetParameters().Select((p, i) => p.ParameterType.IsEnum
                ? Enum.Parse(p.ParameterType, args[i])
                : Convert.ChangeType(args[i], p.ParameterType, System.Globalization.CultureInfo.InvariantCulture)).ToArray();
            object r = m.Invoke(c, values);
            if (m.ReturnType != typeof(void))
            {
                Console.WriteLine("= " + (r == null || r is ValueType || r is string || r is UnityEngine.Object ? r : LitJson.JsonMapper.ToJson(r)));
            }
            return;
        }
        throw new Exception("no method " + method + " on " + go.name);
    }

    /// <summary>A second rider joins the room with what NetworkManager publishes for a rider: vehicle, lane 1, name.</summary>
    static void Rider(string name)
    {
        ExitGames.Client.Photon.Hashtable props = new ExitGames.Client.Photon.Hashtable();
        props["vehicle"] = 1;
        props["lane"] = 1;
        props["playerName"] = name;
        PhotonNetwork.AddRemotePlayer(props);
    }

    static void Screen()
    {
        Transform root = TSingleton<UIManagerT>.Singleton.root.transform;
        for (int i = 0; i < root.childCount; i++)
        {
            Transform window = root.GetChild(i);
            if (!window.gameObject.activeInHierarchy || window.GetComponent<Camera>() != null) continue;
            Console.WriteLine("[" + window.name + "]");
            Print(window, "UIRoot/" + window.name);
        }
    }

    static void Print(Transform t, string path)
    {
        Text text = t.GetComponent<Text>();
        if (text != null && !string.IsNullOrEmpty(text.text)) Console.WriteLine("  text   " + path + ": " + text.text);
        Button button = t.GetComponent<Button>();
        if (button != null) Console.WriteLine("  button " + path + (button.interactable ? "" : " (off)"));
        for (int i = 0; i < t.childCount; i++)
        {
            if (t.GetChild(i).gameObject.activeSelf) Print(t.GetChild(i), path + "/" + t.GetChild(i).name);
        }
    }
}
