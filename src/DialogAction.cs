/*
 * Defines the steps of a dialog tree; DialogSystem calls Execute on each step in turn and passes
 * itself in. Steps that finish at once call DoNextAction themselves, so a run of them chains
 * inside one call. A text step waits for DialogSystem's input handling once typing ends, and a
 * choice step advances from the callback of the option picked.
 */
using System;
using UnityEngine;

public abstract class DialogAction
{
    public virtual void Execute(DialogSystem currentsystem)
    {

    }
}

public class DialogActionClearSpeaker : DialogAction
{
    public bool ClearLeft;
    public bool ClearRight;

    public DialogActionClearSpeaker(bool left, bool right)
    {
        this.ClearLeft = left;
        this.ClearRight = right;
    }

    public override void Execute(DialogSystem currentsystem)
    {
        Debug.Log("Executing clear");
        if (ClearLeft)
        {
            currentsystem.SetSpeaker(IconPos.LEFT, "empty");
        }
        if (ClearRight)
        {
            currentsystem.SetSpeaker(IconPos.RIGHT, "empty");
        }
        currentsystem.DoNextAction();
    }
}
public class DialogActionDialogChoice : DialogAction
{
    public string Text;
    public string ChoiceOne;
    public string ChoiceTwo;
    public string ChoiceOneMethod;
    public string ChoiceTwoMethod;
    public DialogSystem System;

    /// <summary>
    /// Expects at least five '_'-separated fields once every '#' is removed: the text, two labels
    /// and two LevelScript method names. Fewer fields throw at the split index, and an underscore
    /// inside a field shifts the later ones. Example: "#Go?_Yes_No_OnYes_OnNo" gives Text "Go?" and
    /// ChoiceTwoMethod "OnNo".
    /// </summary>
    public DialogActionDialogChoice(string data)
    {
        data = data.Replace("#", string.Empty);
        var split = data.Split('_');
        this.Text = split[0];
        this.ChoiceOne = split[1];
        this.ChoiceTwo = split[2];
        this.ChoiceOneMethod = split[3];
        this.ChoiceTwoMethod = split[4];
    }
    /// <summary>
    /// Hides the widgets but keeps IsShown true, and does not advance; the stored System is used by
    /// whichever callback the menu fires.
    /// </summary>
    public override void Execute(DialogSystem currentsystem)
    {
        this.System = currentsystem;
        this.System.TemporaryHide();
        DialogChoiceMenu.Instance.DiaplyChoice(this.Text, this.ChoiceOne, this.ChoiceTwo, this.SendMessageOneToLevelScript, this.SendMessageTwoToLevelScript);
    }

    /// <summary>
    /// Sends the chosen name to LevelScript with the DialogSystem as argument; Show then restores
    /// the widgets, resetting both portraits, before the next step runs.
    /// </summary>
    private void SendMessageOneToLevelScript()
    {
        LevelScript.Instance.SendMessage(this.ChoiceOneMethod, this.System, SendMessageOptions.DontRequireReceiver);
        this.System.Show();
        this.System.DoNextAction();
    }
    private void SendMessageTwoToLevelScript()
    {
        LevelScript.Instance.SendMessage(this.ChoiceTwoMethod, this.System, SendMessageOptions.DontRequireReceiver);
        this.System.Show();
        this.System.DoNextAction();
    }
}
public class DialogCustomAction : DialogAction
{
    public DialogCustomAction(Action action)
    {
        this.Action = action;
    }

    public Action Action { get; set; }

    public override void Execute(DialogSystem currentsystem)
    {
        if (this.Action != null)
        {
            this.Action();
        }
        currentsystem.DoNextAction();
    }
}
public class DialogScriptedAction : DialogAction
{
    public DialogScriptedAction(string action)
    {
        this.Action = action;
    }

    public string Action { get; set; }

    public override void Execute(DialogSystem currentsystem)
    {
        if (this.Action != null)
        {
            // Uses SendMessage's default options, unlike the choice callbacks, so Unity reports an
            // error when LevelScript has no receiver for the name.
            LevelScript.Instance.SendMessage(this.Action, currentsystem);
        }
        currentsystem.DoNextAction();
    }
}
public class DialogActionText : DialogAction
{
    public float DelayPerCharacters;
    public string Text;
    public string SpeakerIcon;
    public IconPos Position;

    public DialogActionText(string speakerIcon, string text, IconPos position, float delayPerCharacters = 0.03f)
    {
        this.DelayPerCharacters = delayPerCharacters;
        this.Text = text;
        this.SpeakerIcon = speakerIcon;
        this.Position = position;
    }

    /// <summary>
    /// Does not call DoNextAction; the step ends when Update sees a click after the typing
    /// coroutine sets WaitingForInput.
    /// </summary>
    public override void Execute(DialogSystem currentsystem)
    {
        currentsystem.SetSpeaker(this.Position, this.SpeakerIcon);
        currentsystem.DisplayText(this.Text, this.DelayPerCharacters);
    }
}

public class DialogPlaySound : DialogAction
{
    public DialogPlaySound(string manager, string clip, float volume = 1f)
    {
        this.Manager = manager;
        this.Clip = clip;
        this.Volume = volume;
    }

    public string Manager { get; set; }
    public string Clip { get; set; }
    public float Volume { get; set; }

    public override void Execute(DialogSystem currentsystem)
    {
        SoundManager.Instance.GetManager(this.Manager).PlayClip(this.Clip, this.Volume);
        currentsystem.DoNextAction();
    }
}
