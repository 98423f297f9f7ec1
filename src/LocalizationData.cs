using System.Collections.Generic;
using LitJson;
using UnityEngine;

/// <summary>
/// Scene component that serves the game's text. The lookups are static: the language list is the
/// Resources text "LocalizationLanguageData" ({ "Languages": [ { "ID": "ENG", "LanguageName":
/// "English" }, ... ] }) and the text table the Resources text "Localization/strings"
/// ({ "KEY": { "ENG": [ "line 0", "line 1" ], "FR": [ ... ] } }). The chosen language is kept as
/// its index in the list under the int PlayerPrefs key "UseLanguage".
/// </summary>
public class LocalizationData : MonoBehaviour
{
    private const string UseLanguageKey = "UseLanguage";

    private static LocalizationLanguageData _languages;

    private static Dictionary<string, Dictionary<string, List<string>>> _strings;

    private class LanguageList
    {
        public List<LocalizationLanguageData.LocalizationLanguage> Languages;
    }

    public static LocalizationLanguageData LocalizationLanguages
    {
        get
        {
            // The holder object is dropped with everything else when the engine is reset; it is
            // then loaded again.
            if (_languages == null)
            {
                TextAsset data = Resources.Load<TextAsset>("LocalizationLanguageData");
                GameObject holder = new GameObject("LocalizationLanguageData");
                DontDestroyOnLoad(holder);
                _languages = holder.AddComponent<LocalizationLanguageData>();
                _languages.Languages = JsonMapper.ToObject<LanguageList>(data.text).Languages;
            }
            return _languages;
        }
    }

    private static Dictionary<string, Dictionary<string, List<string>>> Strings
    {
        get
        {
            if (_strings == null)
            {
                TextAsset data = Resources.Load<TextAsset>("Localization/strings");
                _strings = JsonMapper.ToObject<Dictionary<string, Dictionary<string, List<string>>>>(data.text);
            }
            return _strings;
        }
    }

    /// <summary>
    /// A stored index outside the list gives the first language.
    /// </summary>
    private static int CurrentLanguageIndex
    {
        get
        {
            int index = PlayerPrefs.GetInt(UseLanguageKey, 0);
            if (index < 0 || index >= LocalizationLanguages.Languages.Count)
            {
                return 0;
            }
            return index;
        }
    }

    public static LocalizationLanguageData.LocalizationLanguage CurrentLanguageData
    {
        get { return LocalizationLanguages.Languages[CurrentLanguageIndex]; }
    }

    /// <summary>
    /// ID of the current language, e.g. "ENG".
    /// </summary>
    public static string SafeGetLanguage
    {
        get { return CurrentLanguageData.ID; }
    }

    /// <summary>
    /// Line 0 of the key in the current language; a null key gives an empty text.
    /// </summary>
    public static string GetData(string key)
    {
        if (key == null)
        {
            return string.Empty;
        }
        return GetIndexData(key, 0);
    }

    /// <summary>
    /// Never null: a missing key or line is logged and the key itself is shown.
    /// </summary>
    public static string GetIndexData(string key, int index = 0)
    {
        string text;
        if (TryGetLine(key, index, SafeGetLanguage, out text))
        {
            return text;
        }
        Debug.LogWarning("Missing localization: " + key + " [" + index + "] in " + SafeGetLanguage);
        return key ?? string.Empty;
    }

    public static int GetIndexCount(string key)
    {
        List<string> lines;
        return TryGetLines(key, SafeGetLanguage, out lines) ? lines.Count : 0;
    }

    public static string GetRandomIndexData(string key)
    {
        return GetIndexData(key, UnityEngine.Random.Range(0, GetIndexCount(key)));
    }

    public static bool HasKey(string key)
    {
        return key != null && Strings.ContainsKey(key);
    }

    public static bool HasIndexData(string key, int index, string language)
    {
        string text;
        return TryGetLine(key, index, language, out text);
    }

    internal static bool TryGetLine(string key, int index, string language, out string text)
    {
        text = null;
        List<string> lines;
        if (!TryGetLines(key, language, out lines) || index < 0 || index >= lines.Count)
        {
            return false;
        }
        text = lines[index];
        return true;
    }

    private static bool TryGetLines(string key, string language, out List<string> lines)
    {
        lines = null;
        Dictionary<string, List<string>> byLanguage;
        return key != null && language != null
            && Strings.TryGetValue(key, out byLanguage)
            && byLanguage.TryGetValue(language, out lines)
            && lines != null;
    }

    /// <summary>
    /// Stores the language with that ID as the current one; an unknown ID is logged and ignored.
    /// </summary>
    public void SelectLanguage(string id)
    {
        int index = LocalizationLanguages.Languages.FindIndex(t => t.ID == id);
        if (index < 0)
        {
            Debug.LogWarning("Unknown language: " + id);
            return;
        }
        PlayerPrefs.SetInt(UseLanguageKey, index);
        PlayerPrefs.Save();
    }

    /// <summary>
    /// Moves to the next language of the list, from the last back to the first.
    /// </summary>
    public void SelectNextLanguage()
    {
        PlayerPrefs.SetInt(UseLanguageKey, (CurrentLanguageIndex + 1) % LocalizationLanguages.Languages.Count);
        PlayerPrefs.Save();
    }
}
