/*
 * Runs once to call a named method by Unity SendMessage on a target object, which is the level
 * script's object when no target is set.
 */
using UnityEngine;

public class CustomCodeEvent : ComicPanelEvent
{
    public string MethodName;
    public GameObject Target;
    public int index;
    public bool AutoFinish;

    public override void Execute()
    {
        Debug.Log("Custom Code Event:: Execute:: GO: " + this.name + " Started: " + Started + " AutoFinish: " + AutoFinish + " Method Name: " + MethodName + " LevelScript : " + LevelScript.Instance.gameObject.name);

        if (Started)
            return;

        Started = true;

        if (Target == null)
            Target = LevelScript.Instance.gameObject;

        if (Target != null && MethodName != string.Empty)
        {
            Debug.Log("Custom Code Event:: Execute:: Target: " + Target.name + " MethodName: " + MethodName);
            // The event passes itself as the argument, so when AutoFinish is off the receiving
            // method can keep it and call Finish later.
            Target.SendMessage(MethodName, this, SendMessageOptions.DontRequireReceiver);
        }

        if (AutoFinish)
            Finish();
    }

}
