// Stand-in for the game engine's coroutines and yield instructions, run by the frame loop,
// written from the game's callers, not the engine.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float m_Seconds;
        public WaitForSeconds(float seconds) { m_Seconds = seconds; }
    }
    public sealed class WaitForEndOfFrame : YieldInstruction { }
    public sealed class WaitForFixedUpdate : YieldInstruction { }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current { get { return null; } }
        public bool MoveNext() { return keepWaiting; }
        public virtual void Reset() { }
    }

    /// <summary>
    /// Callers can read neither isDone nor progress here, unlike Unity, which makes both public.
    /// </summary>
    public class AsyncOperation : YieldInstruction
    {
        internal bool m_IsDone;
        internal float m_Progress;
        public bool allowSceneActivation = true;
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal enum Wait { None, Frame, Seconds, EndOfFrame, FixedUpdate, Coroutine, Async }
        internal MonoBehaviour m_Owner;
        internal IEnumerator m_Routine;
        internal string m_MethodName;
        internal readonly Stack<IEnumerator> m_Stack = new Stack<IEnumerator>();
        internal bool m_Done;
        internal Wait m_Wait;
        internal int m_WaitFrame;
        internal double m_WaitUntil;
        internal Coroutine m_WaitCoroutine;
        internal AsyncOperation m_WaitAsync;
        internal bool m_Running;
        internal List<Coroutine> m_Waiters;
        internal Coroutine() { }

        internal bool Ready(Wait phase)
        {
            switch (m_Wait)
            {
                case Wait.Frame: return phase == Wait.Frame && Time.s_FrameCount > m_WaitFrame;
                case Wait.Seconds: return phase == Wait.Frame && Time.s_FrameCount > m_WaitFrame && Time.s_Time + 1e-5 >= m_WaitUntil;
                case Wait.EndOfFrame: return phase == Wait.EndOfFrame && Time.s_FrameCount >= m_WaitFrame;
                case Wait.FixedUpdate: return phase == Wait.FixedUpdate && Time.s_FrameCount > m_WaitFrame;
                case Wait.Coroutine: return phase == Wait.Frame && (m_WaitCoroutine == null || m_WaitCoroutine.m_Done);
                case Wait.Async: return phase == Wait.Frame && (m_WaitAsync == null || m_WaitAsync.m_IsDone);
            }
            return false;
        }

        // run until the next yield that waits
        internal void Advance()
        {
            m_Running = true;
            try
            {
                while (!m_Done)
                {
                    IEnumerator top = m_Stack.Peek();
                    bool moved;
                    try { moved = top.MoveNext(); }
                    catch (Exception e) { Debug.LogException(e); Finish(); ResumeWaiters(); return; }
                    if (m_Done) return;   // stopped from inside
                    if (!moved)
                    {
                        m_Stack.Pop();
                        if (m_Stack.Count == 0) { Finish(); ResumeWaiters(); return; }
                        continue;
                    }
                    object y = top.Current;
                    m_WaitFrame = Time.WaitFrame;
                    if (y == null) { m_Wait = Wait.Frame; return; }
                    if (y is WaitForSeconds) { m_Wait = Wait.Seconds; m_WaitUntil = Time.s_Time + ((WaitForSeconds)y).m_Seconds; return; }
                    if (y is WaitForEndOfFrame) { m_Wait = Wait.EndOfFrame; return; }
                    if (y is WaitForFixedUpdate) { m_Wait = Wait.FixedUpdate; return; }
                    if (y is Coroutine)
                    {
                        Coroutine c = (Coroutine)y;
                        if (c.m_Done) continue;
                        m_Wait = Wait.Coroutine; m_WaitCoroutine = c;
                        if (c.m_Waiters == null) c.m_Waiters = new List<Coroutine>();
                        c.m_Waiters.Add(this);
                        return;
                    }
                    if (y is AsyncOperation)
                    {
                        AsyncOperation a = (AsyncOperation)y;
                        if (a.m_IsDone) continue;
                        m_Wait = Wait.Async; m_WaitAsync = a; return;
                    }
                    if (y is IEnumerator)
                    {
                        if (m_Stack.Count > 1000) { Debug.LogError("Coroutine nesting too deep"); Finish(); return; }
                        m_Stack.Push((IEnumerator)y);
                        continue;
                    }
                    m_Wait = Wait.Frame; return;
                }
            }
            finally { m_Running = false; }
        }

        // a coroutine waiting on this one goes on at once, in the same frame
        void ResumeWaiters()
        {
            if (m_Waiters == null) return;
            List<Coroutine> waiters = m_Waiters;
            m_Waiters = null;
            foreach (Coroutine w in waiters)
            {
                if (w.m_Done || w.m_Running || w.m_Wait != Wait.Coroutine || w.m_WaitCoroutine != this) continue;
                if (w.m_Owner.m_Destroyed) { w.Finish(); continue; }
                w.m_Wait = Wait.None;
                w.Advance();
            }
        }

        internal void Finish()
        {
            m_Done = true;
            m_Stack.Clear();
            m_WaitCoroutine = null; m_WaitAsync = null;
        }
    }

    internal static class Coroutines
    {
        static List<Coroutine> s_List = new List<Coroutine>();

        internal static void Reset() { s_List = new List<Coroutine>(); }

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            Coroutine c = new Coroutine();
            c.m_Owner = owner; c.m_Routine = routine; c.m_MethodName = methodName;
            c.m_Stack.Push(routine);
            s_List.Add(c);
            c.Advance();
            return c;
        }

        internal static void Resume(Coroutine.Wait phase)
        {
            Coroutine[] snapshot = s_List.ToArray();
            foreach (Coroutine c in snapshot)
            {
                if (c.m_Done || c.m_Running) continue;
                if (c.m_Owner.m_Destroyed) { c.Finish(); continue; }
                if (!c.Ready(phase)) continue;
                c.m_Wait = Coroutine.Wait.None;
                c.Advance();
            }
            s_List.RemoveAll(c => c.m_Done);
        }

        internal static void Stop(MonoBehaviour owner, IEnumerator routine, Coroutine coroutine, string methodName)
        {
            foreach (Coroutine c in s_List)
            {
                if (c.m_Done || c.m_Owner != (object)owner) continue;
                if ((routine != null && c.m_Routine == routine) || (coroutine != null && c == coroutine) ||
                    (methodName != null && c.m_MethodName == methodName))
                    c.Finish();
            }
        }
        internal static void StopAll(MonoBehaviour owner)
        {
            foreach (Coroutine c in s_List) if (c.m_Owner == (object)owner) c.Finish();
        }
    }
}
