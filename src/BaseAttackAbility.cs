using System;
using System.Collections.Generic;
using System.Collections;
using System.Linq;
using UnityEngine;
using Prilatix.SoundClip;
using Random = UnityEngine.Random;

/**
 * All characters implement a BaseAttak.
 * It is also inherited by several classes. For instance, Spike's burning sword extends BaseAttack.
 */
public class BaseAttackAbility : MeleeAbility
{
	/// <summary>
	/// Chance fields read by unshown code; this file only uses GainSpirit, which is passed through
	/// to DoBaseAttack in the AI path.
	/// </summary>
	public float PlayerBaseMissChanceIfTapFail = 0.07f;
	public float EnemyBaseMissChanceIfTapFail = 0.07f;
	public float BaseCritChanceIfTapSuccess = 0.1f;
	public float BaseCritChanceDamageIncrease = 1.5f;
	public bool GainSpirit = true;

	public override string QTE_ID
	{
		get
		{
			return "ComboAttack";
		}
	}

	/**
	 * We mimic the behavior of a regular attack.
	 */
	protected override IEnumerator CastChain(AbilityContext context)
	{
		// Without a first target the chain skips movement and execution but still calls Finish, so
		// the turn always ends.
		if (context.NewGetTarget(0) != null)
		{
			// Origin is captured before any movement so MoveToOriginalChain can jump back to the
			// exact start point.
			context.OriginPoint = context.NewCaster.transform.position;
			if (CanBeProtected && context.NewGetTarget(0).IsProtected)
			{
				yield return StartCoroutine(MoveToProtectedTargetChain(context));
			}
			else
			{
				yield return StartCoroutine(MoveToTargetChain(context));
			} 
			// Order matters: approach, execute, then return; the return step also reverts a
			// protect buff, so it must run after the hit.
			yield return StartCoroutine(ExecuteAbilityChain(context));
			yield return StartCoroutine(MoveToOriginalChain(context));
		} 
		else 
		{
			yield return null;
		}
		// Finish runs on both branches; skipping it would leave the ability unfinished.
		Finish(context);
	}

	/**
	 * We start the sequence by running towards the enemy.
	 */
	protected override IEnumerator MoveToTargetChain(AbilityContext context) {
		UpdatedCombatChallengeEntity caster = context.NewCaster;
		UpdatedCombatChallengeEntity target = context.NewGetTarget(0);

		// compute target position
		Transform targetTransform = target.transform;
		// Stop distance in front of the target; a crystal barrier pushes it out by 2, and this one
		// caster name pulls it in by 1.
		float offset = 3f;

		// move to the barrier instead of the body
		if (target.GetBuff<NateCrystalBarrierBuff>() != null)
		{
			NateCrystalBarrierBuff buff = target.GetBuff<NateCrystalBarrierBuff>();
			if (buff.barrierEffect != null)
			{
				targetTransform = buff.barrierEffect.transform;
				offset += 2f;
				// Hitting the barrier clears the target's defending flag, so the AI path skips the
				// defend QTE and stun.
				target.IsDefending = false;
			}
		}

		if (caster.Name == "Demolition Boss") 
		{
			offset -= 1f;
		}

		caster.MovingToAttack();
		yield return StartCoroutine(caster.RunTo(targetTransform, offset, 1f, true, "MoveToAttack"));
	}

	/**
	 * Return to our orgin position
	 */
	protected override IEnumerator MoveToOriginalChain(AbilityContext context) {
		UpdatedCombatChallengeEntity caster = context.NewCaster;

		yield return StartCoroutine(caster.JumpToPoint(context.OriginPoint, 6f, 0f, true, "ReturnFromAttack"));
		caster.ReturnedFromAttack();

		// protectBuff is cleared after reverting so a later cast does not revert it twice.
		if (protectBuff != null)
		{
			yield return StartCoroutine(protectBuff.Revert(context));
			protectBuff = null;
		}
	}

	public override AbilityContext GetContext(UpdatedCombatChallengeEntity caster) {
		AbilityContext context = base.GetContext(caster);

		return context;
	}

	/**
	 * Generates a QTE and behaves differently depending on whether or not the user
	 * taps succesfully.
	 */
	protected override IEnumerator ExecuteAbilityChain(AbilityContext context)
	{
		// Only a player-team caster without AI runs the player tap flow; AI-controlled allies use
		// the AI flow.
		if (context.NewCaster.OnPlayerTeam && context.NewCaster.CombatChallengeAI == null)
		{
			yield return StartCoroutine(ExecuteAbilityChainPlayer(context));
		}
		else
		{
			yield return StartCoroutine(ExecuteAbilityChainAI(context));
		}
	}

	protected virtual void OnAttackExecuted(AbilityContext context, bool hit = true)
	{

	}

