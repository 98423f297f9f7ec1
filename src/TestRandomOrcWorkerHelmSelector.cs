/*
 * Helmet selector with no scene rules or NoRandom flag. Start sets the helmet, and LateUpdate
 * shows only that helmet each frame by scaling it to one and the others to zero.
 */
using UnityEngine;

public class TestRandomOrcWorkerHelmSelector : MonoBehaviour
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
    public GameObject SmallHelm;
    public GameObject WorkObject;

    private void Start()
    {
        // The upper bound is exclusive, so Range(3, 4) always returns 3, which is LIGHT_HELM.
        HelmToUse = (HelmType)UnityEngine.Random.Range(3, 4);
    }

    private void LateUpdate()
    {
        // Every helmet is hidden before the chosen one is shown, so only that one stays visible;
        // the helpers skip null objects.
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
