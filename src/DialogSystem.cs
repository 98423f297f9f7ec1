/*
 * Runs the dialog box as a singleton MonoBehaviour that holds named dialog trees and plays one
 * tree at a time, step by step. A start call resolves locks, sets currentActionIndex to -1, shows
 * the widgets and calls DoNextAction. That call executes the next action or, past the end, hides
 * the box and calls onFinished. Text actions type out through the displayText coroutine, and
 * Update turns Space or a left click into GoNext, which first finishes the typing and then, once
 * WaitingForInput is set, advances. usedLocks records started trees by KeyLock, so a locked tree
 * can fall back to its BackupKey tree.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DialogSystem : InstancedMonoBehaviour<DialogSystem>
{
    /// <summary>
    /// Filled in the constructor; its keys are the names StartDialogTree(string) looks up, and
    /// Dictionary.Add would throw on a repeated key.
    /// </summary>
    public Dictionary<string, DialogTree> DialogTrees;

    public UILabel TextLabel;

    public UISprite Background;

    public UI2DSprite TalkerLeft;
    public UI2DSprite TalkerRight;

    /// <summary>
    /// KeyLock values of trees already started; this class only adds to it.
    /// </summary>
    public List<string> usedLocks;

    public UISprite SpeechMarkerLeft;
    public UISprite SpeechMarkerRight;

    /// <summary>
    /// Set by a click in Update; displayText reads it to skip to the full line, and Update reads it
    /// together with WaitingForInput to advance.
    /// </summary>
    public bool GoNext;

    public bool IsShown;

    private float currentStartTime;

    public bool WaitingForInput;

    /// <summary>
    /// Index into currentTree.Dialogs of the running action; start calls set it to -1 so the first
    /// DoNextAction reaches 0.
    /// </summary>
    private int currentActionIndex;

    private DialogTree currentTree;

    private Action onFinished;

    public DialogSystem()
    {
        var list = new Dictionary<string, DialogTree>();

        list.Add("Debug", Dialogs.CrystalDialog01);

        //Tutorial
        list.Add("Igor_AttackIntro", Dialogs.Igor_AttackIntro);
        list.Add("Igor_AvoidIntro", Dialogs.Igor_AvoidIntro);
        list.Add("Igor_TapIntro", Dialogs.Igor_TapIntro);
        list.Add("Igor_AvoidIntro2", Dialogs.Igor_AvoidIntro2);
        list.Add("Igor_StunFleeIntro", Dialogs.Igor_StunFleeIntro);
        list.Add("Igor_IfAttacked", Dialogs.Igor_IfAttack);

        //locked door dialog.
        var Door01Locked = new DialogTree("Door01Locked", "Door01LockedAgain"
            , new DialogActionText(DialogIcons.TLOB_SAD, "I think the door is locked.", IconPos.LEFT, 0.03f)
            , new DialogActionText(DialogIcons.NATE_DETERMINED_ANGRY, "Locked? What do you mean locked?", IconPos.RIGHT, 0.03f)
            , new DialogActionText(DialogIcons.TLOB_LAUGH, "I think we need to find a key for\nthat keypad, Nate", IconPos.LEFT, 0.03f)
            , new DialogActionText(DialogIcons.NATE_SMUG, "What? No, step back, let me\nhandle this.", IconPos.RIGHT, 0.03f)
            , new DialogActionClearSpeaker(true, true)
            , new DialogCustomAction(() => LAHelpers.ExecuteIn(1, () => InstancedMonoBehaviour<ComicCamera>.Instance.CameraShake(0.5f, 0.1f)))
            , new DialogActionText(DialogIcons.NATE_CHARGE, "Arrrrrrrrrrhh!!!!\n<Nate slams into the door>", IconPos.LEFT, 0.03f)
            , new DialogActionText(DialogIcons.NATE_DETERMINED_POSITIVE, "Uhmf!", IconPos.LEFT, 0.03f)
            , new DialogActionText(DialogIcons.TLOB_LAUGH, "Nate, lets find the key", IconPos.RIGHT, 0.03f)
        );
        // Door01Locked plays once: its KeyLock is recorded on first play, so a later
        // StartDialogTree("Door01Locked") finds it locked and plays the BackupKey tree
        // "Door01LockedAgain" instead.
        list.Add("Door01Locked", Door01Locked);

        // A KeyLock equal to string.Empty is never recorded in usedLocks, so this tree plays every
        // time it is asked for.
        var Door01LockedAgain = new DialogTree(string.Empty, new DialogActionText(DialogIcons.TLOB_SAD, "Nate, we need to find the key", IconPos.LEFT, 0.03f));
        list.Add("Door01LockedAgain", Door01LockedAgain);

        var KeypadLockedNoKey = new DialogTree(string.Empty, new DialogActionText(DialogIcons.TLOB_SAD, "I think we need a key for this", IconPos.LEFT, 0.03f));
        list.Add("KeypadLockedNoKey", KeypadLockedNoKey);

        // Tutorial
        var Adv1_Lizard_Block = new DialogTree("Adv1_Lizard_Block"
            , new DialogActionText(DialogIcons.TLOB_SAD, "Uh, Nate, that lizard is in our\nway", IconPos.LEFT, 0.03f)
            , new DialogActionText(DialogIcons.NATE_SMUG, "Well, yeah! Obviously!", IconPos.RIGHT, 0.03f));
        list.Add("Adv1_Lizard_Block", Adv1_Lizard_Block);

        var AttackIntroduction = new DialogTree(
            "AttackIntroduction"
            , new DialogActionText(DialogIcons.NATE_DETERMINED_POSITIVE, "Dont worry Tlob, I've got\nthis under control!", IconPos.LEFT, 0.03f)
            , new DialogActionText(DialogIcons.TLOB_BLUSHNG, "Sure thing!", IconPos.RIGHT, 0.03f)
        );
        list.Add("AttackIntroduction", AttackIntroduction);

        var DefendIntroduction = new DialogTree(
            "DefendIntroduction"
            , new DialogActionText(DialogIcons.TLOB_SAD, "Uhh, Nate, I think you should be careful.", IconPos.RIGHT, 0.03f)
            , new DialogActionText(DialogIcons.NATE_AGREE, "Gotcha!", IconPos.LEFT, 0.03f)
            , new DialogActionClearSpeaker(true, false)
            , new DialogActionText(DialogIcons.TLOB_SAD, "Nate, I'm serious, dont let nit hit you!\nIts dangerous!", IconPos.RIGHT, 0.03f)
            , new DialogActionText(DialogIcons.TLOB_HAPPY, "I think if you do it right, you can stun\nit and we can get outta here!", IconPos.RIGHT, 0.03f)
        );
        list.Add("DefendIntroduction", DefendIntroduction);

        var FleeIntroduction = new DialogTree(
            "FleeIntroduction"
            , new DialogActionText(DialogIcons.TLOB_HAPPY, "Yes! Exactly! This is our chance.\nLets go, Nate!", IconPos.LEFT, 0.03f)
            , new DialogActionText(DialogIcons.NATE_SMUG, "Told you i could do it, Tlob", IconPos.LEFT, 0.03f)
            , new DialogActionClearSpeaker(false, true)
            , new DialogActionText(DialogIcons.TLOB_SAD, "...", IconPos.LEFT, 0.03f)
            , new DialogActionText(DialogIcons.TLOB_HAPPY, "Lets just get out of here", IconPos.LEFT, 0.03f)
        );
        list.Add("FleeIntroduction", FleeIntroduction);

        DialogTrees = list;
        this.usedLocks = new List<string>();
    }

    private void Awake()
    {
        SetInstance(this);
    }

    private void Update()
    {
        //Dont check if we arent' activated. 
        if (this.currentTree == null)
        {
            return;
        }

        // Advancing is checked before this frame's click is read, so a press sets GoNext and the
        // next Update acts on it.
        if (this.WaitingForInput && GoNext)
        {
            DoNextAction();
        }

        if (Input.GetKeyDown(KeyCode.Space) || Input.GetMouseButtonDown(0))
        {
            // Presses within 0.1 seconds of the tree's start are ignored, so a press at the moment
            // the tree starts does not skip its first line.
            if (Time.time >= this.currentStartTime + 0.1f)
            {
                GoNext = true;
            }
        }
    }

    /// <summary>
    /// Also resets both portraits to the empty sprite, so any Show, including the one after a
    /// choice, clears the speakers until the next text action sets one.
    /// </summary>
    public void Show()
    {
        gameObject.SetActive(true);

        // Language ID "CH" gets size 70 with the content clamped to the label; every other
        // language uses size 90 and lets the label resize.
        if (LocalizationData.CurrentLanguageData.ID == "CH")
        {
            TextLabel.overflowMethod = UILabel.Overflow.ClampContent;
            TextLabel.fontSize = 70;
        }
        else
        {
            TextLabel.overflowMethod = UILabel.Overflow.ResizeFreely;
            TextLabel.fontSize = 90;
        }

        Background.enabled = true;
        TextLabel.enabled = true;
        TalkerLeft.enabled = true;
        TalkerRight.enabled = true;
        SpeechMarkerLeft.enabled = false;
        SpeechMarkerRight.enabled = false;

        TalkerRight.sprite2D = DialogSpeakerPortraitDatabase.Empty.Sprite;
        TalkerLeft.sprite2D = DialogSpeakerPortraitDatabase.Empty.Sprite;
        Debug.Log(TalkerRight.sprite2D.bounds);
        this.IsShown = true;
        this.GetComponent<Collider>().enabled = true;

    }
    /// <summary>
    /// Same as Hide except that IsShown stays true, so the dialog still counts as running while a
    /// choice menu is up.
    /// </summary>
    public void TemporaryHide()
    {
        TalkerLeft.enabled = false;
        Background.enabled = false;
        TextLabel.enabled = false;
        TalkerRight.enabled = false;
        SpeechMarkerLeft.enabled = false;
        SpeechMarkerRight.enabled = false;
        this.GetComponent<Collider>().enabled = false;
    }

    public void Hide()
    {
        TalkerLeft.enabled = false;
        Background.enabled = false;
        TextLabel.enabled = false;
        TalkerRight.enabled = false;
        SpeechMarkerLeft.enabled = false;
        SpeechMarkerRight.enabled = false;
        this.IsShown = false;
        this.GetComponent<Collider>().enabled = false;
    }

    /// <summary>
    /// onFinished is stored even when treeName is unknown; in that case nothing plays and it is not
    /// called.
    /// </summary>
    public void StartDialogTree(string treeName, Action onFinished = null)
    {
        this.GoNext = false;
        this.onFinished = onFinished;
        if (this.DialogTrees.ContainsKey(treeName))
        {
            // Passes the tree named by BackupKey as the fallback; GetTree returns null for a null
            // or unknown key.
            this.StartDialogTree(this.GetTree(treeName), this.GetTree(this.GetTree(treeName).BackupKey), onFinished);
        }
    }

    public DialogTree GetTree(string key)
    {
        return key != null && this.DialogTrees.ContainsKey(key) ? this.DialogTrees[key] : null;
    }

    public void StartDialogTree(DialogTree tree, DialogTree ifFirstLocked = null, Action onFinished = null)
    {
        // If the lock is used and there is no fallback tree, the next call returns at its null
        // check, so nothing is shown and onFinished is not called.
        if (IsDialogLocked(tree))
        {
            StartDialogTree(ifFirstLocked, onFinished);
        }
        else
        {
            StartDialogTree(tree, onFinished);
        }
    }
    public void StartDialogTree(DialogTree tree, Action onFinished)
    {
        if (tree == null)
        {
            return;
        }

        this.GoNext = false;
        this.onFinished = onFinished;

        // Some dialog cant be played twice, so we keep track of what we play in this
        if (tree.KeyLock != string.Empty)
        {
            // Reached with an unused lock when called through the locked check; a direct call with
            // a used lock returns without showing anything.
            if (this.usedLocks.Contains(tree.KeyLock))
            {
                return;
            }
            else
            {
                this.usedLocks.Add(tree.KeyLock);
            }
        }

        this.currentActionIndex = -1;
        this.Show();
        this.currentTree = tree;
        this.currentStartTime = Time.time;
        this.DoNextAction();
    }

    /// <summary>
    /// Builds a one-off tree from the given entries and plays it without consulting usedLocks, so
    /// it can repeat. Each entry becomes a scripted action, a choice (Text starting with '#'), or a
    /// text line with an optional clear before it.
    /// </summary>
    public void StartDialogTree(List<TriggerActionDisplayDialog.DialogEntry> dialogEntries, float startDelay = 0)
    {
        this.gameObject.SetActive(true);
        DialogTree tree = new DialogTree("dasdsadsa");

        foreach (var item in dialogEntries)
        {
            // Scripted entries are tested first, so only non-scripted entries need a non-empty
            // Text for the Text[0] test.
            if (item.ScriptedEvent)
            {
                tree.Dialogs.Add(new DialogScriptedAction(item.Text));
            }
            else if (item.Text[0] == '#')
            {
                tree.Dialogs.Add(new DialogActionDialogChoice(item.Text));
            }
            else
            {
                // The clear runs before the text action, so the chosen sides are emptied first;
                // text lines use the default 0.03 seconds per character.
                if (item.ClearRight || item.ClearLeft)
                {
                    tree.Dialogs.Add(new DialogActionClearSpeaker(item.ClearLeft, item.ClearRight));
                }
                tree.Dialogs.Add(new DialogActionText(item.SpeakerIcon, item.Text, item.Left ? IconPos.LEFT : IconPos.RIGHT));
            }
        }
        if (startDelay > 0)
        {
            // IsShown turns true at once, so the dialog counts as shown during startDelay even
            // though the widgets appear only when the delayed start runs.
            this.IsShown = true;
            LAHelpers.ExecuteIn(startDelay, () =>
            {
                GoNext = false;
                // This path has no completion callback; any stored onFinished is dropped.
                this.onFinished = null;
                this.currentActionIndex = -1;
                this.Show();
                this.currentTree = tree;
                this.currentStartTime = Time.time;
                this.DoNextAction();
            });
        }
        else
        {
            GoNext = false;
            this.onFinished = null;
            this.currentActionIndex = -1;
            this.Show();
            this.currentTree = tree;
            this.currentStartTime = Time.time;
            this.DoNextAction();
        }
    }

    public void SetSpeaker(IconPos pos, string icon)
    {
        // An empty or unknown icon resets the portrait of the side given and turns both markers off.
        if (icon == DialogIcons.EMPTY || DialogSpeakerPortraitDatabase.GetSprite(icon) == null)
        {
            SpeechMarkerLeft.enabled = false;
            SpeechMarkerRight.enabled = false;
            (pos == IconPos.LEFT ? this.TalkerLeft : this.TalkerRight).sprite2D = DialogSpeakerPortraitDatabase.Empty.Sprite;
            return;
        }

        // The speaking side's marker is turned on and the other turned off. Example:
        // OffsetTowardsCenter 40 places the right portrait at x = 574 - 40 = 534, and the left
        // branch mirrors that at -534; both sit at y -185.
        if (pos == IconPos.RIGHT)
        {
            this.SpeechMarkerLeft.enabled = false;
            this.SpeechMarkerRight.enabled = true;
            var entry = DialogSpeakerPortraitDatabase.GetSprite(icon);
            this.TalkerRight.sprite2D = entry.Sprite;
            this.TalkerRight.MakePixelPerfect();
            this.TalkerRight.transform.localPosition = new Vector3(574 - entry.OffsetTowardsCenter, -185, 0);
            this.TalkerRight.transform.localScale *= 2;
        }
        if (pos == IconPos.LEFT)
        {
            this.SpeechMarkerLeft.enabled = true;
            this.SpeechMarkerRight.enabled = false;
            var entry = DialogSpeakerPortraitDatabase.GetSprite(icon);
            this.TalkerLeft.sprite2D = entry.Sprite;
            this.TalkerLeft.transform.localPosition = new Vector3(-574 + entry.OffsetTowardsCenter, -185, 0);
            this.TalkerLeft.MakePixelPerfect();
            this.TalkerLeft.transform.localScale *= 2;
        }
    }

    public void DisplayText(string text, float delayPerCharacters)
    {
        this.gameObject.SetActive(true);
        text = FixString(text);
        StartCoroutine(this.displayText(text, delayPerCharacters));
    }

    /// <summary>
    /// Greedy word wrap: line breaks become spaces, and each word adds its length plus one to a
    /// running count. With the defaults a count up to 35 keeps the word on the line, and 36 to 40
    /// adds it and ends the line. Example with 10-letter words: counts 11, 22 and 33 stay, the
    /// fourth word reaches 44, breaks the line and restarts at 11. A space stays before each '\n'
    /// and at the end; empty input returns one space.
    /// </summary>
    public static string FixString(string normal, int minCharCountPerLine = 35, int maxCharCountPerLine = 41)
    {
        normal = normal.Replace('\n', ' ');
        string modified = string.Empty;
        string[] substrings = normal.Split(' ');
        int charsOnThisLine = 0;
        for (int i = 0; i < substrings.Length; i++)
        {
            charsOnThisLine += (substrings[i].Length + 1);
            if (substrings[i].Contains(System.Environment.NewLine))
            {
                charsOnThisLine = 0;
                continue;
            }
            if (charsOnThisLine <= minCharCountPerLine)
            {
                modified += substrings[i] + ' ';
            }
            else if (charsOnThisLine >= maxCharCountPerLine)
            {
                // A word that pushes the count to maxCharCountPerLine or past starts a new line,
                // and i-- makes the same word retry there. A single word that long at the start
                // of a line fills that line by itself.
                if (charsOnThisLine == substrings[i].Length + 1)
                {
                    modified += substrings[i] + '\n';
                    charsOnThisLine = 0;
                    continue;
                }
                modified += '\n';
                charsOnThisLine = 0;
                i--;
                continue;
            }
            else if (charsOnThisLine >= minCharCountPerLine && charsOnThisLine <= maxCharCountPerLine)
            {
                modified += substrings[i] + '\n';
                charsOnThisLine = 0;
            }
        }
        return modified;
    }

    /// <summary>
    /// Reveals one more character per delayPerCharacters wait, plays the typing clip on every third
    /// index, and ends with the label holding the full text.
    /// </summary>
    private IEnumerator displayText(string text, float delayPerCharacters)
    {
        this.gameObject.SetActive(true);
        for (int i = 0; i <= text.Length; i++)
        {
            // A click while typing jumps i to the end; the loop then breaks and the whole line is
            // shown.
            if (this.GoNext)
            {
                i = text.Length;
            }
            if (i < text.Length)
            {
                // A bracketed name is revealed in one step: i moves past the matching ']', or to
                // the end of the text if there is none.
                if (text[i] == '[')
                {
                    while (i < text.Length) // Click +Hold shows the target image. The image name is inbetween square brackets
                    {
                        if (text[i] == ']') //Once we have reached the closing "]", we add the parenthesis and display the text
                        {
                            i++;
                            this.TextLabel.text = text.Substring(0, i);   // Display what we have so far.
                            break; // Break only out of the while, not the For-Loop  (Write and it will become clear)
                        }
                        else
                        {
                            //Otherwise go to the next char.
                            i++;
                        }
                    }
                }

                // At i = 0 this shows nothing. For "Hi" the label shows "", then "H", then the
                // full text after the loop, with two waits.
                this.TextLabel.text = text.Substring(0, i);   // Display what we have so far.

                if(i % 3 == 0)
                {
                    SoundManager.Instance.GetManager("TEXT").PlayClip("text_loop",0.25f);
                }
                yield return new WaitForSeconds(delayPerCharacters);
            }
            else
            {
                break;
            }
        }
        this.TextLabel.text = text;
        // Clearing GoNext here keeps the click that skipped the typing from also advancing; a
        // fresh click is needed once WaitingForInput is set.
        this.GoNext = false;
        this.WaitingForInput = true;
    }

    /// <summary>
    /// Immediate actions call back into this method from Execute, so a run of them executes
    /// recursively in one call; currentTree must be non-null here.
    /// </summary>
    public void DoNextAction()
    {
        this.GoNext = false;
        this.WaitingForInput = false;
        this.currentActionIndex++; // Move to next action

        if (this.currentActionIndex >= this.currentTree.Dialogs.Count)
        {
            // currentTree is cleared and the box hidden before onFinished runs, so the callback
            // can start another tree without it being undone.
            this.currentTree = null;    //Dialog done!
            this.Hide();

            if (this.onFinished != null)
            {
                this.onFinished();
            }
        }
        else
        {
            // Execute the current action. 
            this.currentTree.Dialogs[this.currentActionIndex].Execute(this);
        }

    }

    #region KeyLocks

    /// <summary>
    /// Throws KeyNotFoundException for a name not in DialogTrees.
    /// </summary>
    public bool IsDialogLocked(string door01locked)
    {
        return this.usedLocks.Contains(this.DialogTrees[door01locked].KeyLock);
    }
    public bool IsDialogLocked(DialogTree tree)
    {
        return this.usedLocks.Contains(tree.KeyLock);
    }
    #endregion
}
