/*
 * Wraps Unity PlayerPrefs in a static lowercase API. Ints, floats, strings, key checks and
 * deletion pass straight through. Bools are stored as 1 or 0, Hashtables as JSON text via Prime31
 * Json, and string arrays are packed into one string. setStringArray and GetStringArray share a
 * format: a Base64 header holding an ArrayType byte and one length byte per element, then '|',
 * then every element concatenated. synchronize forces the pending writes to storage via
 * PlayerPrefs.Save.
 */
using UnityEngine;
using System.Collections.Generic;
using Prime31;

public class P31Prefs
{
    /// <summary>
    /// Runs once before the first member access, logging that plain PlayerPrefs is the store.
    /// </summary>
    static P31Prefs()
    {
        Debug.Log("NOT Using ICloud - Using default playerprefs");
    }

    /// <summary>
    /// Saves playerprefs
    /// </summary>
    public static bool synchronize()
    {
        PlayerPrefs.Save();
        return true;
    }

#region Standard Types

    /// <summary>
    /// Determines if the PlayerPrefs contains a particular key.
    /// </summary>
    public static bool hasKey(string key)
    {
        return PlayerPrefs.HasKey(key);
    }


    /// <summary>
    /// PlayerPrefs cannot list its keys, so this always returns an empty list.
    /// </summary>
    public static List<object> allKeys()
    {
        return new List<object>();
    }


    /// <summary>
    /// Removes the object defined by the passed in key.
    /// </summary>
    /// <param name="key">Key.</param>
    public static void removeObjectForKey(string key)
    {
        PlayerPrefs.DeleteKey(key);
    }


    /// <summary>
    /// Removes all playerprefs
    /// </summary>
    public static void removeAll()
    {
        PlayerPrefs.DeleteAll();
    }


    #region Int

    public static void setInt(string key, int val)
    {
        PlayerPrefs.SetInt(key, val);
    }
    

    public static int getInt(string key)
    {
        // PlayerPrefs returns 0 for a missing key, as getFloat does below; getString returns "".
        return PlayerPrefs.GetInt(key);
    }
    public static int getInt(string key, int defaultValue){
        return PlayerPrefs.GetInt(key,defaultValue);
    }
    #endregion


    #region Float

    public static void setFloat(string key, float val)
    {
        PlayerPrefs.SetFloat(key, val);
    }


    public static float getFloat(string key)
    {
        return PlayerPrefs.GetFloat(key);
    }
    #endregion


    #region String

    public static void setString(string key, string val)
    {
        PlayerPrefs.SetString(key, val);
    }


    public static string getString(string key)
    {
        return PlayerPrefs.GetString(key);
    }
    #endregion
        

    #region Bool

    /// <summary>
    /// Bools are not natively supported by PlayerPrefs so we convert them to and from ints
    /// </summary>
    public static void setBool(string key, bool val)
    {
        PlayerPrefs.SetInt(key, (val ? 1 : 0));
    }

	
    public static bool getBool(string key)
    {
        // A missing key or any stored value other than 1 reads as false.
        return PlayerPrefs.GetInt(key, 0) == 1;
    }

    #endregion


    #region IDictionary
	
    /// <summary>
    /// The Hashtable is stored as a JSON string.
    /// </summary>
    public static void setDictionary(string key, System.Collections.Hashtable val)
    {
        var json = Json.encode(val);
        PlayerPrefs.SetString(key, json);
    }


    public static System.Collections.IDictionary getDictionary(string key)
    {
        var theString = PlayerPrefs.GetString(key);
        return theString.dictionaryFromJson();
    }

    #endregion

    #region Arrays

    /// <summary>
    /// The numeric value is written as the header's first byte; String is the only member the array
    /// code here uses.
    /// </summary>
    public enum ArrayType : int
    {
        Float,
        Int32,
        Bool,
        String,
        Vector2,
        Vector3,
        Quaternion,
        Color
    }

    public static bool setStringArray(string key, string[] stringArray)
    {
        int index = 1;
        // One length byte per string caps each at 255 characters. ["ab","cde"] gives header bytes
        // [3,2,3], stored as "AwID|abcde".
        byte[] header = new byte[stringArray.Length + 1];
        header[0] = System.Convert.ToByte(ArrayType.String);
        for (int i = 0; i < stringArray.Length; i++)
        {
            if (stringArray[i] == null)
            {
                Debug.LogError("Can't save null entries in the string array when setting " + key);
                return false;
            }

            if (stringArray[i].Length > 255)
            {
                Debug.LogError("Strings cannot be longer than 255 characters when setting " + key);
                return false;
            }
            header[index++] = (byte)stringArray[i].Length;
        }

        // Base64 never contains '|', so the first '|' always ends the header even when the strings
        // contain it.
        try { setString(key, System.Convert.ToBase64String(header) + "|" + string.Join(string.Empty, stringArray)); }
        catch { return false; }

        return true;
    }


    /// <summary>
    /// The string array format is just a header which contains the byte count of all the strings followed by the content.
    /// </summary>
    public static string[] GetStringArray(string key)
    {
        if (hasKey(key))
        {
            var fullString = getString(key);
            // Base64 text comes in 4-character blocks, so a missing separator (-1) or a header
            // shorter than 4 marks corruption.
            var headerSize = fullString.IndexOf("|"[0]);
            if (headerSize < 4)
            {
                Debug.LogError("Corrupt preference file for " + key);
                return new string[0];
            }

            var header = System.Convert.FromBase64String(fullString.Substring(0, headerSize));
            if (header[0] != (byte)ArrayType.String)
            {
                Debug.LogError(key + " is not a string array");
                return new string[0];
            }

            var index = 1;
            // An empty array is stored as "Aw==|", a header holding only the type byte, which
            // gives zero elements.
            var stringCount = header.Length - 1;
            var resultArray = new string[stringCount];
            var accumulatedCount = headerSize + 1; // after the header and '|'
            for (int i = 0; i < stringCount; i++)
            {
                var curStringSize = header[index++];
                // Checks that each slice fits before calling Substring, which would otherwise
                // throw on a truncated value.
                if (accumulatedCount + curStringSize > fullString.Length)
                {
                    Debug.LogError("Corrupt preference file for " + key);
                    return new string[0];
                }

                resultArray[i] = fullString.Substring(accumulatedCount, curStringSize);
                accumulatedCount += curStringSize;
            }

            return resultArray;
        }

        // A missing key returns the same empty array as corrupt data.
        return new string[0];
    }
    #endregion

    #endregion
}
