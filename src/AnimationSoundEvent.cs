/*
 * Lets an animation event play the parent challenge entity's move sound, and does nothing when the
 * entity or the sound is missing.
 */
using UnityEngine;

public class AnimationSoundEvent : MonoBehaviour {
	private UpdatedCombatChallengeEntity challengeEnt;

	void OnEnable() {
		challengeEnt = GetComponentInParent<UpdatedCombatChallengeEntity>();
	}

	public void TriggerEvent() {
		if(challengeEnt == null) {
			return;
		}
		if(challengeEnt.OnMoveSound == null) {
			return;
		}
		challengeEnt.OnMoveSound.Play();
	}

}
