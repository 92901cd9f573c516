// Stands in for Unity's MonoBehaviour: the base of the scripts, with coroutines, Invoke/InvokeRepeating and print.
// Invokes run on scaled time, after the coroutines of a frame; they end with the behaviour (or CancelInvoke).
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        public static void print(object message) => Debug.Log(message);

        // ---- Coroutines ----------------------------------------------------------------------------------------

        public Coroutine StartCoroutine(IEnumerator routine) => Coroutine.Start(this, routine);

        public void StopCoroutine(IEnumerator routine) => Coroutine.Stop(this, c => c.routine == routine);

        public void StopCoroutine(Coroutine routine) => Coroutine.Stop(this, c => c == routine);

        public void StopAllCoroutines() => Coroutine.StopAll(this);

        // ---- Invoke --------------------------------------------------------------------------------------------

        internal class PendingInvoke
        {
            public MonoBehaviour owner;
            public string method;
            public float due;
            public float repeatRate;   // < 0: once
        }

        internal static readonly List<PendingInvoke> invokes = new List<PendingInvoke>();

        public void Invoke(string methodName, float time)
        {
            invokes.Add(new PendingInvoke { owner = this, method = methodName, due = Time.time + time, repeatRate = -1f });
        }

        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            invokes.Add(new PendingInvoke { owner = this, method = methodName, due = Time.time + time, repeatRate = repeatRate });
        }

        public void CancelInvoke() => invokes.RemoveAll(i => i.owner == (object)this);

        public void CancelInvoke(string methodName) => invokes.RemoveAll(i => i.owner == (object)this && i.method == methodName);

        // Called by the frame driver: every invoke that is due runs once this frame.
        internal static void RunInvokes()
        {
            foreach (PendingInvoke i in invokes.ToArray())
            {
                if (!invokes.Contains(i) || Time.time < i.due)
                {
                    continue;
                }
                if (!Alive(i.owner))
                {
                    invokes.Remove(i);
                    continue;
                }
                // A repeat rate of zero or less runs the method once and drops it here; Unity
                // refuses such a rate in InvokeRepeating.
                if (i.repeatRate > 0f)
                {
                    i.due += i.repeatRate;
                }
                else
                {
                    invokes.Remove(i);
                }
                if (!Messages.Send(i.owner, i.method))
                {
                    Debug.LogError("Trying to Invoke method: " + i.owner.GetType().Name + "." + i.method + " couldn't be called.");
                }
            }
        }
    }
}
