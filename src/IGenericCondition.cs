/// <summary>
/// A condition TriggerActionConditional asks about; optionalIdentifier picks one of several
/// conditions an implementer knows.
/// </summary>
public interface IGenericCondition
{
    bool isConditionMet(string optionalIdentifier = "");
}
