/*
 * Toggles groups of GUI objects for the singleton GUI manager. Start hides the combat GUI,
 * disables the game GUI elements, activates the game menu object and spawns a hint toggler. The
 * disable and enable methods switch every direct child of GameGUIElementsParent and the dialog
 * element; only disabling touches DialogAnchor.
 */
using UnityEngine;

public class GUIManager : InstancedMonoBehaviour<GUIManager>
{
    public GameObject DialogAnchor;
    public GameObject DialogGUIElement;
    public GameObject GameGUIElementsParent;
    public GameObject CombatGUI;
    public GameObject HintToggler;

    void Start()
    {
        if (CombatGUI != null)
            CombatGUI.SetActive(false);

        DisableGameGUIElements();
        InstancedMonoBehaviour<GameMenu>.Instance.gameObject.SetActive(true);
        Instantiate(HintToggler);

    }

    public void DisableGameGUIElements()
    {
        foreach (Transform t in GameGUIElementsParent.transform)
        {
            t.gameObject.SetActive(false);
        }
        DialogGUIElement.SetActive(false);
        DialogAnchor.SetActive(true);
    }

    public void EnableGameGUIElements()
    {
        foreach (Transform t in GameGUIElementsParent.transform)
            t.gameObject.SetActive(true);
        DialogGUIElement.SetActive(true);
    }
}
