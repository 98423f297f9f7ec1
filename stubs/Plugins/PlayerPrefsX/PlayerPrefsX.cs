// Replacement for PlayerPrefsX (array values in PlayerPrefs): each array is kept under its own key as a JSON array string, written from the game's callers.
using System.Text.Json;
using UnityEngine;

public static class PlayerPrefsX
{
	public static bool SetBoolArray(string key, bool[] boolArray)
	{
		return Set(key, boolArray ?? new bool[0]);
	}

	/// <summary>The stored array, or an empty one for an unknown or unreadable key.</summary>
	public static bool[] GetBoolArray(string key)
	{
		return Get(key, new bool[0]);
	}

	public static bool SetStringArray(string key, string[] stringArray)
	{
		return Set(key, stringArray ?? new string[0]);
	}

	/// <summary>The stored array, or an empty one for an unknown or unreadable key.</summary>
	public static string[] GetStringArray(string key)
	{
		return Get(key, new string[0]);
	}

	static bool Set<T>(string key, T[] values)
	{
		PlayerPrefs.SetString(key, JsonSerializer.Serialize(values));
		return true;
	}

	static T[] Get<T>(string key, T[] empty)
	{
		if (!PlayerPrefs.HasKey(key))
			return empty;
		try
		{
			return JsonSerializer.Deserialize<T[]>(PlayerPrefs.GetString(key)) ?? empty;
		}
		catch (JsonException)
		{
			Debug.LogError("PlayerPrefsX: " + key + " does not hold an array");
			return empty;
		}
	}
}
