/*
 * Chooses one of four weapon objects for an orc and shows only that one, scaling it to one and the
 * rest to zero each frame. Unless NoRandom is set, Start picks the weapon from the loaded scene
 * name: any of the four in normal scenes, always the pick axe in Adv scenes, and a club, cleaver
 * or morning star in Scene5 or Scene6 scenes. The Scene5 or Scene6 rule wins when a name matches
 * both.
 */
using System;
using UnityEngine;

public class OrcWorkerWeaponSelector : MonoBehaviour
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
    public bool NoRandom;
    public WeaponType WeaponToUse;
    private bool AdvMode;

    private bool FinalBattle;

    private void Start()
    {
        if (!NoRandom)
        {
            if (Application.loadedLevelName.IndexOf("Adv") != -1)
            {
                AdvMode = true;
            }
            if (Application.loadedLevelName.IndexOf("Scene5") != -1 || Application.loadedLevelName.IndexOf("Scene6") != -1)
            {
                FinalBattle = true;
            }
            if (!AdvMode && !FinalBattle)
            {
                WeaponToUse = (WeaponType)UnityEngine.Random.Range(0, Enum.GetValues(typeof(WeaponType)).Length);
            }
            if (AdvMode)
            {
                WeaponToUse = WeaponType.PICK_AXE;
            }
            if (FinalBattle)
            {
                // The upper bound is exclusive, so 0 to 3 gives CLUB, CLEAVER or MORNING_STAR,
                // never PICK_AXE.
                WeaponToUse = (WeaponType)UnityEngine.Random.Range(0, 3);
            }
        }
    }

    private void LateUpdate()
    {
        // HideElement and ShowElement have no null check of their own, so each call here is
        // guarded, and an unassigned object is skipped.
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
        obj.transform.localScale = Vector3.zero;
    }

    private void ShowElement(GameObject obj)
    {
        obj.transform.localScale = Vector3.one;
    }
}
