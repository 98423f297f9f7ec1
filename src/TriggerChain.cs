/*
 * Fires the TriggerBase on each listed GameObject in list order. Null entries and objects without
 * a TriggerBase are skipped. Each target still runs its own Trigger checks, and Use is called on
 * the calling trigger at the end.
 */
using UnityEngine;
using System.Collections.Generic;

public class TriggerChain : GenericTriggerAction 
{
    public List<GameObject> triggerBaseTriggers;

    public override void DoAction (TriggerBase b)
    {
        for (int i = 0; i < triggerBaseTriggers.Count; i++)
        {
            if (triggerBaseTriggers[i])
            {
              TriggerBase trigger;
              trigger = triggerBaseTriggers[i].GetComponent<TriggerBase>();

                if (trigger)
                {
                    trigger.Trigger();
                }
            }
        }

        b.Use ();
    }
}