	private float GetBonusCriticalStrikeChance(UpdatedCombatChallengeEntity attacker, UpdatedCombatChallengeEntity target)
	{
		// Fraction of endurance lost, in 0..1 while CurrentEndurance stays within 0..Endurance;
		// Endurance of zero would divide by zero.
		float targetEnduranceLost = (float)(target.EntityStats.Endurance - target.EntityStats.CurrentEndurance) / (float)target.EntityStats.Endurance;
		float attackerCritMissingChance = 1f - attacker.EntityStats.CriticalStrikeChance;
		// Half of the lost fraction times the crit chance still missing; e.g. 60% endurance lost
		// and 20% base crit gives 0.6 * 0.8 / 2 = 0.24.
		return targetEnduranceLost * attackerCritMissingChance / 2;
	}


	/**
	* This is the execution for regular attacks.
	* * - Initiates the QTE
	* * - Waits for some time until the attack hits
	* * - Handles the attack itself
	* * - Waits for some time for the animation to complete
	* */
	private IEnumerator ExecuteAbilityChainAI(AbilityContext context)
	{
		yield return new WaitForSeconds(0.2f);

		UpdatedCombatChallengeEntity attacker = context.NewCaster;
		UpdatedCombatChallengeEntity target = context.NewGetTarget(0);

		SoundClip attackSound = null;
		SoundClip critAttackSound = null;
		// Both clips stay null unless at least two sound effects are set; index 0 is the normal
		// hit, index 1 the critical.
		if (UsedSoundEffects != null && UsedSoundEffects.Length >= 2)
		{
			attackSound = UsedSoundEffects[0];
			critAttackSound = UsedSoundEffects[1];
		}

		bool defending = target.IsDefending;

		// Ixvanix's thorns kick off when anyone attacks him in human form
		if (target.Name == "Ixvanix" && ((UpdatedCombatChallengeEntity_IxvaNix)target).HasThorns && ((UpdatedCombatChallengeEntity_IxvaNix)target).TransformState != UpdatedCombatChallengeEntity_IxvaNix.IxvaNixTransformState.MONSTER)
		{
			// Thorns make a human-form Ixvanix count as defending, so the player gets the tap
			// challenge.
			defending = true;
		}
		bool isCriticalAttack = attacker.EntityStats.RollCrit();
		string attackAnim = attacker.PlayAttackAnimation1();
		// A defending target nearly freezes the swing at 0.05 speed while the tap challenge runs;
		// a stunned target keeps full speed.
		attacker.Animation[attackAnim].speed = defending ? 0.05f : 1f;
		if (target.IsStunned)
		{
			attacker.Animation[attackAnim].speed = 1f;
		}
		// Queued idle crossfade, so the attack animation plays through before idle.
		attacker.PlayIdleAnimation(false, true, 0.05f);

		float totalAnimationTime = attacker.Animation[attackAnim].length;
		float preHitPercent = 0;
		preHitPercent = attacker.AnimationData.Attack1HitPercentage;
		float postHitPercent = 1f - preHitPercent;
		float preHitTime = totalAnimationTime * preHitPercent;
		float postHitTime = totalAnimationTime * postHitPercent;

		// compute QTE circle speed
		int speedDiff = attacker.EntityStats.Speed - target.EntityStats.Speed;
		speedDiff = Mathf.Clamp(speedDiff, 0, 25);
		// Attacker faster by 0 or less gives speed 1, by 25 or more gives 5; e.g. a difference of
		// 10 gives 1 + 10/25 * 4 = 2.6.
		float speed = LAHelpers.RemapClamped(speedDiff, 0, 25, 1.0f, 5.0f);

		// get stunning animation
		string stunAnim;
		if (target.Name == "Ixvanix")
		{
			UpdatedCombatChallengeEntity_IxvaNix ixvanix = (UpdatedCombatChallengeEntity_IxvaNix)target;
			// Monster Ixvanix has a unique Stunning Anim; human has a second stunning anim altogether.
			stunAnim = (ixvanix.TransformState == UpdatedCombatChallengeEntity_IxvaNix.IxvaNixTransformState.MONSTER) ? ixvanix.monsterData.animationData.Stunning : ixvanix.GetStunningAnimation();
		}
		else
		{
			stunAnim = target.GetStunningAnimation();
		}

		// Slows the stun pose to match the frozen swing; skipped for petrified targets or a
		// missing clip.
		if (defending && !target.IsPetrified && target.Animation[stunAnim] != null)
		{
			target.Animation[stunAnim].speed = 0.4f;
			target.PlayStunningAnimation();
		}

		bool isCriticalHit = attacker.EntityStats.RollCrit(this.GetBonusCriticalStrikeChance(attacker, target)); // variable chance depending on target's current endurance
		QTEResult tapResult = QTEResult.FAILED;
		// The tap challenge is shown only when the target really defends and is neither petrified
		// nor stunned.
		if (defending && !target.IsPetrified && !target.Stunned)
		{
			// Show the QTE tut if this is the first time shown
			if (!QTEHandler.Instance.HasTutorialBeenShown("ComboAttack"))
			{
				QTESkill qteTut = QTEHandler.Instance.CreateQTETutorial(target, 0, "ComboAttack", null, 0, 2f);
				// Wait for the player to close the QTE window
				while (!QTEHandler.Instance.TutorialWindow.hasBeenClosed)
				{
					yield return new WaitForEndOfFrame();
				}
				yield return new WaitForSeconds(1f);
			}

			// The circle is placed on the target, so the player taps to defend against this
			// attack.
			QTESkill circle = QTEHandler.Instance.CreateQTE(target, 0, "ComboAttack",null, 1, speed);

			// waits for the tap to finish before we launch the other animations
			while (circle.IsRunning)
			{
				yield return new WaitForEndOfFrame();
			}
			tapResult = circle.Result;
			Debug.Log("Tap Circle Result: " + circle.Result);

			// we wait before the attack effectively hits
			yield return new WaitForSeconds(1f - preHitTime);
			attacker.Animation[attackAnim].speed = 1f;
			if (target.Animation[stunAnim] != null)
			{
				target.Animation[stunAnim].speed = 1f;
			}
			yield return new WaitForSeconds(preHitTime);

			if (circle.Result != QTEResult.FAILED)
			{
				// A successful defend tap still calls DoBaseAttack, with the tap flag set, and is
				// then followed by an endurance hit or stun.
				yield return StartCoroutine(context.Challenge.DoBaseAttack(attacker, target, circle.Result != QTEResult.FAILED, isCriticalHit, attacker.BaseAttackDamageType, 1f, GainSpirit));
				OnAttackExecuted(context, true);
				if (attacker.NameLocalizationId == "MonsterName_ShadowBoss2" || attacker.NameLocalizationId == "MonsterName_ShadowMinion" || attacker.NameLocalizationId == "MonsterName_ShadowBoss")
				{
					this.HandleShadowBossStun(attacker, target);
				}
				else
				{
					// Any non-shadow attacker deals a flat 3 to the defender.
					this.TakeEnduranceDamage(attacker, target, 3, true);
				}
			}
			else
			{
				// Failed defend: the attack lands with the tap flag false and no endurance effect.
				yield return StartCoroutine(context.Challenge.DoBaseAttack(attacker, target, false, isCriticalHit, attacker.BaseAttackDamageType, 1f, GainSpirit));
				OnAttackExecuted(context, true);
			}
		}
		else
		{
			yield return new WaitForSeconds(preHitTime);
			if (attacker.Name == "Ixvanix" && ((UpdatedCombatChallengeEntity_IxvaNix)attacker).TransformState == UpdatedCombatChallengeEntity_IxvaNix.IxvaNixTransformState.MONSTER)
			{
				// Don't know why I need to add this, pause the damage from happening soon enough
				yield return new WaitForSeconds(.5f);
			}
			yield return StartCoroutine(context.Challenge.DoBaseAttack(attacker, target, false, isCriticalHit, attacker.BaseAttackDamageType, 1f, GainSpirit));
			OnAttackExecuted(context, true);
		}

		SoundClip playedSound = isCriticalHit ? critAttackSound : attackSound;
		SoundClip.TryPlaySoundClip(playedSound);
		// we wait for animation to stop
		yield return new WaitForSeconds(postHitTime / 2f);
		attacker.AttackFinished();
		yield return new WaitForSeconds(1f);
		yield break;
	}

