/*
 * Turns serializable objects into Base64 text with BinaryFormatter, either stored under a
 * PlayerPrefs key or handed back as a string, and reverses that. Reading builds a fresh formatter
 * per call whose binder refuses any type other than the requested one, types nested in it,
 * primitives and strings.
 */
using System;
using UnityEngine;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;

public class PlayerPrefsSerializer
{
    public static BinaryFormatter bf = new BinaryFormatter();
	
	public static void Save(string prefKey,object serializableObject)
	{
		MemoryStream ms = new MemoryStream();
		bf.Serialize(ms, serializableObject);
		// PlayerPrefs holds only strings, so the bytes go through Base64.
		string s = System.Convert.ToBase64String(ms.ToArray());
		PlayerPrefs.SetString(prefKey, s);
    }
	
	public static T Load<T>(string prefKey)
	{
		// a missing key yields default(T), such as 0 for int or null for a class, instead of
		// throwing.
		if( ! PlayerPrefs.HasKey(prefKey))
			return default(T);
		
		string s = PlayerPrefs.GetString(prefKey);
		
		MemoryStream ms = new MemoryStream(System.Convert.FromBase64String(s));
		T o = (T)new BinaryFormatter { Binder = new SavedTypeBinder(typeof(T)) }.Deserialize(ms);
      	return o;
    }
	
	public static string Encode(object serializableObject)
	{
		MemoryStream ms = new MemoryStream();
		bf.Serialize(ms, serializableObject);
		string s = System.Convert.ToBase64String(ms.ToArray());
		return s;
    }
	
	public static T Decode<T>(string serialized)
	{
		MemoryStream ms = new MemoryStream(System.Convert.FromBase64String(serialized));
		T o = (T)new BinaryFormatter { Binder = new SavedTypeBinder(typeof(T)) }.Deserialize(ms);
      	return o;
    }

	//only lets the requested type, the types declared in it and plain values through when reading back
	private sealed class SavedTypeBinder : SerializationBinder
	{
		/// <summary>
		/// the type asked for by Load or Decode, used to judge each type read.
		/// </summary>
		private readonly Type _savedType;

		public SavedTypeBinder(Type savedType)
		{
			_savedType = savedType;
		}

		public override Type BindToType(string assemblyName, string typeName)
		{
			// Type.GetType returns null when the name can't be resolved, which the check below
			// also rejects.
			Type type = Type.GetType(typeName + ", " + assemblyName);
			if (type == null || !(type == _savedType || type.DeclaringType == _savedType || type.IsPrimitive || type == typeof(string)))
				throw new SerializationException("Unexpected type in saved data: " + typeName);
			return type;
		}
	}
}
