/*
 * Base MonoBehaviour for a challenge's life cycle. StartChallenge hides the game menu, resets
 * equipped items and starts the challenge either at once or after a two-second loading animation,
 * in both cases calling the virtual InternalStartChallenge hook. EndChallenge reports the outcome
 * through the OnFinished event and ChallengeObserver, and brings the game menu back outside quest
 * levels. On a loss it first locks all input, shows the defeat screen and fades in a lose overlay
 * placed according to the combat challenge type. It also registers a replay handler on LevelScript
 * that later lifts that lock.
 */
using UnityEngine;
using System.Collections;

public enum ChallengeOutcome
{
    PLAYER_WIN,
    PLAYER_FLEE,
    PLAYER_LOSS,
    PLAYER_TRIBUTE
}

public delegate void ChallengeFinishedDelegate(Challenge source, ChallengeOutcome outcome);
public class Challenge : MonoBehaviour
{
    public event ChallengeFinishedDelegate OnFinished;
    public bool inputEnabled = true;
    /// <summary>
    /// Public wrapper over the equally public inputEnabled field, so writing either one has the
    /// same effect.
    /// </summary>
    public bool InputEnabled {
        get {
            return inputEnabled;
        }
        set {
            inputEnabled = value;
        }
    }

    /// <summary>
    /// False while input is switched off or while the TutorialBox singleton is displaying, so a
    /// tutorial popup blocks challenge input without touching InputEnabled.
    /// </summary>
    public bool CanDoInput {
        get {
            if (!InputEnabled)
                return false;
            if (InstancedMonoBehaviour<TutorialBox>.Instance.Displaying)
                return false;
            return true;
        }
    }
    protected int experienceReward;
    public bool CanFlee;

    /// <summary>
    /// Set true by EndChallenge for every outcome except PLAYER_LOSS; a lost challenge keeps its
    /// previous value.
    /// </summary>
    [HideInInspector]
    public bool HasBeenCompleted;
    /// <summary>
    /// True from StartChallenge, including during the loading delay, until EndChallenge clears it.
    /// </summary>
    [HideInInspector]
    public bool IsStarted;
    [HideInInspector]
    public Adventure StartedFromAdventure;
    [HideInInspector]
    public ChallengeGUI Gui;
    public Camera Camera;
    public Camera ViewportCamera;

    private void InvokeOnFinished(ChallengeOutcome outcome) {
        if (OnFinished != null) {
            OnFinished(this, outcome);
        }
    }

    /// <summary>
    /// Takes the first ChallengeGUI found in the scene and keeps the challenge camera off until
    /// StartChallenge turns it on.
    /// </summary>
    void Start() {
        Gui = FindObjectOfType<ChallengeGUI>();
        SetCameraEnabled(false);
    }

    /// <summary>
    /// With instant true the hook runs at once, the camera is enabled and ChallengeObserver is told
    /// with beforeInitialization true, which also clears its executed-ability log. Otherwise
    /// IsStarted is set before the delay and LoadingChallenge runs as a coroutine; that path
    /// neither enables the camera nor notifies ChallengeObserver, and only calls
    /// midLoadingScreenCallback.
    /// </summary>
    public void StartChallenge(bool instant = true, System.Action<Challenge> midLoadingScreenCallback = null, bool isRestart = false) {
        if (InstancedMonoBehaviour<GameMenu>.Instance) {
            InstancedMonoBehaviour<GameMenu>.Instance.ChallengeHide();
        }
        // Equipped items are reset before every start, including a restart triggered from the
        // replay button.
        if (InstancedMonoBehaviour<PlayerInventory>.Instance) {
            InstancedMonoBehaviour<PlayerInventory>.Instance.ResetEquippedItems();
        }
        if (!instant) {
            IsStarted = true;
            StartCoroutine(LoadingChallenge(midLoadingScreenCallback, isRestart));
        }
        else {
            IsStarted = true;
            InternalStartChallenge(isRestart);
            IsStarted = true;
            SetCameraEnabled(true);
            InstancedMonoBehaviour<ChallengeObserver>.Instance.OnStarted(this, true);
        }
    }

    /// <summary>
    /// Plays the loading animation and waits two seconds of scaled game time. It then runs
    /// InternalStartChallenge and the optional callback, so the callback runs after the hook.
    /// </summary>
    IEnumerator LoadingChallenge(System.Action<Challenge> midLoadingScreenCallback, bool isRestart = false) {
        InstancedMonoBehaviour<ComicCamera>.Instance.CombatChallengeLoadingScreen.GetComponent<Animation>().Play("ChallengeAnimation");
        yield return new WaitForSeconds(2f);
        InternalStartChallenge(isRestart);
        IsStarted = true;
        if (midLoadingScreenCallback != null) {
            midLoadingScreenCallback(this);
        }
    }

