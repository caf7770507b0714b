// Stand-in of the Unity engine: coroutines, yield instructions and Invoke timers.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public sealed class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public sealed class WaitForEndOfFrame
    {
    }

    public sealed class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal bool done;
        internal bool atEndOfFrame;   // waits for the end of frame `frame`
        internal int frame;           // resumes no earlier than this frame
        internal double until;        // nor before this time
        internal bool waiting;        // nor while another coroutine it yielded runs
        internal List<Coroutine> waiters = new List<Coroutine>();
    }

    // Runs the coroutines and the Invoke timers; the host calls it at the right points of each frame.
    internal static class Scheduler
    {
        internal const double Epsilon = 1e-5;

        class Timer
        {
            public MonoBehaviour owner;
            public string method;
            public double due;
            public float rate;
        }

        static readonly List<Coroutine> running = new List<Coroutine>();
        static readonly List<Timer> timers = new List<Timer>();
        internal static bool inEndOfFrame;

        internal static void Clear()
        {
            running.Clear();
            timers.Clear();
        }

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine)
        {
            Coroutine c = new Coroutine { owner = owner, routine = routine };
            running.Add(c);
            Step(c);
            return c;
        }

        static void Step(Coroutine c)
        {
            object current;
            try
            {
                if (!c.routine.MoveNext())
                {
                    Finish(c);
                    return;
                }
                current = c.routine.Current;
            }
            catch (Exception e)
            {
                Debug.LogException(e);
                Finish(c);
                return;
            }
            if (c.done)
            {
                return;
            }
            c.atEndOfFrame = false;
            c.waiting = false;
            c.until = 0;
            c.frame = Time.frameCount + 1;
            // Unity's WaitForFixedUpdate and WaitForSecondsRealtime are not defined in this stub,
            // so only the yielded types checked below get special handling.
            if (current is WaitForSeconds w)
            {
                c.until = Time.now + w.seconds;
            }
            else if (current is WaitForEndOfFrame)
            {
                c.atEndOfFrame = true;
                c.frame = Host.inFrame && !inEndOfFrame ? Time.frameCount : Time.frameCount + 1;
            }
            else if (current is Coroutine inner)
            {
                Wait(c, inner);
            }
            else if (current is IEnumerator nested)
            {
                Wait(c, Start(c.owner, nested));
            }
        }

        // The outer coroutine resumes as soon as the inner one ends.
        static void Wait(Coroutine outer, Coroutine inner)
        {
            if (!inner.done)
            {
                outer.waiting = true;
                inner.waiters.Add(outer);
            }
        }

        static void Finish(Coroutine c)
        {
            c.done = true;
            running.Remove(c);
            foreach (Coroutine w in c.waiters)
            {
                if (!w.done)
                {
                    Step(w);
                }
            }
        }

        // Resumes the coroutines that are due (in the coroutine phase or at the end of the frame).
        internal static void Resume(bool endOfFrame)
        {
            inEndOfFrame = endOfFrame;
            foreach (Coroutine c in running.ToArray())
            {
                if (!c.done && c.atEndOfFrame == endOfFrame && Time.frameCount >= c.frame
                    && Time.now + Epsilon >= c.until && !c.waiting)
                {
                    Step(c);
                }
            }
        }

        internal static void Stop(Coroutine c)
        {
            if (c != null)
            {
                c.done = true;
                running.Remove(c);
            }
        }

        internal static void StopCoroutines(MonoBehaviour owner)
        {
            foreach (Coroutine c in running.ToArray())
            {
                if (c.owner == (object)owner)
                {
                    Stop(c);
                }
            }
        }

        internal static void Invoke(MonoBehaviour owner, string method, float time, float rate)
        {
            timers.Add(new Timer { owner = owner, method = method, due = Time.now + time, rate = rate });
        }

        internal static void CancelInvoke(MonoBehaviour owner)
        {
            timers.RemoveAll(t => t.owner == (object)owner);
        }

        // Fires the timers that are due (they fire on inactive objects and disabled behaviours too).
        internal static void FireTimers()
        {
            foreach (Timer t in timers.ToArray())
            {
                while (timers.Contains(t) && t.due <= Time.now + Epsilon)
                {
                    if (t.rate > 0f)
                    {
                        t.due += t.rate;
                    }
                    else
                    {
                        timers.Remove(t);
                    }
                    MethodInfo m = Host.FindMethod(t.owner.GetType(), t.method, 0);
                    if (m == null)
                    {
                        Debug.LogError("Trying to Invoke method: " + t.owner.GetType().Name + "." + t.method + " couldn't be called.");
                    }
                    else
                    {
                        Host.Call(t.owner, m, null);
                    }
                }
            }
        }
    }
}
