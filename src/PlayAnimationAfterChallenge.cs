/*
 * Once triggered, waits for one combat challenge to end. Unless the player lost, it then plays an
 * animation and switches sets of objects off and on. DoAction locates the challenge and subscribes
 * ChallengeEnded to the observer's event, and the handler filters for that challenge.
 */
using System.Collections.Generic;
using UnityEngine;

public class PlayAnimationAfterChallenge : GenericTriggerAction
{
	public GameObject challengeParent;

	public Animation anim;

	public AnimationClip animationToPlay;

	private UpdatedCombatChallengeCh4 challenge;

	public List<GameObject> ObjectsToDesactivate;

	public List<GameObject> ObjectsToActivate;

	public override void DoAction(TriggerBase b)
	{
		// GetComponentInChildren also checks challengeParent itself before its children. If
		// nothing is found there, this object is tried next.
		challenge = challengeParent.GetComponentInChildren<UpdatedCombatChallengeCh4>();
		if (challenge == null)
		{
			challenge = GetComponent<UpdatedCombatChallengeCh4>();
		}
		if (challenge != null)
		{
			InstancedMonoBehaviour<ChallengeObserver>.Instance.EndedPostClearedScreen += ChallengeEnded;
		}
	}

	private void ChallengeEnded(Challenge endedChallenge, ChallengeOutcome outcome)
	{
		if (endedChallenge == challenge && outcome != ChallengeOutcome.PLAYER_LOSS)
		{
			if (anim != null && animationToPlay != null)
			{
				anim.Play(animationToPlay.name);
				// Also makes the played clip the component's default clip.
				anim.GetComponent<Animation>().clip = animationToPlay;
			}
			foreach (GameObject objectToDeactivate in ObjectsToDesactivate)
			{
				objectToDeactivate.SetActive(false);
			}
			foreach (GameObject objectToActivate in ObjectsToActivate)
			{
				objectToActivate.SetActive(true);
			}
		}
		// Runs for every ended challenge, including losses and challenges other than this one.
		InstancedMonoBehaviour<SceneSaveState>.Instance.SaveState();
	}
}
