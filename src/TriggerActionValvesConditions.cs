/*
 * Tracks a set of valves whose use persists in PlayerPrefs. Using the second distinct valve
 * deactivates a list of objects and activates a final one, and Start repeats that on reload when
 * the saved count is 2. A static name set collects every valve that has started, so
 * ClearValveConditions can reset the saved count and each valve's flag.
 */
using System.Collections.Generic;
using UnityEngine;

public class TriggerActionValvesConditions : GenericTriggerAction
{
    #region static
    public static HashSet<string> staticValveNames = new HashSet<string>();

    /// <summary>
    /// Shared by all valves and reloaded from PlayerPrefs at each valve's Start.
    /// </summary>
    public static int ValvesUsed;
    private static string _valvesUsedCountSaveString = "CH3_advMode_ValvesUsed";
    private static string _valveUsedPrefix = "CH3_advMode_HasValveBeenUsed";
    #endregion


    public string ValveName;
    public GameObject FinalActive;
	
	private bool _hasValveBeenUsed; // only for this valve

	public List<GameObject> DesactivedIfTwoValves;

    public void Start()
    {
        // Every valve that started is remembered, so ClearValveConditions resets each one's flag.
        staticValveNames.Add(ValveName);
        ValvesUsed = PlayerPrefs.GetInt( _valvesUsedCountSaveString, 0 );
        _hasValveBeenUsed = PlayerPrefs.GetInt( _valveUsedPrefix + ValveName, 0 ) == 1;


        // Restores the completed state on reload when exactly two valves were saved as used.
        if (ValvesUsed == 2)
        {
            DesactivedIfTwoValves.ForEach(x => x.SetActive(false));
            FinalActive.SetActive(true);
        }

    }

    public override void DoAction(TriggerBase b)
    {
		// Triggering the same valve again leaves the count unchanged but still uses the trigger.
		if (_hasValveBeenUsed == false)
        {
            ValvesUsed++;


            // Only the increment that reaches exactly 2 switches the objects; a count that goes on
            // to 3 does not repeat it.
            if (ValvesUsed == 2)
            {
                DesactivedIfTwoValves.ForEach(x => x.SetActive(false));
                FinalActive.SetActive(true);
            }

            _hasValveBeenUsed = true;
            PlayerPrefs.SetInt(_valvesUsedCountSaveString, ValvesUsed);
            PlayerPrefs.SetInt(_valveUsedPrefix + ValveName, 1);

        }

        b.Use();
    }

	/// <summary>
	/// Only PlayerPrefs change; the static ValvesUsed count and each live valve's used flag keep
	/// their current values until the next Start.
	/// </summary>
	public static void ClearValveConditions()
	{
        PlayerPrefs.SetInt(_valvesUsedCountSaveString, 0);
        foreach (string valveName in staticValveNames)
            PlayerPrefs.SetInt(_valveUsedPrefix + valveName, 0);
	}
}
