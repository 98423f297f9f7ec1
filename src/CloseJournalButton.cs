using UnityEngine;

public class CloseJournalButton : MonoBehaviour 
{
	// Use this for initialization
	void Start () 
    {
	    
	}
	
	// Update is called once per frame
	void Update () 
    {
	    
	}

    /// <summary>
    /// The journal closes when the press is released, not when the finger goes down.
    /// </summary>
    void OnPress(bool isDown)
    {
        if(!isDown)
        {
            Journal.Instance.HideJournal();
        }
    }
}