    /// <summary>
    /// Override point for subclass setup; replayPressed passes isRestart as true.
    /// </summary>
    protected virtual void InternalStartChallenge(bool isRestart) {
        
    }
    /// <summary>
    /// All work happens before the single trailing yield, so the whole method completes on the
    /// coroutine's first step.
    /// </summary>
    public virtual IEnumerator EndChallenge(ChallengeOutcome outcome) {
        // Input is locked for any loss, whichever screen branch follows; the replay handlers
        // registered below unlock it.
        if (outcome == ChallengeOutcome.PLAYER_LOSS) {
            //begin the sequence that allows the user a replay
            InstancedMonoBehaviour<ComicInputHandler>.Instance.Lock(ComicInputHandler.LockType.ALL);

            //try to cast to UpdatedCombatChallenge to decide what kind of Game Over Screen we should show
            UpdatedCombatChallenge c = this as UpdatedCombatChallenge;
            if (c != null) {
                // Adventure losses centre the overlay on the comic camera and register
                // replayPressedAdventure, which returns to adventure play instead of restarting.
                if (c.CombatChallengeType == UpdatedCombatChallenge.ECombatChallengeType.ADVENTURE) {
                    InstancedMonoBehaviour<LevelScript>.Instance.AdventureCombatLoseOverlay.transform.position = InstancedMonoBehaviour<ComicCamera>.Instance.transform.position;
                    InstancedMonoBehaviour<DefeatScreen>.Instance.Show();
                    //begin showing the loss sequence
                    InstancedMonoBehaviour<LevelScript>.Instance.ReplayButtonDisplayTime = Time.time;
                    InstancedMonoBehaviour<LevelScript>.Instance.ReplayButtonPressed = new System.Action(replayPressedAdventure);
                    // Alpha is set to zero first so FadeIn starts from a transparent overlay.
                    InstancedMonoBehaviour<LevelScript>.Instance.AdventureCombatLoseOverlay.GetComponent<Renderer>().material.color = new Color(1f, 1f, 1f, 0);
                    InstancedMonoBehaviour<LevelScript>.Instance.AdventureCombatLoseOverlay.FadeIn();
                    var blackBox = InstancedMonoBehaviour<LevelScript>.Instance.AdventureCombatLoseOverlay.transform.FindChild("Black Box");
                    if (blackBox != null) {
                        blackBox.gameObject.SetActive(true);
                    }
                    // The challenge object is deactivated here, but the statements up to the yield
                    // still run in this same step, so the finish notifications below are still
                    // sent.
                    this.gameObject.SetActive(false);
                }
                else if (c.CombatChallengeType == UpdatedCombatChallenge.ECombatChallengeType.NEW_COMIC) {
                    // New-comic losses copy position and world scale from the object the camera's
                    // aspect-ratio component forces to.
                    ForceAspectRatioAndLocks cameraAspectRatio = Camera.GetComponent<ForceAspectRatioAndLocks>();
                    InstancedMonoBehaviour<LevelScript>.Instance.AdventureCombatLoseOverlay.transform.position = cameraAspectRatio.ForceAspectTo.transform.position;

                    InstancedMonoBehaviour<LevelScript>.Instance.AdventureCombatLoseOverlay.transform.localScale = cameraAspectRatio.ForceAspectTo.transform.lossyScale;
                    InstancedMonoBehaviour<DefeatScreen>.Instance.Show();
                    InstancedMonoBehaviour<LevelScript>.Instance.ReplayButtonDisplayTime = Time.time;
                    InstancedMonoBehaviour<LevelScript>.Instance.ReplayButtonPressed = new System.Action(replayPressed);
                    InstancedMonoBehaviour<LevelScript>.Instance.AdventureCombatLoseOverlay.GetComponent<Renderer>().material.color = new Color(1f, 1f, 1f, 0);
                    InstancedMonoBehaviour<LevelScript>.Instance.AdventureCombatLoseOverlay.FadeIn();
                }
                else if (c.CombatChallengeType == UpdatedCombatChallenge.ECombatChallengeType.QUEST) {
                }
                else {
                    // Remaining combat types place the overlay at a fixed offset from the camera's
                    // top-left lock object.
                    CameraLockObject AssociatedCameraLockObject = Camera.GetComponent<CameraLock>().TopLeftLock;
                    InstancedMonoBehaviour<LevelScript>.Instance.AdventureCombatLoseOverlay.transform.position = AssociatedCameraLockObject.transform.position + new Vector3(5f, -2.5f);
                    InstancedMonoBehaviour<DefeatScreen>.Instance.Show();
                    //begin showing the loss sequence
                    InstancedMonoBehaviour<LevelScript>.Instance.ReplayButtonDisplayTime = Time.time;
                    InstancedMonoBehaviour<LevelScript>.Instance.ReplayButtonPressed = new System.Action(replayPressed);
                    InstancedMonoBehaviour<LevelScript>.Instance.AdventureCombatLoseOverlay.GetComponent<Renderer>().material.color = new Color(1f, 1f, 1f, 0);
                    InstancedMonoBehaviour<LevelScript>.Instance.AdventureCombatLoseOverlay.FadeIn(() => {
                    });
                }
            }



            // Unlike the other branch, a loss neither sets HasBeenCompleted nor removes used
            // equipped items. OnFinished subscribers then run before ChallengeObserver's Ended
            // listeners.
            IsStarted = false;
            InvokeOnFinished(outcome);
            InstancedMonoBehaviour<ChallengeObserver>.Instance.OnEnded(this, outcome);
            // The game menu comes back only when the scene has no QuestLevelScript.
            if (InstancedMonoBehaviour<GameMenu>.Instance && FindObjectOfType<QuestLevelScript>() == null) {
                InstancedMonoBehaviour<GameMenu>.Instance.ChallengeShow();
            }
            yield return null;

        }
        else {

            HasBeenCompleted = true;
            if (InstancedMonoBehaviour<PlayerInventory>.Instance) {
                InstancedMonoBehaviour<PlayerInventory>.Instance.RemovedUsedEquippedItems();
            }
            IsStarted = false;
            InvokeOnFinished(outcome);            
            InstancedMonoBehaviour<ChallengeObserver>.Instance.OnEnded(this, outcome);
            if (InstancedMonoBehaviour<GameMenu>.Instance && FindObjectOfType<QuestLevelScript>() == null) {
                InstancedMonoBehaviour<GameMenu>.Instance.ChallengeShow();
            }
            yield return null;

        }


    }

