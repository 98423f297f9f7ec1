/*
 * A pooled journal list button: a quick tap opens its entry, hides its unread marker and marks the
 * entry read.
 */
using UnityEngine;

public class JournalEntryButton : MonoBehaviour
{
    public JournalEntry entry;

    Vector3 _pressDownPos;
    float _pressDownTime;

    public UILabel buttonLabel;

    public UISprite ReadSPrite; 

    void OnPress(bool isDown)
    {
        // A release counts as a tap only if the button moved less than 0.01 world units and less
        // than 0.2 seconds passed since the recorded press. Any press, and any release that fails
        // the test, records the position and time again.
        if (isDown == false && Vector3.Distance(_pressDownPos, transform.position) < 0.01f && Time.time - _pressDownTime < 0.2f)
        {
            ReadSPrite.enabled = false;
            entry.Read = true;
            Journal.Instance.ShowEntry(entry);
        }
        else
        {
            _pressDownPos = transform.position;
            _pressDownTime = Time.time;
        }
    }
}
