// Stands in for Unity's UnityAction delegates (namespace UnityEngine.Events), the callbacks of UnityEvent and of
// SceneManager.sceneLoaded.
namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);
}
