// Stand-in for Unity's engine (not available here): coroutines, yield instructions and Invoke, run by the frame loop.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour m_Owner;
        internal IEnumerator m_Routine;
        internal bool m_Done;
        internal Coroutine m_Child;
        internal readonly List<Coroutine> m_Waiters = new List<Coroutine>();
        internal Scheduler.Wait m_Kind;
        internal object m_On;
        internal float m_Until;
        internal int m_Frame;
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float m_Seconds;
        public WaitForSeconds(float seconds) { m_Seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current => null;
        public bool MoveNext() => keepWaiting;
        public virtual void Reset() { }
    }

    public class WaitForSecondsRealtime : CustomYieldInstruction
    {
        readonly float m_Seconds;
        float m_End = -1;
        public WaitForSecondsRealtime(float time) { m_Seconds = time; }

        public override bool keepWaiting
        {
            get
            {
                if (m_End < 0) m_End = Time.realtimeSinceStartup + m_Seconds;
                if (Time.realtimeSinceStartup < m_End) return true;
                m_End = -1;
                return false;
            }
        }
    }

    public sealed class WaitUntil : CustomYieldInstruction
    {
        readonly Func<bool> m_Predicate;
        public WaitUntil(Func<bool> predicate) { m_Predicate = predicate; }
        public override bool keepWaiting => !m_Predicate();
    }

    /// <summary>
    /// Unlike Unity's AsyncOperation, this one exposes no isDone, progress or completed event. Only
    /// the internal flag marks it as finished for waiting coroutines.
    /// </summary>
    public class AsyncOperation : YieldInstruction
    {
        internal bool m_Done;
    }

    internal static class Scheduler
    {
        internal enum Wait { Frame, Seconds, Custom, Async, EndOfFrame, Routine }

        sealed class Invocation
        {
            public MonoBehaviour owner;
            public string name;
            public float due, rate;
            public bool cancelled;
        }

        static readonly List<Coroutine> s_Routines = new List<Coroutine>();
        static readonly List<Invocation> s_Invokes = new List<Invocation>();
        static bool s_InEndOfFrame;

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine == null) throw new NullReferenceException("routine is null");
            if (!owner || !owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner?.name + "' is inactive!");
                return null;
            }
            var c = new Coroutine { m_Owner = owner, m_Routine = routine };
            s_Routines.Add(c);
            Step(c);
            return c;
        }

        static void Step(Coroutine c)
        {
            while (!c.m_Done)
            {
                bool more;
                try { more = c.m_Routine.MoveNext(); }
                catch (Exception e) { Debug.LogException(e); more = false; }
                if (c.m_Done) return;
                if (!more)
                {
                    Finish(c);
                    return;
                }
                object y = c.m_Routine.Current;
                c.m_On = y;
                c.m_Frame = Time.frameCount + 1;
                switch (y)
                {
                    case WaitForSeconds w:
                        c.m_Kind = Wait.Seconds;
                        c.m_Until = Time.time + w.m_Seconds;
                        return;
                    case WaitForEndOfFrame _:
                        c.m_Kind = Wait.EndOfFrame;
                        if (Runtime.InFrame && !s_InEndOfFrame) c.m_Frame = Time.frameCount;
                        return;
                    case Coroutine co:
                        if (co.m_Done) continue;
                        c.m_Kind = Wait.Routine;
                        co.m_Waiters.Add(c);
                        return;
                    case CustomYieldInstruction cy:
                        c.m_Kind = Wait.Custom;
                        if (Keep(c, cy)) return;
                        continue;
                    case AsyncOperation _:
                        c.m_Kind = Wait.Async;
                        return;
                    case IEnumerator e:
                        var child = new Coroutine { m_Owner = c.m_Owner, m_Routine = e };
                        c.m_Kind = Wait.Routine;
                        c.m_Child = child;
                        child.m_Waiters.Add(c);
                        s_Routines.Add(child);
                        Step(child);
                        return;
                    default:
                        c.m_Kind = Wait.Frame;
                        return;
                }
            }
        }

        static bool Keep(Coroutine c, CustomYieldInstruction cy)
        {
            try { return cy.keepWaiting; }
            catch (Exception e)
            {
                Debug.LogException(e);
                Kill(c);
                return true;
            }
        }

        static void Finish(Coroutine c)
        {
            c.m_Done = true;
            foreach (var w in c.m_Waiters.ToArray())
                if (!w.m_Done) Step(w);
            c.m_Waiters.Clear();
        }

        static void Kill(Coroutine c)
        {
            for (; c != null; c = c.m_Child) c.m_Done = true;
        }

        internal static void Stop(MonoBehaviour owner, Coroutine co)
        {
            if (co != null && co.m_Owner == (object)owner) Kill(co);
        }

        internal static void StopAll(MonoBehaviour owner)
        {
            foreach (var c in s_Routines)
                if (c.m_Owner == (object)owner) c.m_Done = true;
        }

        internal static void RunRoutines()
        {
            foreach (var c in s_Routines.ToArray())
            {
                if (c.m_Done || Time.frameCount < c.m_Frame) continue;
                bool ready = c.m_Kind switch
                {
                    Wait.Frame => true,
                    Wait.Seconds => Time.time >= c.m_Until,
                    Wait.Custom => !Keep(c, (CustomYieldInstruction)c.m_On),
                    Wait.Async => ((AsyncOperation)c.m_On).m_Done,
                    _ => false
                };
                if (ready && !c.m_Done) Step(c);
            }
            s_Routines.RemoveAll(c => c.m_Done);
        }

        internal static void RunEndOfFrame()
        {
            s_InEndOfFrame = true;
            foreach (var c in s_Routines.ToArray())
                if (!c.m_Done && c.m_Kind == Wait.EndOfFrame && c.m_Frame <= Time.frameCount) Step(c);
            s_InEndOfFrame = false;
        }

        internal static void Invoke(MonoBehaviour owner, string name, float time, float rate)
        {
            if (Runtime.FindMethod(owner.GetType(), name, 0) == null)
                Debug.LogError("Trying to Invoke method: " + owner.GetType().Name + "." + name + " couldn't be called.");
            else
                s_Invokes.Add(new Invocation { owner = owner, name = name, due = Time.time + time, rate = rate });
        }

        internal static void CancelInvoke(MonoBehaviour owner, string name)
        {
            foreach (var i in s_Invokes)
                if (i.owner == (object)owner && (name == null || i.name == name)) i.cancelled = true;
        }

        internal static void RunInvokes()
        {
            foreach (var i in s_Invokes.ToArray())
            {
                if (i.cancelled || Time.time < i.due) continue;
                if (!i.owner)
                {
                    i.cancelled = true;
                    continue;
                }
                if (i.rate > 0) i.due += i.rate;
                else i.cancelled = true;
                Runtime.Call(i.owner, i.name);
            }
            s_Invokes.RemoveAll(i => i.cancelled);
        }
    }
}
