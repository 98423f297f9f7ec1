/*
 * Plays an entity's sounds through named SoundManager channels: the running sound on RUNNING,
 * attack sounds on SPELL and hit sounds on HIT. Clip names come from the public fields, and random
 * picks use UnityEngine.Random.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityRandom = UnityEngine.Random;

public class CombatChallengeEntitySoundData : MonoBehaviour
{
    public string RunningSound;
	public List<string> AttackSounds;
    public List<string> HitSounds;

    public void PlayRunningSound()
    {
        // Only the empty string is skipped. A null name is passed on to PlayClip.
        if (RunningSound == string.Empty)
        {
            return;
        }

        var runningSoundManager = InstancedMonoBehaviour<SoundManager>.Instance.GetManager("RUNNING");
        runningSoundManager.PlayClip(RunningSound);
    }

    public void StopRunningSound()
    {
        var runningSoundManager = InstancedMonoBehaviour<SoundManager>.Instance.GetManager("RUNNING");
        runningSoundManager.Stop();
    }

	//To play attack sound with proper index
	public void PlayAttackSound(int index){
		// An index past the end of the list plays nothing.
		if(index >= AttackSounds.Count) return;
		var attackSound = InstancedMonoBehaviour<SoundManager>.Instance.GetManager("SPELL");
		attackSound.PlayClip(AttackSounds[index]);
	}

    public void PlayRandomAttackSound()
    {
        if (AttackSounds.Count == 0)
        {
            return;
        }

        var attackSound = InstancedMonoBehaviour<SoundManager>.Instance.GetManager("SPELL");

        // With only a default case, every entity name takes the random path.
        switch (name)
        {
            default:
                // Range with int arguments excludes the maximum, so any index from 0 to Count - 1
                // can be picked.
                string randomSpellSound = AttackSounds[UnityRandom.Range(0, AttackSounds.Count)];
                attackSound.PlayClip(randomSpellSound);
                break;
        }
    }

    public void PlayRandomHitSound()
    {
        if (HitSounds.Count == 0)
        {
            return;
        }

        var hitSound = InstancedMonoBehaviour<SoundManager>.Instance.GetManager("HIT");
        string randomHitSound = HitSounds[UnityRandom.Range(0, HitSounds.Count)];
		hitSound.PlayClip(randomHitSound, 0.5f);
    }
}
