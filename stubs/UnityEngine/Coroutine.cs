// Stands in for Unity's coroutines: Coroutine, YieldInstruction and the yield instructions WaitForSeconds (on scaled
// time) and WaitForEndOfFrame. A coroutine runs at once up to its first yield; a yielded IEnumerator runs to its end
// before the outer one goes on; a yielded Coroutine is waited for. A coroutine stops when its behaviour is destroyed or its object becomes inactive.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class YieldInstruction
    {
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal enum Phase { Update, EndOfFrame }

        private enum Wait { Frame, Seconds, EndOfFrame, Other }

        internal static readonly List<Coroutine> all = new List<Coroutine>();

        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal bool done;
        private readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        private Wait wait;
        private float resumeAt;
        private int frame;          // the frame of the last yield
        private Coroutine waitingFor;

        private Coroutine()
        {
        }

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine == null)
            {
                Debug.LogError("StartCoroutine: routine is null");
                return null;
            }
            if (!owner.gameObject.activeInHierarchy || owner.gameObject.isAsset)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            Coroutine co = new Coroutine { owner = owner, routine = routine };
            co.stack.Push(routine);
            all.Add(co);
            co.Step();
            return co;
        }

        internal static void Stop(MonoBehaviour owner, Predicate<Coroutine> match)
        {
            foreach (Coroutine co in all)
            {
                if (co.owner == (object)owner && match(co))
                {
                    co.done = true;
                }
            }
        }

        internal static void StopAll(MonoBehaviour owner) => Stop(owner, c => true);

        // Called by the frame driver after Update and at the end of the frame.
        internal static void Tick(Phase phase)
        {
            foreach (Coroutine co in all.ToArray())
            {
                if (co.done)
                {
                    continue;
                }
                if (!Object.Alive(co.owner) || !co.owner.gameObject.activeInHierarchy)
                {
                    co.done = true;
                    continue;
                }
                if (co.Ready(phase))
                {
                    co.Step();
                }
            }
            all.RemoveAll(c => c.done);
        }

        private bool Ready(Phase phase)
        {
            switch (wait)
            {
                case Wait.EndOfFrame:
                    return phase == Phase.EndOfFrame;
                case Wait.Seconds:
                    return phase == Phase.Update && Time.frameCount > frame && Time.time >= resumeAt;
                case Wait.Other:
                    return phase == Phase.Update && waitingFor.done;
                default:
                    return phase == Phase.Update && Time.frameCount > frame;
            }
        }

        // A coroutine that yielded this one goes on as soon as this one ends.
        private void ResumeWaiters()
        {
            foreach (Coroutine co in all.ToArray())
            {
                if (!co.done && co.wait == Wait.Other && co.waitingFor == this)
                {
                    co.waitingFor = null;
                    co.Step();
                }
            }
        }

        // Runs the routine until it yields something to wait for, or ends.
        private void Step()
        {
            while (!done)
            {
                IEnumerator top = stack.Peek();
                bool more;
                try
                {
                    more = top.MoveNext();
                }
                catch (Exception e)
                {
                    Player.Report(e);
                    done = true;
                    return;
                }
                if (done)
                {
                    return;
                }
                if (!more)
                {
                    stack.Pop();
                    if (stack.Count == 0)
                    {
                        done = true;
                        ResumeWaiters();
                    }
                    continue;
                }
                object y = top.Current;
                frame = Time.frameCount;
                switch (y)
                {
                    case IEnumerator inner:
                        stack.Push(inner);
                        continue;
                    case WaitForSeconds w:
                        wait = Wait.Seconds;
                        resumeAt = Time.time + w.seconds;
                        return;
                    case WaitForEndOfFrame _:
                        wait = Wait.EndOfFrame;
                        return;
                    case Coroutine c:
                        if (c.done)
                        {
                            continue;
                        }
                        wait = Wait.Other;
                        waitingFor = c;
                        return;
                    // Every other yielded value, null included, waits one frame here, unlike
                    // Unity, where an AsyncOperation, for one, is waited for until it completes.
                    default:
                        wait = Wait.Frame;
                        return;
                }
            }
        }
    }
}
