using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The tutorials of a scene. A page's text is line LocalizationIndex of the localization key
/// LocalizationPrefix + ID; SceneSaveState saves HasBeenShown by entry position.
/// </summary>
public class TutorialEntryDatabase : InstancedMonoBehaviour<TutorialEntryDatabase>
{
    [Serializable]
    public class TutorialEntry
    {
        public string ID;

        /// <summary>
        /// A one-time entry is not opened again once HasBeenShown.
        /// </summary>
        public bool OneTimeShow = true;

        public bool HasBeenShown;

        public List<TutorialPage> Pages = new List<TutorialPage>();
    }

    [Serializable]
    public class TutorialPage
    {
        public int LocalizationIndex;

        public Texture Texture;
    }

    public string LocalizationPrefix;

    public List<TutorialEntry> Entries = new List<TutorialEntry>();
}
