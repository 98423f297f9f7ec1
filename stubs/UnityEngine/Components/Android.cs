// Stand-in for the engine's AndroidJavaObject/AndroidJavaClass, written from the game's callers. There is no
// Java here: every call and field read answers default (null for objects).
using System;

namespace UnityEngine
{
	public class AndroidJavaObject : IDisposable
	{
		public AndroidJavaObject(string className, params object[] args)
		{
			this.className = className;
		}

		internal string className { get; private set; }

		public ReturnType Call<ReturnType>(string methodName, params object[] args) { return default(ReturnType); }
		public FieldType GetStatic<FieldType>(string fieldName) { return default(FieldType); }
		public void Dispose() { }
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className) { }
	}
}
