/*
 * Holds a speaker name paired with one line of text.
 */
using UnityEngine;

public class DialogTreeEntry
{
    public string Text;
    public string Speaker;

    public DialogTreeEntry(string speaker, string text)
    {
        Speaker = speaker;
        Text = text;
    }
}
