/*
 * On Start, sets ShowChains, ShowLeftPouldron and ShowRightPouldron on the inherited selector.
 */
using UnityEngine;

public class FinalOrcWorkerSpecificEquipmentSelector : OrcWorkerOtherEquipmentSelector
{
	// Use this for initialization
	void Start ()
	{
		ShowChains = true;
		ShowLeftPouldron = true;
		ShowRightPouldron = true;
	}
}
