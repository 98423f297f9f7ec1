/*
 * Holds one journal entry's text, picture, ID and lock and read flags. SetText replaces the three
 * texts with localized strings looked up by localizationID plus "B", "E" or "T", so "cave" reads
 * "caveB", "caveE" and "caveT"; an empty ID keeps the inspector text.
 */
using UnityEngine;

public class JournalEntry : MonoBehaviour
{
    public string entryID;

    public string picture;
    public UIAtlas atlas;

    public string localizationID;

    public bool Read = false;

    [TextAreaT(50, "")]
    public string leftText;
    [TextAreaT(250, "")]
    public string bottomText;
    public string topicText;

    public bool locked = true;

    public void SetText()
    {
        if (localizationID != string.Empty)
        {
            leftText = LocalizationManager.Instance.GetText(localizationID + "B");
            bottomText = LocalizationManager.Instance.GetText(localizationID + "E");
            topicText = LocalizationManager.Instance.GetText(localizationID + "T");
        }
    }
}
