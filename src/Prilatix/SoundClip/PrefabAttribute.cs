/*
 * Attaches a prefab name and a persistence flag to a class. The one-argument constructor sets
 * persistence to false.
 */
using System;
namespace Prilatix.SoundClip
{
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = true)]
	public class PrefabAttribute : System.Attribute
	{
		public readonly string Name;
		public readonly bool Persistent;
		public PrefabAttribute(string name, bool persistent) { Name = name; Persistent = persistent; }
		public PrefabAttribute(string name) { Name = name; Persistent = false; }
	}
}
