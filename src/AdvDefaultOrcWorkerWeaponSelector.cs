/*
 * Sets the inherited weapon choice to the pick axe on Start.
 */
using UnityEngine;

#region Classes

public class AdvDefaultOrcWorkerWeaponSelector : OrcWorkerWeaponSelector
{
    void Start()
    {
        this.WeaponToUse = WeaponType.PICK_AXE;
    }
}

#endregion
