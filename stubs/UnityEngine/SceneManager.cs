// Stands in for Unity's scene management (UnityEngine.SceneManagement) and AsyncOperation (a type the scripts only
// name). Scenes are blank: loading one (at the end of the frame it was asked in) destroys every object whose root is
// not kept by DontDestroyOnLoad, makes it the active scene and raises sceneLoaded. What a script needs from a scene
// comes from prefabs.
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine
{
    public class AsyncOperation : YieldInstruction
    {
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
        private static readonly List<string> pending = new List<string>();

        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;

        public static Scene GetActiveScene() => active;

        public static void LoadScene(string sceneName) => pending.Add(sceneName);

        // Called by the frame driver at the end of each frame: loads, in order, the scenes asked for.
        internal static void LoadPending()
        {
            while (pending.Count > 0)
            {
                string name = pending[0];
                pending.RemoveAt(0);
                Load(name);
            }
        }

        private static void Load(string name)
        {
            foreach (GameObject go in World.objects.ToArray())
            {
                if (!go.destroyed && go.transform.parent == null && !go.keepOnLoad)
                {
                    go.DestroyTree();
                }
            }
            Scene scene = new Scene(name);
            active = scene;
            if (sceneLoaded == null)
            {
                return;
            }
            foreach (UnityAction<Scene, LoadSceneMode> handler in sceneLoaded.GetInvocationList())
            {
                try
                {
                    handler(scene, LoadSceneMode.Single);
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
            active = new Scene(firstScene);
        }
    }
}
