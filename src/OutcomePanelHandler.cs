/*
 * Applies a challenge outcome to a results screen. HandleOutcome stores the outcome, then may
 * forward itself by SendMessage to a named method on the LevelScript instance, and stops there
 * when HandleMethodHandlesAll is set. Otherwise, adventure mode hands the handler to
 * LevelScript.FadeOutAdventureOverlay. In any other case it switches on the objects listed for a
 * win or a flee and fades in the matching summary panel against the ActionWheel instance.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class OutcomePanelHandler
{
    public GameObject OutcomeWin;
    public GameObject OutcomeFlee;
    public List<GameObject> ActivateOnWin;
    public List<GameObject> ActivateOnFlee;
	public bool HandleMethodHandlesAll = true;
	public string HandleMethod;
    public ChallengeOutcome Outcome;
    public bool IsAdventureMode;

    public void HandleOutcome(ChallengeOutcome outcome, bool canBeMethodHandler = true)
    {
        this.Outcome = outcome;

        // Passing false for canBeMethodHandler skips the forwarding, so the built-in handling
        // below runs even when HandleMethod is set.
        if (this.HandleMethod != string.Empty && canBeMethodHandler)
        {
            // DontRequireReceiver means a method name that LevelScript does not have is ignored
            // instead of raising an error, and the default handling then runs only if
            // HandleMethodHandlesAll is false.
            InstancedMonoBehaviour<LevelScript>.Instance.SendMessage(HandleMethod, this, SendMessageOptions.DontRequireReceiver);

            if (HandleMethodHandlesAll)
            {
                return;
            }
        }

        // Adventure mode returns right after the overlay fade, so neither the activation lists nor
        // the summary panels are touched.
        if (IsAdventureMode)
        {
            LevelScript.FadeOutAdventureOverlay(this);
            return;
        }

        // Activate objects.
        if (outcome == ChallengeOutcome.PLAYER_WIN)
        {
            // Null or destroyed list entries are skipped by Unity's object truth test rather than
            // throwing.
            foreach (GameObject winActivateObject in this.ActivateOnWin)
            {
                if (winActivateObject) winActivateObject.SetActive(true);
            }
        }

        if (outcome == ChallengeOutcome.PLAYER_FLEE)
        {
            foreach (GameObject fleeActivateObject in this.ActivateOnFlee)
            {
                if (fleeActivateObject) fleeActivateObject.SetActive(true);
            }
        }

        // Present summary.
        if (outcome == ChallengeOutcome.PLAYER_WIN && this.OutcomeWin != null)
        {
            this.OutcomeWin.FadeIn(InstancedMonoBehaviour<ActionWheel>.Instance);
        }

        if (outcome == ChallengeOutcome.PLAYER_FLEE && this.OutcomeFlee != null)
        {
            this.OutcomeFlee.FadeIn(InstancedMonoBehaviour<ActionWheel>.Instance);
        }
    }
}
