// Stand-in for the engine's UnityEngine.Events (UnityEvent, UnityEvent<T>, UnityAction, UnityAction<T>),
// written from the game's callers: runtime listeners only.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
	public delegate void UnityAction();

	public delegate void UnityAction<T0>(T0 arg0);

	public abstract class UnityEventBase
	{
		internal readonly List<Delegate> Listeners = new List<Delegate>();

		public void RemoveAllListeners()
		{
			Listeners.Clear();
		}

	}

	public class UnityEvent : UnityEventBase
	{
		public void AddListener(UnityAction call)
		{
			if (call != null)
				Listeners.Add(call);
		}

		public void Invoke()
		{
			foreach (Delegate d in Listeners.ToArray())
				((UnityAction)d)();
		}
	}

	/// <summary>
	/// Unlike Unity's UnityEvent&lt;T0&gt;, this stub has no AddListener(UnityAction&lt;T0&gt;), so
	/// Invoke only reaches delegates already in Listeners.
	/// </summary>
	public abstract class UnityEvent<T0> : UnityEventBase
	{

		public void Invoke(T0 arg0)
		{
			foreach (Delegate d in Listeners.ToArray())
				((UnityAction<T0>)d)(arg0);
		}
	}
}
