/*
 * Picks one of five helmet objects for an orc and shows only that one, scaling it to one and the
 * others to zero every frame. Unless NoRandom is set, Start chooses the helmet from the loaded
 * scene name; with NoRandom set, the inspector value is kept.
 */
using System;
using UnityEngine;

public class OrcWorkerHelmSelector : MonoBehaviour
{
    public enum HelmType
    {
        EYE_HELM,
        FANCY_HELM,
        SMALL_HELM,
        LIGHT_HELM,
        WORK_HELM,
        NONE
    }
    public GameObject EyeObject;
    public GameObject FancyObject;
    public HelmType HelmToUse;
    public GameObject LightHelm;
    public bool NoRandom;
    public GameObject SmallHelm;
    public GameObject WorkObject;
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
            // Normal scenes draw from all six values, NONE included, because the upper bound is
            // exclusive; NONE shows no helmet.
            if (!AdvMode && !FinalBattle)
            {
                HelmToUse = (HelmType)UnityEngine.Random.Range(0, Enum.GetValues(typeof(HelmType)).Length);
            }
            // Scene names containing Adv get LIGHT_HELM or WORK_HELM (3 or 4). A Scene5 or Scene6
            // name gets EYE_HELM, FANCY_HELM or SMALL_HELM, and when a name matches both, the
            // later final-battle assignment wins.
            if (AdvMode)
            {
                HelmToUse = (HelmType)UnityEngine.Random.Range(3, 5);
            }
            if (FinalBattle)
            {
                HelmToUse = (HelmType)UnityEngine.Random.Range(0, 3);
            }
        }
    }

    private void LateUpdate()
    {
        // Hiding every helmet before showing the chosen one leaves at most one visible, and
        // unassigned objects are skipped by the null checks.
        HideElement(EyeObject);
        HideElement(FancyObject);
        HideElement(LightHelm);
        HideElement(SmallHelm);
        HideElement(WorkObject);
        switch (HelmToUse)
        {
            case HelmType.EYE_HELM:
                ShowElement(EyeObject);
                break;
            case HelmType.FANCY_HELM:
                ShowElement(FancyObject);
                break;
            case HelmType.LIGHT_HELM:
                ShowElement(LightHelm);
                break;
            case HelmType.SMALL_HELM:
                ShowElement(SmallHelm);
                break;
            case HelmType.WORK_HELM:
                ShowElement(WorkObject);
                break;
        }
    }

    private void HideElement(GameObject obj)
    {
        if (obj)
        {
            obj.transform.localScale = Vector3.zero;
        }
    }

    private void ShowElement(GameObject obj)
    {
        if (obj)
        {
            obj.transform.localScale = Vector3.one;
        }
    }
}
