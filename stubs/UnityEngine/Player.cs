// Stands in for Unity's player loop: the frame driver that the host and the tests call (Player.Frame, Run, Reset),
// the registry of scene objects, and the sending of messages (Awake, Update...) found by name on each behaviour.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Player
    {
        // Every exception a message, coroutine or event handler threw (each is also logged, and the frame goes on).
        public static readonly List<Exception> exceptions = new List<Exception>();

        private static double fixedDue;

        // One frame of 1/60 s: Start for behaviours not started yet, FixedUpdate (once for each 1/60 s of scaled
        // time), Update, coroutines, invokes and timed Destroys, LateUpdate, end-of-frame coroutines, scene loads.
        public static void Frame()
        {
            Time.BeginFrame();
            Input.BeginFrame();
            World.Compact();
            foreach (Behaviour b in World.behaviours.ToArray())
            {
                if (!b.started && b.isActiveAndEnabled)
                {
                    Start(b);
                }
            }
            fixedDue += Time.deltaTime;
            for (int i = 0; i < 4 && fixedDue >= Time.fixedDeltaTime - 1e-6; i++)
            {
                fixedDue -= Time.fixedDeltaTime;
                Send("FixedUpdate");
            }
            if (fixedDue >= Time.fixedDeltaTime)
            {
                fixedDue = 0;
            }
            Send("Update");
            Coroutine.Tick(Coroutine.Phase.Update);
            MonoBehaviour.RunInvokes();
            World.RunDelayedDestroys();
            Send("LateUpdate");
            Coroutine.Tick(Coroutine.Phase.EndOfFrame);
            SceneManager.LoadPending();
            Input.EndFrame();
        }

        // Steps round(seconds * 60) frames, whatever the timeScale.
        public static void Run(float seconds)
        {
            int frames = (int)Math.Round(seconds * 60.0);
            for (int i = 0; i < frames; i++)
            {
                Frame();
            }
        }

        // Back to a clean start: every object destroyed (kept ones and loaded assets too), pending scene loads,
        // invokes, coroutines, sceneLoaded handlers, Input and Time cleared. PlayerPrefs stay.
        public static void Reset()
        {
            for (int pass = 0; pass < 3 && World.objects.Count > 0; pass++)
            {
                foreach (GameObject go in World.objects.ToArray())
                {
                    if (!go.destroyed && go.transform.parent == null)
                    {
                        go.DestroyTree();
                    }
                }
                World.Compact();
            }
            foreach (GameObject go in World.objects)
            {
                go.destroyed = true;
            }
            World.objects.Clear();
            World.behaviours.Clear();
            World.delayedDestroys.Clear();
            Resources.Reset();
            SceneManager.Reset();
            Coroutine.all.Clear();
            MonoBehaviour.invokes.Clear();
            Input.Reset();
            Time.Reset();
            fixedDue = 0;
            exceptions.Clear();
        }

        private static void Start(Behaviour b)
        {
            b.started = true;
            if (Messages.Send(b, "Start", null, out object result) && result is System.Collections.IEnumerator routine && b is MonoBehaviour mb)
            {
                mb.StartCoroutine(routine);
            }
        }

        // Sends a frame message to every active and enabled behaviour, in creation order (Start first if due).
        private static void Send(string message)
        {
            foreach (Behaviour b in World.behaviours.ToArray())
            {
                if (!b.isActiveAndEnabled)
                {
                    continue;
                }
                if (!b.started)
                {
                    Start(b);
                    if (!b.isActiveAndEnabled)
                    {
                        continue;
                    }
                }
                Messages.Send(b, message);
            }
        }

        internal static void Report(Exception e)
        {
            exceptions.Add(e);
            Debug.LogError(e);
        }
    }

    // The scene's objects and behaviours, in creation order (assets are not here).
    internal static class World
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Behaviour> behaviours = new List<Behaviour>();
        internal static readonly List<KeyValuePair<Object, float>> delayedDestroys = new List<KeyValuePair<Object, float>>();

        internal static void Compact()
        {
            objects.RemoveAll(o => o.destroyed);
            behaviours.RemoveAll(b => b.destroyed);
        }

        internal static void RunDelayedDestroys()
        {
            foreach (KeyValuePair<Object, float> d in delayedDestroys.ToArray())
            {
                if (Time.time >= d.Value)
                {
                    delayedDestroys.Remove(d);
                    Object.Destroy(d.Key);
                }
            }
        }
    }

    // Calls a method by name on an object, as Unity sends messages: found on the object's type or a base type,
    // public or not, with no parameter or one. An exception it throws is reported, not passed on.
    internal static class Messages
    {
        private static readonly Dictionary<(Type, string, bool), MethodInfo> cache = new Dictionary<(Type, string, bool), MethodInfo>();

        internal static bool Send(object target, string name) => Send(target, name, null, out _);

        internal static bool Send(object target, string name, object arg) => Send(target, name, arg, out _);

        internal static bool Send(object target, string name, object arg, out object result)
        {
            result = null;
            MethodInfo m = Find(target.GetType(), name, arg != null);
            if (m == null)
            {
                return false;
            }
            ParameterInfo[] ps = m.GetParameters();
            object[] args = null;
            if (ps.Length == 1)
            {
                Type pt = ps[0].ParameterType;
                args = new[] { arg ?? (pt.IsValueType ? Activator.CreateInstance(pt) : null) };
            }
            try
            {
                result = m.Invoke(target, BindingFlags.DoNotWrapExceptions, null, args, null);
            }
            catch (Exception e)
            {
                Player.Report(e);
            }
            return true;
        }

        // The method of that name with one parameter when an argument is given (else with none), or the other.
        private static MethodInfo Find(Type type, string name, bool withArg)
        {
            if (cache.TryGetValue((type, name, withArg), out MethodInfo found))
            {
                return found;
            }
            MethodInfo none = null, one = null;
            for (Type t = type; t != null && (none == null || one == null); t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                {
                    if (m.Name != name || m.IsGenericMethodDefinition)
                    {
                        continue;
                    }
                    int n = m.GetParameters().Length;
                    if (n == 0 && none == null)
                    {
                        none = m;
                    }
                    else if (n == 1 && one == null)
                    {
                        one = m;
                    }
                }
            }
            found = withArg ? one ?? none : none ?? one;
            cache[(type, name, withArg)] = found;
            return found;
        }
    }
}