    /// <summary>
    /// Leaves the challenge without restarting. It makes the blackout fully opaque and then fades
    /// it out, hides the border, the defeat screen and the overlay's black box, clears the
    /// registered handler, and lifts both the ALL lock and the adventure movement lock.
    /// </summary>
    protected virtual void replayPressedAdventure() {
        InstancedMonoBehaviour<LevelScript>.Instance.AdventureModeChallengeBlackout.GetComponent<Renderer>().material.color = new Color(1, 1, 1, 1);
        InstancedMonoBehaviour<LevelScript>.Instance.AdventureModeChallengeBlackout.FadeOut();

        //turn off the combat plane border
        InstancedMonoBehaviour<LevelScript>.Instance.AdventureModeChallengeBorder.SetActive(false);

        InstancedMonoBehaviour<LevelScript>.Instance.ReplayButtonPressed = null;
        InstancedMonoBehaviour<DefeatScreen>.Instance.Hide();
        InstancedMonoBehaviour<ComicInputHandler>.Instance.Unlock(ComicInputHandler.LockType.ALL);
        InstancedMonoBehaviour<LevelScript>.Instance.AdventureCombatLoseOverlay.FadeOut(null, 100);
        var blackBox = InstancedMonoBehaviour<LevelScript>.Instance.AdventureCombatLoseOverlay.transform.FindChild("Black Box");
        if (blackBox != null) {
            blackBox.gameObject.SetActive(false);
        }
        InstancedMonoBehaviour<ComicInputHandler>.Instance.Unlock(ComicInputHandler.LockType.ADVENTURE_MOVEMENT);
    }

    /// <summary>
    /// Restarts instantly with isRestart true, then clears the handler, hides the defeat screen,
    /// unlocks input and fades the overlay out.
    /// </summary>
    protected virtual void replayPressed() {
        StartChallenge(true, null, true);
        InstancedMonoBehaviour<LevelScript>.Instance.ReplayButtonPressed = null;
        InstancedMonoBehaviour<DefeatScreen>.Instance.Hide();
        InstancedMonoBehaviour<ComicInputHandler>.Instance.Unlock(ComicInputHandler.LockType.ALL);
        InstancedMonoBehaviour<LevelScript>.Instance.AdventureCombatLoseOverlay.FadeOut();
    }

    /// <summary>
    /// Returns null when no active GameObject has that name or the object found has no Challenge
    /// component.
    /// </summary>
    public static Challenge GetChallengeByName(string name) {
        Challenge result = null;
        GameObject go = GameObject.Find(name);
        if (go != null) {
            result = go.GetComponent<Challenge>();
        }
        return result;
    }

    public virtual void TryFlee() {
        
    }

    /// <summary>
    /// Direct cast: returns null when Gui is null and throws InvalidCastException when Gui is not a
    /// T.
    /// </summary>
    public T GetGUI<T>() where T : ChallengeGUI {
        return (T)Gui;
    }

    public void SetCameraEnabled(bool b) {
		this.Camera.enabled = b;
    }
}
