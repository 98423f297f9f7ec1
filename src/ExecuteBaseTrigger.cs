/*
 * Fires a trigger immediately or after a delay, and finishes the event right away either way.
 */
using UnityEngine;

public class ExecuteBaseTrigger : ComicPanelEvent
{
    public TriggerBase Trigger;
    public float Delay;
    public bool OneTimeExecute = true;

    public override void Execute()
    {
        // With OneTimeExecute off, every call fires the trigger again.
        if (Finished && OneTimeExecute)
            return;

        Started = true;

        if (Delay > 0)
        {
            // Trigger is checked for null only when the delay ends, so clearing it during the wait
            // cancels the firing.
            LAHelpers.ExecuteIn(Delay, () =>
            {
                if (Trigger != null)
                    Trigger.Trigger();

            });
        }
        else
        {
            if (Trigger != null)
                Trigger.Trigger();
        }
        


        Finish();
    }
}
