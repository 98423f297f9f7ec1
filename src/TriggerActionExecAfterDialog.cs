/*
 * Delays a follow-up trigger until the dialog box has closed. DoAction starts a coroutine that
 * waits half a second, polls DialogSystem.IsShown at the end of each frame, and only then fires
 * ActionToExecute and calls Use on the caller.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class TriggerActionExecAfterDialog : GenericTriggerAction
{
    public TriggerBase ActionToExecute;

    public override void DoAction(TriggerBase b)
    {
        StartCoroutine(AfterDialog(b));
    }

    IEnumerator AfterDialog(TriggerBase b)
    {
        //Need to delay due to the speed of execution for ActionTriggers(which execStage==true)
        yield return new WaitForSeconds(0.5f);
        while (InstancedMonoBehaviour<DialogSystem>.Instance.IsShown)
        {
            yield return new WaitForEndOfFrame();
        }
        ActionToExecute.Trigger();
        base.DoAction(b);
        b.Use();
    }
}
