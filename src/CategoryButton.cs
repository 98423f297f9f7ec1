using UnityEngine;

public class CategoryButton : MonoBehaviour {
	public UILabel label;
	
	/// <summary>
	/// Set by the drop-down menu; a press hands it to the journal.
	/// </summary>
	public JournalCategory category
    {
        get;
        set;
    }

    /// <summary>
    /// A press down shows the category in the journal; the release does nothing.
    /// </summary>
    void OnPress(bool isDown) { 
        if (!isDown)
            return;
        Journal.Instance.ShowCategory(category);
    }


}
