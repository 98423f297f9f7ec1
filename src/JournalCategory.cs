/*
 * Groups the JournalEntry objects under one category. Awake collects them in hierarchy order into
 * entries, which is null before Awake, and FindEntryByID returns the first exact, case-sensitive
 * ID match or null.
 */
using System.Collections.Generic;
using UnityEngine;

public class JournalCategory : MonoBehaviour
{
    public List<JournalEntry> entries {get; private set;}

    public string categoryName;

    void Awake()
    {
        entries = new List<JournalEntry>(GetComponentsInChildren<JournalEntry>());
    }

    void Update()
    {


    }

    public JournalEntry FindEntryByID(string id)
    {
        for (int i = 0; i < entries.Count; i++)
        {
            if (id == entries[i].entryID)
            {
                return entries[i];
            }
        }

        return null;
    }
}
