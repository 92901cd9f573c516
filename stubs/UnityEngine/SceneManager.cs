// Stands in for Unity's scene management (UnityEngine.SceneManagement) and AsyncOperation. Scenes are blank: loading
// one (at the end of the frame it was asked in) destroys every object whose root is not kept by DontDestroyOnLoad,
// makes it the active scene and raises sceneLoaded. What a script needs from a scene comes from prefabs.
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine
{
    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; internal set; }
        public float progress { get; internal set; }
        public bool allowSceneActivation { get; set; } = true;
        public int priority { get; set; }

        public event Action<AsyncOperation> completed;

        internal void Complete()
        {
            progress = 1f;
            isDone = true;
            completed?.Invoke(this);
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode
    {
        Single,
        Additive
    }

    public struct Scene
    {
        internal Scene(string name)
        {
            this.name = name;
        }

        public string name { get; }
        public bool isLoaded => name != null;

        public bool IsValid() => name != null;

        public static bool operator ==(Scene a, Scene b) => a.name == b.name;
        public static bool operator !=(Scene a, Scene b) => a.name != b.name;
        public override bool Equals(object other) => other is Scene s && s == this;
        public override int GetHashCode() => name?.GetHashCode() ?? 0;
    }

    public static class SceneManager
    {
        // The scene the program starts in, before any load.
        internal const string firstScene = "Boot";

        private static Scene active = new Scene(firstScene);
        private static readonly List<(string name, LoadSceneMode mode, AsyncOperation op)> pending = new List<(string, LoadSceneMode, AsyncOperation)>();

        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;
        public static event UnityAction<Scene> sceneUnloaded;

        public static int sceneCount => 1;

        public static Scene GetActiveScene() => active;

        public static void LoadScene(string sceneName) => LoadScene(sceneName, LoadSceneMode.Single);

        public static void LoadScene(string sceneName, LoadSceneMode mode) => pending.Add((sceneName, mode, new AsyncOperation()));

        public static AsyncOperation LoadSceneAsync(string sceneName) => LoadSceneAsync(sceneName, LoadSceneMode.Single);

        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode)
        {
            AsyncOperation op = new AsyncOperation();
            pending.Add((sceneName, mode, op));
            return op;
        }

        // Called by the frame driver at the end of each frame: loads, in order, those allowed to activate.
        internal static void LoadPending()
        {
            while (pending.Count > 0)
            {
                var (name, mode, op) = pending[0];
                if (!op.allowSceneActivation)
                {
                    op.progress = 0.9f;
                    return;
                }
                pending.RemoveAt(0);
                Load(name, mode);
                op.Complete();
            }
        }

        private static void Load(string name, LoadSceneMode mode)
        {
            Scene scene = new Scene(name);
            if (mode == LoadSceneMode.Single)
            {
                foreach (GameObject go in World.objects.ToArray())
                {
                    if (!go.destroyed && go.transform.parent == null && !go.keepOnLoad)
                    {
                        go.DestroyTree();
                    }
                }
                Scene old = active;
                active = scene;
                Time.LevelLoaded();
                Raise(sceneUnloaded, d => ((UnityAction<Scene>)d)(old));
            }
            Raise(sceneLoaded, d => ((UnityAction<Scene, LoadSceneMode>)d)(scene, mode));
        }

        private static void Raise(Delegate handlers, Action<Delegate> call)
        {
            if (handlers == null)
            {
                return;
            }
            foreach (Delegate d in handlers.GetInvocationList())
            {
                try
                {
                    call(d);
                }
                catch (Exception e)
                {
                    Player.Report(e);
                }
            }
        }

        internal static void Reset()
        {
            pending.Clear();
            sceneLoaded = null;
            sceneUnloaded = null;
            active = new Scene(firstScene);
        }
    }
}
