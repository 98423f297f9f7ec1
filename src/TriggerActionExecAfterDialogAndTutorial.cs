/*
 * Holds ActionToExecute back while either the dialog box or the tutorial box is showing, checked
 * at the end of each frame after a half-second wait, then fires it and marks the caller used.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class TriggerActionExecAfterDialogAndTutorial : GenericTriggerAction
{
    public TriggerBase ActionToExecute;

    public override void DoAction(TriggerBase b)
    {
        StartCoroutine(AfterDialogAndTutorial(b));
    }

    IEnumerator AfterDialogAndTutorial(TriggerBase b)
    {
        //Need to delay due to the speed of execution for ActionTriggers(which execStage==true)
        yield return new WaitForSeconds(0.5f);
        while (InstancedMonoBehaviour<DialogSystem>.Instance.IsShown ||
               InstancedMonoBehaviour<TutorialBox>.Instance.Displaying)
        {
            yield return new WaitForEndOfFrame();
        }
        // Clears UICamera's selected object so no UI control stays selected when the follow-up
        // action runs.
        UICamera.selectedObject = null;
        ActionToExecute.Trigger();
        base.DoAction(b);
        b.Use();
    }
}
