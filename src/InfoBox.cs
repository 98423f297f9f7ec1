/*
 * Shows queued text messages one at a time in a panel that opens and closes by animating its clip
 * range and alpha. Each queue entry stores its speed and text as "speed_text". Update takes the
 * first entry only while nothing is displaying. IsDisplaying is cleared 2.5/speed seconds later,
 * which lets the next entry show.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
 
public class InfoBox : InstancedMonoBehaviour<InfoBox>
{
    public UIPanel Panel;
    public UILabel Label;
    public bool IsDisplaying = false;
    public List<string> MessageQueue = new List<string>();

    void Start ()
    {
        // The clip range starts tiny and alpha at zero, so the box is invisible until the first
        // message.
        Panel.alpha = 0f;
        Panel.mClipRange.z = 0.3f;
        Panel.mClipRange.w = 0.3f;

        var test = InstancedMonoBehaviour<InfoBox>.Instance;
    }
    void Update()
    {
        if (IsDisplaying) return;

        if(MessageQueue.Count>0)
        {
            DisplayAndRemoveFirstMessage();
        }
    }
    private void DisplayAndRemoveFirstMessage()
    {
        this.gameObject.SetActive(true);
        IsDisplaying = true;
        // The part before the first underscore is read as the speed, and the part after it up to
        // any second underscore becomes the label text.
        string[] messageInfo = MessageQueue[0].Split('_');
        float speed = Convert.ToSingle(messageInfo[0]);
        string message = messageInfo[1];
        MessageQueue.RemoveAt(0);
        Label.text = message;
        
        // Every duration is divided by speed. At speed 1 the box fades in over 0.25 s and widens
        // to 700 over 0.2 s. At 2 s it fades out while its height shrinks from 100 to 0, and at
        // 2.5 s the next message may start. At speed 2 all of these times are halved.
        TweenAlpha.Begin(Panel.gameObject, 0.25f/speed, 1f);

        UpdateWidth(0.01f);
        // iTween calls UpdateWidth by name with each interpolated value.
        iTween.ValueTo(this.gameObject, iTween.Hash("from", 0.01f, "to", 700, "onupdate", "UpdateWidth", "time", (0.2f)/speed));

        UpdateHeight(100);
        LAHelpers.ExecuteIn((2f)/speed, () =>
        {
            TweenAlpha.Begin(Panel.gameObject, 0.1f/speed, 0f);

            UpdateWidth(700f);
            iTween.ValueTo(this.gameObject, iTween.Hash("from", 100, "to", 0, "onupdate", "UpdateHeight", "time", 0.1f/speed));

        });
        LAHelpers.ExecuteIn((2.5f)/speed, () =>
        {
            IsDisplaying = false;
        });
    }
    /// <summary>
    /// send the speed on it together with an "_"
    /// </summary>
    public void AddMessageToQueue(string message, bool putInFront=false, float speed = 1)
    {
        this.gameObject.SetActive(true);
        message = speed + "_" + message;

        // An entry equal to the last one, with the speed included, is dropped: adding "Saved"
        // twice at speed 1 queues "1_Saved" only once. A front insert is also dropped when it
        // equals the first entry.
        if (MessageQueue.Count > 0 && MessageQueue[MessageQueue.Count-1].Equals(message)) return;

        if (putInFront)
        {
            if (MessageQueue.Count > 0 && MessageQueue[0] == message) return;

            MessageQueue.Insert(0, message);
        }
        else
        {
            MessageQueue.Add(message);
        }
    }

    public void AddLocalizedMessageToQueue(string id, bool putInFront = false, float speed = 1)
    {
        this.gameObject.SetActive(true);
        // Same rules as AddMessageToQueue, but the text comes from LocalizationData by id.
        string message = speed + "_" + LocalizationData.GetData(id);
        if (MessageQueue.Count > 0 && MessageQueue[MessageQueue.Count-1].Equals(message)) return;

        if (putInFront)
        {
            if (MessageQueue.Count > 0 && MessageQueue[0] == message) return;

            MessageQueue.Insert(0, message);
        }
        else
        {
            MessageQueue.Add(message);
        }
    }

    void UpdateWidth(float value)
    {
        Panel.mClipRange.z = value;
    }
    void UpdateHeight(float value)
    {
        Panel.mClipRange.w = value;
    }
}
