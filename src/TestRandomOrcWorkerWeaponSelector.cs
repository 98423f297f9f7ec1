/*
 * Weapon selector with no scene rules or NoRandom flag. Start picks a random weapon, and
 * LateUpdate shows only that weapon each frame by scaling it to one and the others to zero.
 */
using System;
using UnityEngine;

public class TestRandomOrcWorkerWeaponSelector : MonoBehaviour
{
    public enum WeaponType
    {
        CLUB,
        CLEAVER,
        MORNING_STAR,
        PICK_AXE
    }
    public GameObject ClubObject;
    public GameObject CleaverObject;
    public GameObject MorningStarObject;
    public GameObject PickAxeObject;
    public WeaponType WeaponToUse;

    private void Start()
    {
        // With an exclusive upper bound this gives CLUB, CLEAVER or MORNING_STAR, never PICK_AXE.
        WeaponToUse = (WeaponType)UnityEngine.Random.Range(0, 3);
    }

    private void LateUpdate()
    {
        // The helpers have no null check, so each call is guarded here and unassigned objects are
        // skipped.
        if (ClubObject != null)
        {
            HideElement(ClubObject);
        }
        if (CleaverObject != null)
        {
            HideElement(CleaverObject);
        }
        if (MorningStarObject != null)
        {
            HideElement(MorningStarObject);
        }
        if (PickAxeObject != null)
        {
            HideElement(PickAxeObject);
        }
        switch (WeaponToUse)
        {
            case WeaponType.CLUB:
                if (ClubObject != null)
                {
                    ShowElement(ClubObject);
                }
                break;
            case WeaponType.CLEAVER:
                if (CleaverObject != null)
                {
                    ShowElement(CleaverObject);
                }
                break;
            case WeaponType.MORNING_STAR:
                if (MorningStarObject != null)
                {
                    ShowElement(MorningStarObject);
                }
                break;
            case WeaponType.PICK_AXE:
                if (PickAxeObject != null)
                {
                    ShowElement(PickAxeObject);
                }
                break;
            // This is reached only if WeaponToUse holds a number outside the enum.
            default:
                throw new ArgumentOutOfRangeException();
        }
    }

    private void HideElement(GameObject obj)
    {
        // A zero scale hides the object while leaving it active.
        obj.transform.localScale = Vector3.zero;
    }

    private void ShowElement(GameObject obj)
    {
        obj.transform.localScale = Vector3.one;
    }
}
