/*
 * Routes a trigger to one of two follow-up triggers depending on a condition component found on
 * conditionObject. Start locates the IGenericCondition there, and DoAction asks it, passing
 * conditionStringOptional, then fires triggerOnTrue or triggerOnFalse.
 */
using UnityEngine;

public class TriggerActionConditional : GenericTriggerAction
{

    [Tooltip("Object that implements IGenericCondition")]
    public GameObject conditionObject;
    private IGenericCondition iCondition;

    [Tooltip("Trigger to call on true condition")]
    public TriggerBase triggerOnTrue;

    [Tooltip("Trigger to call on false condition")]
    public TriggerBase triggerOnFalse;

	[Tooltip("String to pass to IGenericCondition condition method (optional)")]
	public string conditionStringOptional = string.Empty;

    public void Start()
    {
        int count = 0;
        // The loop keeps the last component returned, so with two conditions the later one is used
        // and the error below is also logged.
        foreach (IGenericCondition ic in conditionObject.GetComponents<IGenericCondition>())
        {
            iCondition = ic;
            ++count;
        }

        if (iCondition == null)
        {
            Debug.LogError("TriggerActionConditional for gameobject(" + gameObject + ") with conditionObject(" + conditionObject + ") did not find any components that implement IGenericCondition");
        }
        if (count > 1)
        {
            Debug.LogError("TriggerActionConditional for gameobject(" + gameObject + ") with conditionObject(" + conditionObject + ") found more than one component that implement IGenericCondition");
        }
    }

    public override void DoAction(TriggerBase b)
    {
        // If Start found no condition, triggering does nothing.
        if (iCondition != null)
        {
			if(iCondition.isConditionMet(conditionStringOptional)){
                // Unity's object-to-bool check skips an unassigned or destroyed trigger, so either
                // branch may be left empty.
                if (triggerOnTrue)
                {
                    triggerOnTrue.Trigger();
                }
            }
            else
            {
                if (triggerOnFalse)
                {
                    triggerOnFalse.Trigger();
                }
            }
        }
    }
}
