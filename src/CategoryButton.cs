using UnityEngine;

public class CategoryButton : MonoBehaviour {
	public UILabel label;
	
	/// <summary>
	/// Set by whoever builds the journal; this button does not read it.
	/// </summary>
	public JournalCategory category
    {
        get;
        set;
    }

    /// <summary>
    /// A press that is not a press down returns; nothing else is done here.
    /// </summary>
    void OnPress(bool isDown) { 
        if (!isDown)
            return;
    }


}
