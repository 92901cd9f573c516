// Stands in for Unity's UnityEvent: the call wired in a view (a persistent listener), then the listeners added
// from code, in order, by Invoke.
// (The UnityAction delegates are declared in Events.cs.)
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public class UnityEvent
    {
        private readonly List<UnityAction> listeners = new List<UnityAction>();
        internal UnityAction persistent;

        public void AddListener(UnityAction call) => listeners.Add(call);
        public void RemoveAllListeners() => listeners.Clear();

        public void Invoke()
        {
            persistent?.Invoke();
            foreach (UnityAction call in listeners.ToArray())
            {
                call();
            }
        }
    }
}
