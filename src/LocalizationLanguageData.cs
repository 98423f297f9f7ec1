/*
 * Inspector-set language list; GetLanguage returns the first entry whose ID matches, or null.
 */
using UnityEngine;
using System.Collections.Generic;
using Object = UnityEngine.Object;
using System;

public class LocalizationLanguageData : MonoBehaviour
{
	[Serializable]
	public class LocalizationLanguage
	{
		public string LanguageName;
		public string ID;
	}

    public List<LocalizationLanguage> Languages;

	public LocalizationLanguage GetLanguage(string id)
	{
		return Languages.Find (t => t.ID == id);
	}
}
