/*
 * Runs the journal screen. Awake loads English text, sorts the child categories, collects every
 * child entry, builds a fixed pool of entry buttons and hands the categories to the dropdown menu.
 * ShowCategory slides the panel up and fills the pooled buttons with a category's unlocked
 * entries, ShowEntry fills the detail panel, and HideJournal slides the panel back down; Update
 * animates both slides from shared progress fields. Unlock and read state lives on the
 * JournalEntry objects, and SaveLevelData and LoadLevelData write it to and read it from a saved
 * string array.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

public class Journal : MonoBehaviour
{
    /// <summary>
    /// Set to true by ShowCategory and to false by HideJournal when a slide starts, not when it
    /// finishes.
    /// </summary>
    public bool JournalActive {get; private set;}
    public Vector3 baseEntryButtonPosition;
    public float buttonDistance;
    public GameObject EntryButtonPrefab;
    public GameObject entryList;
    public int maxEntries = 20;

    public UILabel blurbText;
    public UILabel entryText;
    public UILabel entryTitle;
    public UISprite picture;

    public Transform journalGUI;
    public Transform categoryGUI;

    private JournalEntryButton[] _buttons;
    private Vector3 _textFieldStartPos;

    /// <summary>
    /// Slide state: progress runs from 0 to 1 between _oldJournalY and _targetJournalY, and any
    /// value of 1 or more means no slide is running.
    /// </summary>
    float _journalMoveProgress;
    float _oldJournalY;
    float _targetJournalY;

    private JournalCategory[] _categories;
    private JournalEntry[] _allEntries;

    private string _entryImageNameHolder = string.Empty;

    public static Journal Instance;

    void Awake()
    {
        // Both branches end by loading the English table; when no manager exists, the next line
        // relies on the constructor having set LocalizationManager.Instance.
        if (LocalizationManager.Instance == null)
        {
            new LocalizationManager();
            LocalizationManager.Instance.LoadLanguage("English");
        }
        else
        {
            LocalizationManager.Instance.LoadLanguage("English");	
        }
        


        // Starting at 1, with both Y values at -810, means Update does nothing until ShowCategory
        // or HideJournal starts a slide.
        _journalMoveProgress = 1;

        // top and bottom Y
        _targetJournalY = -810;
        _oldJournalY = -810;

        _categories = GetComponentsInChildren<JournalCategory>();
        // Ordinal comparison orders names by character code, so "10_Items" sorts before "2_Maps"
        // and upper case before lower case. This order is used for the dropdown and for
        // FindEntryAnyCategory's search.
        Array.Sort(_categories, delegate(JournalCategory category, JournalCategory journalCategory)
                                    {
                                        return string.Compare(category.name, journalCategory.name, StringComparison.Ordinal);
                                    });

        Instance = this;

        // Remembered so that ShowEntry can put the text field back where it started.
        _textFieldStartPos = entryText.transform.localPosition;

        _allEntries = GetComponentsInChildren<JournalEntry>();

        List<JournalEntryButton> buttonBuffer = new List<JournalEntryButton>();
        // Builds maxEntries buttons, each one buttonDistance lower than the last: with a distance
        // of 40, button 3 sits 120 below baseEntryButtonPosition. Every button starts inactive
        // with its marker sprite hidden.
        for (int i = 0; i < maxEntries; i++)
        {
            Transform button = ((GameObject)Instantiate(EntryButtonPrefab)).transform;

            button.GetComponentInChildren<UILabel>().text = "Test" + i;
            button.parent = entryList.transform;
            button.localPosition = baseEntryButtonPosition + Vector3.up*-i*buttonDistance;
            button.localScale = Vector3.one;

            button.GetComponentInChildren<UISprite>().enabled = false;

            buttonBuffer.Add(button.GetComponentInChildren<JournalEntryButton>());
            button.gameObject.SetActive(false);
        }
        _buttons = buttonBuffer.ToArray();

        // The dropdown is built here only if its Instance is already set at this point.
        if (JournalDropDownMenu.Instance)
            JournalDropDownMenu.Instance.Initialize(_categories); // load journal between levels
    }

    void Update()
    {
        if (_journalMoveProgress < 1)
        {
            // The step shrinks as progress nears 1, which gives an ease-out, and the added 0.05
            // keeps the step positive so the slide finishes. At 60 frames per second the first
            // step is about 0.07, and near 0.9 it is about 0.01. Progress may pass 1, and
            // Mathf.Lerp clamps that to the target.
            _journalMoveProgress += (Time.deltaTime * 4) * (1f - _journalMoveProgress + 0.05f);

            journalGUI.localPosition = new Vector3(journalGUI.localPosition.x, Mathf.Lerp(_oldJournalY, _targetJournalY, _journalMoveProgress),
                                                   journalGUI.localPosition.z);
        }
    }

    void LateUpdate()
    {
    }

    public void ShowCategory(JournalCategory category)
    {
        JournalActive = true;

        _journalMoveProgress = 0;
        // Starting from the current Y lets a new slide reverse one that is still running without a
        // jump.
        _oldJournalY = journalGUI.localPosition.y;
        _targetJournalY = 0f;

        // Every pooled button and unread marker is hidden first, so nothing from the previously
        // shown category remains.
        for (int i = 0; i < _buttons.Length; i++)
        {
            // Visibility is toggled on the parent of each JournalEntryButton's transform, not on
            // the button's own object.
            _buttons[i].transform.parent.gameObject.SetActive(false);
            _buttons[i].ReadSPrite.enabled = false;
        }

        int buttonIndex = 0;
        // Unlocked entries fill the buttons from index 0 in category order, and locked entries
        // leave no gap, so a category must have no more unlocked entries than maxEntries.
        for (int i = 0; i < category.entries.Count; i++)
        {
            if (category.entries[i].locked == false)
            {
                // Refreshes the localized strings before topicText is copied to the label.
                category.entries[i].SetText();

                _buttons[buttonIndex].entry = category.entries[i];
                _buttons[buttonIndex].transform.parent.gameObject.SetActive(true);
                _buttons[buttonIndex].buttonLabel.text = category.entries[i].topicText;
                // The unread marker shows only for entries that have not been opened yet.
                if (category.entries[i].Read == false)
                    _buttons[buttonIndex].ReadSPrite.enabled = true;
                else
                    _buttons[buttonIndex].ReadSPrite.enabled = false;
                buttonIndex++;
            }
        }
    }

    public void HideJournal()
    {
        JournalActive = false;

        _journalMoveProgress = 0;
        _oldJournalY = journalGUI.localPosition.y;
        _targetJournalY = -810;

        blurbText.text = string.Empty;
        entryText.text = string.Empty;
        entryTitle.text = string.Empty;

        picture.gameObject.SetActive(false);
    }

    public void ShowEntry(JournalEntry entry)
    {
        if (entry == null)
        {
            Debug.LogError("ShowEntry called with a Null entry.");
            return;
        }

        // Opening an entry is what marks it read, so a later ShowCategory drops its unread marker
        // and SaveLevelData stores it with "!".
        entry.Read = true;

        blurbText.text = entry.leftText;
        entryText.text = entry.bottomText;
        entryTitle.text = entry.topicText;

        if (entry.atlas != null)
        {
            picture.gameObject.SetActive(true);
            picture.atlas = entry.atlas;
            // The sprite name is stored here and assigned to the picture.
            _entryImageNameHolder = entry.picture;
            picture.spriteName = entry.picture;
        }
        else
        {
            picture.gameObject.SetActive(false);
        }

        // The collider is resized to the text's bounds so that its hit area matches the new text.
        Bounds bounds = NGUIMath.CalculateRelativeWidgetBounds(entryText.transform);
        entryText.GetComponent<BoxCollider>().size = bounds.size;
        entryText.GetComponent<BoxCollider>().center = bounds.center;

        // Puts the text field back at its Awake position, whatever moved it earlier.
        entryText.transform.localPosition = _textFieldStartPos;
    }

    public void UnlockEntries(params string[] journalIDs)
    {
        // IDs that match no entry are ignored, and duplicates do no harm. Entries are only
        // unlocked here, never locked.
        List<string> iDsToIterate = new List<string>(journalIDs);

        foreach (var entry in _allEntries)
        {
            if (iDsToIterate.Contains(entry.entryID))
            {
                entry.locked = false;
            }
        }
    }

    /// <summary>
    /// Searches the categories in sorted order and returns the first entry with ID e, or null when
    /// no category has it.
    /// </summary>
    public JournalEntry FindEntryAnyCategory(string e)
    {
        foreach (JournalCategory journalCategory in _categories)
        {
            JournalEntry tempEntry = journalCategory.FindEntryByID(e);
            if (tempEntry != null)
                return tempEntry;
        }

        return null;
    }

    /// <summary>
    /// Does nothing when no category holds the ID. ShowCategory lists only unlocked entries, but
    /// ShowEntry shows the found entry whatever its lock state.
    /// </summary>
    public void ShowJournalAtEntry(string journalId)
    {
        foreach (var journalCategory in _categories)
        {
            var foundEntry = journalCategory.FindEntryByID(journalId);

            if (foundEntry != null)
            {
                ShowCategory(journalCategory);
                ShowEntry(foundEntry);
                break;
            }
        }
    }
    
    public void SaveLevelData()
    {
        List<string> saveData = new List<string>();
        // Only unlocked entries are saved, with "!" appended when read: a read entry "cave"
        // becomes "cave!", an unread one stays "cave", and a locked one is left out even if it was
        // read.
        foreach (JournalEntry entry in _allEntries)
        {
            string eid = entry.entryID;
            if (entry.Read)
                eid += "!";

            if (entry.locked == false)
                saveData.Add(eid);
        }

        PlayerPrefsX.SetStringArray("JournalEntries", saveData.ToArray());
    }

    public void ClearLevelData()
    {
        P31Prefs.removeObjectForKey("JournalEntries");
    }
    
    public void LoadLevelData()
    {
        // Load data of level we want to enter (currently in PlayerPrefs)
        string[] newData = PlayerPrefsX.GetStringArray("JournalEntries");
        // Each string is split by its last character. "cave!" gives ID "cave" and read; for
        // "cave", the trimmed "cav" is replaced by the whole string and read is false.
        foreach (string data in newData)
        {
            bool isRead = data[data.Length - 1] == '!';

            string id = data.Substring(0, data.Length - 1);
            if (isRead == false)
                id = data;
            
            JournalEntry theEntry = FindEntryAnyCategory(id);
            // Matching entries are unlocked and get their read flag back. Entries absent from the
            // data keep their current state, and unknown IDs are skipped.
            if (theEntry != null)
            {
                theEntry.locked = false;
                theEntry.Read = isRead;
            }
        }
    }
}
