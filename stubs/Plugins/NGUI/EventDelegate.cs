// Replacement for the NGUI UI library's EventDelegate, written from the game's callers: a callback kept in
// lists such as UITweener.onFinished. A callback on a component's method is kept, as NGUI serializes it, as that
// target and method name, so an instantiated copy of a prefab calls its own copy of the target.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

[Serializable]
public class EventDelegate
{
	public delegate void Callback();

	[SerializeField] MonoBehaviour mTarget;
	[SerializeField] string mMethodName;
	Callback mCallback;
	public bool oneShot;

	EventDelegate() { }

	public EventDelegate(Callback call)
	{
		mCallback = call;
		MonoBehaviour target = call != null ? call.Target as MonoBehaviour : null;
		if (target != null && call.GetInvocationList().Length == 1) { mTarget = target; mMethodName = call.Method.Name; }
	}

	public bool Execute()
	{
		if (mMethodName != null)
		{
			if (mTarget == null) return false;
			MethodInfo m = mTarget.GetType().GetMethod(mMethodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
			if (m == null) return false;
			m.Invoke(mTarget, null);
			return true;
		}
		if (mCallback == null) return false;
		mCallback();
		return true;
	}

	/// <summary>Runs every delegate of the list; one-shot ones are removed.</summary>
	public static void Execute(List<EventDelegate> list)
	{
		if (list == null) return;
		for (int i = 0; i < list.Count; )
		{
			EventDelegate del = list[i];
			if (del == null) { list.RemoveAt(i); continue; }
			del.Execute();
			if (i < list.Count && list[i] == del && del.oneShot) list.RemoveAt(i);
			else ++i;
		}
	}

	public static EventDelegate Add(List<EventDelegate> list, Callback callback) { return Add(list, callback, false); }
	public static EventDelegate Add(List<EventDelegate> list, Callback callback, bool oneShot)
	{
		foreach (EventDelegate d in list) if (d != null && d.mCallback == callback) return d;
		EventDelegate del = new EventDelegate(callback);
		del.oneShot = oneShot;
		list.Add(del);
		return del;
	}

}
