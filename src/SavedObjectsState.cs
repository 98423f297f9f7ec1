/*
 * Stores which listed objects are active and which Openables are open as one bool array under
 * UniqueIdentifier through PlayerPrefsX, and LoadData restores them; both methods rely on the same
 * layout, with the object flags first and the Openable flags after them.
 */
using UnityEngine;
using System.Linq;
using System.Collections.Generic;

public class SavedObjectsState : MonoBehaviour 
{
	public List<GameObject> ObjectsToSave; //the objects that need saving.
	public List<Openable> Openables; //objects that are openable
	public string UniqueIdentifier;

    private void Update()
    {
        //used for testing
        if (Application.isEditor && Input.GetKeyDown(KeyCode.A))
        {
            // In the editor, pressing A while LevelScript.TriggerCheating is set deletes this
            // component's saved entry through P31Prefs.
            if (LevelScript.TriggerCheating)
                P31Prefs.removeObjectForKey(UniqueIdentifier);
        }
    }

    public void SaveData()
    {
		// Example: 3 objects and 2 Openables give 5 slots, indices 0-2 for the objects and 3-4 for
		// the Openables.
		bool[] data = new bool[ObjectsToSave.Count + Openables.Count];
		for( int i = 0; i < ObjectsToSave.Count; i++) //since we only need to know if these objects will be active or not. Just save as a bool
		{
            // A null entry is saved as active so its slot is still filled.
            if (ObjectsToSave[i] != null)
                data[i] = ObjectsToSave[i].activeSelf;
            else
                data[i] = true;
		}

        Debug.Log(data[0]);

        int j = 0;
		// i starts just after the object slots while j walks the Openables.
		for(int i = ObjectsToSave.Count; j < Openables.Count; j++, i++)
		{
		    if (Openables[j] )
		        data[i] = Openables[j].IsOpen;
		    else
		        data[i] = false;
		}

        string s = data.Aggregate(string.Empty, (current, b) => current + b + " ");
		
		PlayerPrefsX.SetBoolArray(UniqueIdentifier, data);
	}
	
	public void LoadData()
	{		
		bool[] inData = PlayerPrefsX.GetBoolArray(UniqueIdentifier);
		// Any change in either list's size makes the saved array unusable, so nothing is restored.
		if(inData.Length != ObjectsToSave.Count + Openables.Count)
		{
		    Debug.Log("Saved values does not match objects ot save count");
		    return;
		}

        string s = inData.Aggregate(string.Empty, (current, b) => current + b + " ");
        Debug.Log(inData[0]);

        for ( int i = 0; i < ObjectsToSave.Count; i++) //toggle objects on or off.
		{
            if (ObjectsToSave[i] != null)
                ObjectsToSave[i].SetActive(inData[i]);
		}
		

	    int j = 0;
		for (int i = ObjectsToSave.Count; j < Openables.Count; j++, i++ )
		{
		    // Loading only ever opens; an Openable saved as closed is left as the scene has it,
		    // and an opened one also gets Enabled turned off on the TriggerBase on its GameObject.
		    if (Openables[j] && inData[i])
		    {
		        Openables[j].Open();
                Openables[j].GetComponent<TriggerBase>().Enabled = false;
            }
		}
	}
}
