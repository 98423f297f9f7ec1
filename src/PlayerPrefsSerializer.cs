using UnityEngine;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;

public class PlayerPrefsSerializer
{
    /// <summary>
    /// Objects passed in must be of [Serializable] types, or Serialize throws.
    /// </summary>
    public static BinaryFormatter bf = new BinaryFormatter();
	
	public static void Save(string prefKey,object serializableObject)
	{
		MemoryStream ms = new MemoryStream();
		bf.Serialize(ms, serializableObject);
		string s = System.Convert.ToBase64String(ms.ToArray());
		// Stays in memory until PlayerPrefs.Save is called.
		PlayerPrefs.SetString(prefKey, s);
    }
	
	public static T Load<T>(string prefKey)
	{
		// A missing key gives default(T), which is null for reference types.
		if( ! PlayerPrefs.HasKey(prefKey))
			return default(T);
		
		string s = PlayerPrefs.GetString(prefKey);
		
		MemoryStream ms = new MemoryStream(System.Convert.FromBase64String(s));
		// Throws InvalidCastException if the stored object is not a T.
		T o = (T)bf.Deserialize(ms);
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
		T o = (T)bf.Deserialize(ms);
      	return o;
    }
}
