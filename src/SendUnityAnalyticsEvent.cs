/*
 * Marks itself started on its first Execute; because Awake turns Blocks off, the sequence never
 * waits on it.
 */
using UnityEngine;

public class SendUnityAnalyticsEvent : ComicPanelEvent {
    public static string[] ANALYTICS_EVENTS = new string[] { "C1_AnalyticsCheckpoint", "C2_AnalyticsCheckpoint" };
    public int EventIDIndex;
    public int EventIndex;


    void Awake() {
		Blocks = false;
    }

    public override void Execute() {     

        if (Started)
            return;

        Started = true;

        
    }
}
