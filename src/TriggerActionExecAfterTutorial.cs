/*
 * Fires ActionToExecute only after the tutorial box has closed, checking TutorialBox.Displaying
 * once per frame after an initial half-second wait, and marks the calling trigger used only then.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class TriggerActionExecAfterTutorial : GenericTriggerAction
{
    public TriggerBase ActionToExecute;

    public override void DoAction(TriggerBase b)
    {
        StartCoroutine(AfterTutorial(b));
    }

    IEnumerator AfterTutorial(TriggerBase b)
    {
        //Need to delay due to the speed of execution for ActionTriggers(which execStage==true)
        yield return new WaitForSeconds(0.5f);
        while (InstancedMonoBehaviour<TutorialBox>.Instance.Displaying)
        {
            yield return null;
        }
        ActionToExecute.Trigger();
        base.DoAction(b);
        b.Use();
    }
}
