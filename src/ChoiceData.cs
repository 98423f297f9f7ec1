using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Sits on and is part of the ChoiceData GameObject in the starting level, you can query the instance and check for
/// different player choices and act on them based on the result
/// </summary>
public class ChoiceData : InstancedMonoBehaviour<ChoiceData>
{
    /// <summary>
    /// Player choices keyed by name. Unset keys are absent, so check with ContainsKey or
    /// TryGetValue before reading.
    /// </summary>
    public Dictionary<string, int> Choices = new Dictionary<string, int>();
}
