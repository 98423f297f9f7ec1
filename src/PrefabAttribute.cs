/*
 * Class attribute carrying a prefab name and a persistence flag, inherited by subclasses; the
 * one-argument constructor sets persistence to false.
 */
using System;
using UnityEngine;

[AttributeUsage(AttributeTargets.Class, Inherited = true)]
public class PrefabAttribute : Attribute
{
	public readonly string Name;
	public readonly bool Persistent;

	public PrefabAttribute(string name, bool persistent)
	{
		Name = name;
		Persistent = persistent;
	}

	public PrefabAttribute(string name) {
		Name = name;
		Persistent = false;
	}
}
