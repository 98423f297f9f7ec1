/*
 * Runs the cure potion's combat use as a coroutine. It plays the caster's item animation, a sound
 * and a particle effect. It then removes poison and petrify buffs from the first target, refills
 * that target's endurance to its maximum, lowers its stun and refreshes its aura, with waits
 * timing each step.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public partial class BaseCurePotion : Item {
	public override IEnumerator CastChain(ItemAbility itemab, ItemAbilityContext itemAbilityContext)
	{
		UpdatedCombatChallengeEntity target = itemAbilityContext.NewGetTarget(0);
		
		// Both buff references are taken before any wait, so a buff the target gains during the
		// animation is not removed by this use.
		PoisonousAttackBuff poisoned = target.GetBuff<PoisonousAttackBuff>();
		PetrifyAttackBuff petrified = target.GetBuff<PetrifyAttackBuff>();
		
		UpdatedCombatChallengeEntity caster = itemAbilityContext.NewCaster;
		itemAbilityContext.NewCaster.PlayAnimation("UseItem", false, 0.1f, false, false, PlayMode.StopAll, QueueMode.CompleteOthers);
		yield return new WaitForSeconds(0.9f);

		SoundManager.PlaySound("SPELL", "potion",  AudioInfoDatabase.GetItemData("HEALING_POTION_USED_BATTLE").GetSoundVolume());
		
		itemAbilityContext.WasUsed = true;
		
		GameObject.DestroyObject(GameObject.Instantiate(itemab.ParticleEffects[2], itemAbilityContext.NewGetTarget(0).transform.position, Quaternion.identity), 5);
		
		yield return new WaitForSeconds(0.2f);
		caster.PlayIdleAnimation(true);
		yield return new WaitForSeconds(0.2f);
		
		if(poisoned != null)
		{
			poisoned.Remove();
		}
		
		if(petrified != null)
		{
			petrified.Remove();
			yield return new WaitForSeconds(0.1f);
			target.ShowAura();
		}
		
		itemAbilityContext.NewGetTarget(0).EntityStats.CurrentEndurance = itemAbilityContext.NewGetTarget(0).EntityStats.Endurance;
		itemAbilityContext.NewGetTarget(0).UpdateStun(-10);
		itemAbilityContext.NewGetTarget(0).ShowAura();
		
		yield return new WaitForSeconds(2f);
	}
}
