/*
 * Plays a dialog whose entries can be borrowed from other components of this type and whose text
 * is looked up in LocalizationData. Start stamps DialogName into every entry's LocalizationID.
 * DoAction resolves the borrowed entries, overwrites their text from localization and hands the
 * list to DialogSystem with DialogDelay.
 */
#region NAMESPACES
using System;
using UnityEngine;
using System.Collections.Generic;
#endregion

public class TriggerActionDisplayTranslatedDialog : GenericTriggerAction
{
    public string DialogName = string.Empty;
    public GenericTriggerAction Secondary;
    public float DialogDelay = 0f;

    public List<TriggerActionDisplayDialog.DialogEntry> DialogEntriesEnglish;

    void Start()
    {
        foreach (TriggerActionDisplayDialog.DialogEntry d in DialogEntriesEnglish)
        {
            d.LocalizationID = DialogName;
        }
    }

    public override void DoAction(TriggerBase b)
    {
        // After the first execution, an assigned Secondary action handles every later trigger, and
        // this dialog is not shown again.
        if (HasBeenExecuted && Secondary != null)
        {
            Secondary.DoAction(b);
            return;
        }

        if (DialogName != string.Empty && LocalizationData.HasKey(DialogName))
        {
            //Find external dialog triggers on the team or enemy
            for (int i = DialogEntriesEnglish.Count - 1; i >= 0; i--)
            {
                if (DialogEntriesEnglish[i].ExternalEntry != null)
                {
                    // The slot is overwritten in place with the referenced component's entry at
                    // ExternalTextIndex, so the list keeps the borrowed object on later runs; for
                    // example, a slot pointing at index 3 of another dialog becomes that dialog's
                    // fourth entry.
                    DialogEntriesEnglish[i] = DialogEntriesEnglish[i].ExternalEntry.DialogEntriesEnglish[DialogEntriesEnglish[i].ExternalTextIndex];
                }
            }
            //look for overrides
            foreach (TriggerActionDisplayDialog.DialogEntry de in DialogEntriesEnglish)
            {
                TriggerActionDisplayDialog.DialogEntry cachedEntry = de;
                // Entries are class instances, so this changes Text on the shared object, borrowed
                // ones included, and the lookup uses that entry's own LocalizationID as stamped by
                // its owning component; scripted events keep their text.
                if (cachedEntry.ExternalTextIndex >= 0 && cachedEntry.ScriptedEvent == false)
                {
                    string localizedDialogName = cachedEntry.LocalizationID;
                    cachedEntry.Text = LocalizationData.GetIndexData(localizedDialogName, cachedEntry.ExternalTextIndex);
                }
            }

            //Start the dialog box with the provided entries
            InstancedMonoBehaviour<DialogSystem>.Instance.StartDialogTree(DialogEntriesEnglish, DialogDelay);
            base.DoAction(b);
            b.Use();
        }
        else
        {
            Debug.LogWarning("Should never happen");
            // This fallback matches TriggerActionDisplayDialog: an empty name plays the inline
            // entries, and otherwise DialogSystem loads the dialog by name.
            if (DialogName == string.Empty)
            {
                //Start the dialog box with the provided entries
                InstancedMonoBehaviour<DialogSystem>.Instance.StartDialogTree(DialogEntriesEnglish, DialogDelay);
            }
            else
            {
                InstancedMonoBehaviour<DialogSystem>.Instance.StartDialogTree(DialogName, null);
            }
            base.DoAction(b);
            b.Use();
        }
    }


    [ContextMenu("Fix String Lengths")]
    void FixStringLengths()
    {
        // Only logs the reformatted text of the first entry, so DialogEntriesEnglish must hold at
        // least one entry.
        string fixstring = DialogSystem.FixString(DialogEntriesEnglish[0].Text, 35, 41);
        Debug.Log(fixstring);
    }

    [ContextMenu("Test")]
    void test()
    {
        if (!Application.isPlaying)
        {
            Debug.LogWarning("Game need to be running");
            return;
        }
        GetComponent<TriggerBase>().Trigger();
    }
}
