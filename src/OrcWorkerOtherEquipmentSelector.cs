/*
 * Turns the chains and the left and right shoulder pieces of an orc on or off by scaling each to
 * zero or one every frame. Unless NoRandom is set, Start sets the flags from the loaded scene
 * name.
 */
using UnityEngine;

public class OrcWorkerOtherEquipmentSelector : MonoBehaviour
{
    public GameObject ChainsObj;
    public GameObject LPouldronObj;
    public bool NoRandom;

    public GameObject RPouldronObj;

    public bool ShowChains;
    public bool ShowLeftPouldron;
    public bool ShowRightPouldron;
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

            // In normal scenes each shoulder piece is a coin flip. Chains are only drawn at random
            // when at least one shoulder piece shows; otherwise chains keep their inspector value.
            // Adv scenes leave all three flags as set in the inspector.
            if (!AdvMode && !FinalBattle)
            {
                ShowLeftPouldron = UnityEngine.Random.Range(0, 2) == 1;
                ShowRightPouldron = UnityEngine.Random.Range(0, 2) == 1;
                if (ShowLeftPouldron || ShowRightPouldron)
                {
                    ShowChains = UnityEngine.Random.Range(0, 2) == 1;
                }
            }

            // Scene5 or Scene6 names show every piece, overriding any earlier random pick.
            if (FinalBattle)
            {
                ShowChains = true;
                ShowLeftPouldron = true;
                ShowRightPouldron = true;
            }
        }
    }

    private void LateUpdate()
    {
        HideElement(ChainsObj);
        HideElement(LPouldronObj);
        HideElement(RPouldronObj);
        if (ShowChains)
        {
            ShowElement(ChainsObj);
        }
        if (ShowRightPouldron)
        {
            ShowElement(RPouldronObj);
        }
        if (ShowLeftPouldron)
        {
            ShowElement(LPouldronObj);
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