	/// <summary>
	/// Shadow attackers only take effect on Nate with a shield summoned; otherwise "no effect" text
	/// is shown.
	/// </summary>
	private void HandleShadowBossStun(UpdatedCombatChallengeEntity caster, UpdatedCombatChallengeEntity target)
	{
		UpdatedCombatChallengeEntity_Nate nate = target as UpdatedCombatChallengeEntity_Nate;
		if (nate != null && nate.HasShieldSummoned())
		{
			this.TakeEnduranceDamage(caster, target, baseStunTurns, true);
		}
		else
		{
			DamageTextHandler.Instance.DisplayText(caster, LocalizationData.GetData("NoEffect"), Color.grey);
		}
	}

	/**
	* Handles the Attack behavior when executed by the player
	**/
	private IEnumerator ExecuteAbilityChainPlayer(AbilityContext context)
	{
		UpdatedCombatChallengeEntity caster = context.NewCaster;
		UpdatedCombatChallengeEntity target = context.NewGetTarget(0);

		// Update enemy HP bar
		ChallengeGUI.Instance.UpdateEnemyHealthBar(target);

		SoundClip attackSound = null;
		SoundClip critAttackSound = null;
		if (UsedSoundEffects != null && UsedSoundEffects.Length >= 2)
		{
			attackSound = UsedSoundEffects[0];
			critAttackSound = UsedSoundEffects[1];
		}

		// compute QTE circle speed
		int speedDiff = target.Name.Contains("Armor Hulk") && target.IsDefending ? (int)((float)target.EntityStats.Speed * 1.5f) - caster.EntityStats.Speed : target.EntityStats.Speed - caster.EntityStats.Speed;
		// Clamped to 30 but remapped over 0..25, so anything from 25 to 30 gives the same 5.0.
		speedDiff = Mathf.Clamp(speedDiff, 0, 30);
		float speed = LAHelpers.RemapClamped(speedDiff, 0, 25, 1.0f, 5.0f);

		if (target.IsDefending)
		{
			// Defending targets speed the circle up by a further 30%, up to 6.5.
			speed *= 1.3f;
		}

		// The stun roll is made before the tap; it only takes effect if the player then fails the
		// tap.
		bool willBeStunned = target.IsDefending && CheckAISuccessDefendRoll();

		// Show the QTE tut if this is the first time shown
		if (!QTEHandler.Instance.HasTutorialBeenShown("ComboAttack"))
		{
			QTESkill qteTut = QTEHandler.Instance.CreateQTETutorial(target, 0, "ComboAttack", null, 0, 2f);
			// Wait for the player to close the QTE window
			while (!QTEHandler.Instance.TutorialWindow.hasBeenClosed)
			{
				yield return new WaitForEndOfFrame();
			}
			yield return new WaitForSeconds(1f);
		}

		string attackAnim = caster.PlayAttackAnimation1();
		// The swing is frozen during the tap window and resumes at full speed after the pre-hit
		// wait.
		caster.Animation[attackAnim].speed = 0.05f;
		QTESkill circle = QTEHandler.Instance.CreateQTE(target, 0, "ComboAttack", null, 1, speed);

		float totalAnimationTime = caster.Animation[attackAnim].length;
		float preHitPercent = 0;
		preHitPercent = caster.AnimationData.Attack1HitPercentage;
		float postHitPercent = 1f - preHitPercent;
		float preHitTime = totalAnimationTime * preHitPercent;
		float postHitTime = totalAnimationTime * postHitPercent;
		if (caster.Name == "Mya")
		{
			// Mya's axe attack is timed longer when the Axe in hand has been summoned
			if (((UpdatedCombatChallengeEntity_Mya)caster).HasAxeSummoned())
			{
				// we wait before the attack effectively hits
				yield return new WaitForSeconds(1.4f - preHitTime);
			}
			else
			{
				// we wait before the attack effectively hits
				yield return new WaitForSeconds(1f - preHitTime);
			}
		}
		else
		{
			// we wait before the attack effectively hits
			yield return new WaitForSeconds(1f - preHitTime);
		}
		caster.Animation[attackAnim].speed = 1f;

		yield return new WaitForSeconds(preHitTime);
		// The crit roll comes after the tap, but it does not depend on the tap result.
		bool isCriticalHit = caster.EntityStats.RollCrit(this.GetBonusCriticalStrikeChance(caster, target)); // variable chance depending on target's current endurance
		QTEResult tapResult = circle.Result;
		yield return StartCoroutine(context.Challenge.DoBaseAttack(caster, target, tapResult != QTEResult.FAILED, isCriticalHit, caster.BaseAttackDamageType));
		if (willBeStunned && tapResult == QTEResult.FAILED)
		{
			this.TakeEnduranceDamage(caster, target, baseStunTurns, Color.red, 1.25f, true);
			target.PlayStunningAnimation();
			yield return new WaitForSeconds(0.6f);
		}
		// Passes hit as false even when the attack lands; the base OnAttackExecuted ignores it.
		OnAttackExecuted(context, false);

		SoundClip playedSound = isCriticalHit ? critAttackSound : attackSound;
		SoundClip.TryPlaySoundClip(playedSound);
		// we wait for animation to stop
		yield return new WaitForSeconds(postHitTime / 2f);
		caster.PlayAttackToIdle1(true, 0.1f);
		
		yield return new WaitForSeconds(1f);
		yield break;
	}

	/**
	 * Starts the cast chain one frame later.
	 */
	protected override IEnumerator ShowCastSpellEffect(AbilityContext context) {
		// One frame's delay, then CastChain runs as its own coroutine; this coroutine ends without
		// waiting for it.
		yield return null;
		StartCoroutine(CastChain(context));
	}
}
