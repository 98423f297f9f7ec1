/*
 * Two-option dialog. DiaplyChoice fills the labels, stores one callback per option and shows the
 * panel. PickedOne and PickedTwo hide the panel, clear both callbacks and then run the chosen one.
 */
using System;

using UnityEngine;

public class DialogChoiceMenu : InstancedMonoBehaviour<DialogChoiceMenu>
{
    public UIPanel Panel;

    public UILabel TextLabel;

    public UILabel ChoiceOneLabel;

    public UILabel ChoiceTwoLabel;

    public Action OneMethod;

    public Action TwoMethod;

    private void Start()
    {
        DialogChoiceMenu instance = InstancedMonoBehaviour<DialogChoiceMenu>.Instance;
    }

    public void PickedOne()
    {
        // The callback is copied before the fields are cleared. A callback that calls DiaplyChoice
        // again therefore keeps its new callbacks.
        Action oneMethod = OneMethod;
        Panel.alpha = 0f;
        OneMethod = null;
        TwoMethod = null;
        base.gameObject.SetActive(false);
        if (oneMethod != null)
        {
            oneMethod();
        }
    }

    public void PickedTwo()
    {
        Action twoMethod = TwoMethod;
        Panel.alpha = 0f;
        OneMethod = null;
        TwoMethod = null;
        base.gameObject.SetActive(false);
        if (twoMethod != null)
        {
            twoMethod();
        }
    }

    public void DiaplyChoice(string text, string choiceOne, string choiceTwo, Action oneMethod, Action twoMethod)
    {
        TextLabel.text = text;
        ChoiceOneLabel.text = choiceOne;
        ChoiceTwoLabel.text = choiceTwo;
        OneMethod = oneMethod;
        TwoMethod = twoMethod;
        Panel.alpha = 1f;
        base.gameObject.SetActive(true);
    }
}
