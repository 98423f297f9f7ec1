using UnityEngine;

/// <summary>
/// Text lookup of the journal: one language chosen by name or ID through LoadLanguage, read from
/// the same text table as LocalizationData. Constructing one makes it the Instance.
/// </summary>
public class LocalizationManager
{
    public static LocalizationManager Instance { get; private set; }

    private string _languageID;

    public LocalizationManager()
    {
        Instance = this;
    }

    /// <summary>
    /// Takes a language name such as "English" or an ID such as "ENG"; an unknown one is logged
    /// and the language stays as it was.
    /// </summary>
    public void LoadLanguage(string language)
    {
        LocalizationLanguageData.LocalizationLanguage found = LocalizationData.LocalizationLanguages.Languages.Find(t => t.LanguageName == language || t.ID == language);
        if (found == null)
        {
            Debug.LogWarning("Unknown language: " + language);
            return;
        }
        _languageID = found.ID;
    }

    /// <summary>
    /// Line 0 of the key in the loaded language; a missing key is logged and the key is returned.
    /// </summary>
    public string GetText(string key)
    {
        string text;
        if (LocalizationData.TryGetLine(key, 0, _languageID, out text))
        {
            return text;
        }
        Debug.LogWarning("Missing localization: " + key + " in " + _languageID);
        return key;
    }
}
