using UnityEngine;

/// <summary>
/// Base of the actions a TriggerBase runs (its own components and its children's). TriggerBase and
/// TwoWayTriggerBase pick the actions by Stage, ExecuteOnBlocked, OneTimeExecute and, for linked
/// triggers, ExecuteOnLinked, call DoAction and then mark HasBeenExecuted.
/// </summary>
public class GenericTriggerAction : MonoBehaviour
{
    public enum ExecuteOnLinkedType
    {
        EXECUTE_ANY,
        EXECUTE_ONLY_LINKED,
        EXECUTE_NEVER_LINKED
    }

    /// <summary>
    /// -1 runs the action in every stage; any other value only when it equals the trigger's Stage.
    /// </summary>
    public int Stage = -1;

    public bool OneTimeExecute;

    /// <summary>
    /// True runs the action only when the trigger is blocked by its lock; false only when it is not.
    /// </summary>
    public bool ExecuteOnBlocked;

    public ExecuteOnLinkedType ExecuteOnLinked = ExecuteOnLinkedType.EXECUTE_ANY;

    [HideInInspector]
    public bool HasBeenExecuted;

    /// <summary>
    /// The base consumes the trigger.
    /// </summary>
    public virtual void DoAction(TriggerBase b)
    {
        b.Use();
    }
}
