// Stand-in for the game engine's MonoBehaviour: coroutines, Invoke and lifecycle state,
// written from the game's callers, not the engine.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        internal bool m_Awoken, m_Started, m_EnableSent;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (routine == null) return null;
            if (m_Destroyed || m_GameObject == null || !m_GameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
                return null;
            }
            return Coroutines.Start(this, routine, null);
        }
        public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null, false); }
        public Coroutine StartCoroutine(string methodName, object value) { return StartCoroutine(methodName, value, true); }
        Coroutine StartCoroutine(string methodName, object value, bool hasValue)
        {
            if (m_Destroyed || m_GameObject == null || !m_GameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine '" + methodName + "' couldn't be started because the the game object '" + name + "' is inactive!");
                return null;
            }
            MethodInfo m = Messages.FindMethod(GetType(), methodName, value, hasValue);
            if (m == null)
            {
                Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
                return null;
            }
            object result;
            try { result = m.Invoke(this, m.GetParameters().Length == 1 ? new object[] { value } : null); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); return null; }
            IEnumerator routine = result as IEnumerator;
            if (routine == null) return null;
            return Coroutines.Start(this, routine, methodName);
        }
        public void StopCoroutine(IEnumerator routine) { Coroutines.Stop(this, routine, null, null); }
        public void StopCoroutine(string methodName) { Coroutines.Stop(this, null, null, methodName); }
        public void StopAllCoroutines() { Coroutines.StopAll(this); }

        /// <summary>
        /// Unlike Unity, which throws for a repeat rate not above 0.00001, this stub accepts any
        /// repeatRate. Invokes.Run raises a rate of zero to 1e-4 seconds, so the method fires once
        /// every frame, and a negative rate runs it only once.
        /// </summary>
        public void InvokeRepeating(string methodName, float time, float repeatRate) { Invokes.Add(this, methodName, time, repeatRate); }
        public void CancelInvoke() { Invokes.Cancel(this, null); }

        public static void print(object message) { Debug.Log(message); }
    }

    // ---- Invoke / InvokeRepeating ----
    internal static class Invokes
    {
        sealed class Entry { public MonoBehaviour owner; public string name; public double due; public float rate; public int frame; public bool dead; }
        static List<Entry> s_List = new List<Entry>();

        internal static void Reset() { s_List = new List<Entry>(); }
        internal static void Add(MonoBehaviour owner, string name, float time, float rate)
        {
            s_List.Add(new Entry { owner = owner, name = name, due = Time.s_Time + time, rate = rate, frame = Time.WaitFrame });
        }
        internal static void Cancel(MonoBehaviour owner, string name)
        {
            foreach (Entry e in s_List) if (e.owner == (object)owner && (name == null || e.name == name)) e.dead = true;
            s_List.RemoveAll(e => e.dead);
        }
        internal static void Run()
        {
            foreach (Entry e in s_List.ToArray())
            {
                if (e.dead) continue;
                if (e.owner.m_Destroyed) { e.dead = true; continue; }
                if (e.frame >= Time.s_FrameCount || Time.s_Time + 1e-5 < e.due) continue;
                if (e.rate < 0f) e.dead = true;
                else e.due += Math.Max(e.rate, 1e-4f);
                MethodInfo m = Messages.FindMethod(e.owner.GetType(), e.name, null, false);
                if (m == null) { Debug.LogError("Trying to Invoke method: " + e.owner.GetType().Name + "." + e.name + " couldn't be called."); e.dead = true; continue; }
                Messages.Call(e.owner, m, null);
            }
            s_List.RemoveAll(e => e.dead);
        }
    }
}
