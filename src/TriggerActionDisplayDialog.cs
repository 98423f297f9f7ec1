using System;
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Starts a dialog tree from inline entries, or from a named dialog when DialogName is set.
/// </summary>
public class TriggerActionDisplayDialog : GenericTriggerAction
{
    [Serializable]
    public class DialogEntry
    {
        public string Text;
        public string SpeakerIcon;
        public bool Left;

        /// <summary>
        /// Entries with ScriptedEvent set keep their Text even when a localized index is given.
        /// </summary>
        public bool ScriptedEvent; //ScriptedEvent allows custom code to execute when this dialog entry is shown. 

        public bool ClearLeft; // Use these for clearing the LEFT or RIGHT dialog icon. not widly valuable outside of boss flight.
        public bool ClearRight; // Use these for clearing the LEFT or RIGHT dialog icon..not widly valuable outside of boss flight.

        /// <summary>
        /// ExternalTextIndex -1 means no localized line; a value of 0 or more selects a line.
        /// </summary>
        public string LocalizationID = null;
        public int ExternalTextIndex = -1;
        public TriggerActionDisplayTranslatedDialog ExternalEntry;
    }

    public List<DialogEntry> DialogEntries;
    public string DialogName = string.Empty;

    public override void DoAction(TriggerBase b)
    {
		// An empty DialogName uses DialogEntries; any other value ignores them.
		if(DialogName == string.Empty){
			//Start the dialog box with the provided entries
	        InstancedMonoBehaviour<DialogSystem>.Instance.StartDialogTree(DialogEntries);
		}else{
			InstancedMonoBehaviour<DialogSystem>.Instance.StartDialogTree(DialogName,null);
		}
        base.DoAction(b);
        b.Use();
    }
}
