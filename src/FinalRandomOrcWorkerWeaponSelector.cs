/*
 * Picks WeaponToUse at random on Start from the values 0, 1 or 2.
 */
using UnityEngine;

public class FinalRandomOrcWorkerWeaponSelector : OrcWorkerWeaponSelector
{
	// Use this for initialization
	void Start ()
	{
		WeaponToUse = (OrcWorkerWeaponSelector.WeaponType)Random.Range(0, 3);
	}

}
