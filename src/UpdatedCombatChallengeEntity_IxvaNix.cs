/*
 * Turns a combat entity into a two-form fighter that can grow thorns and can transform between a
 * human and a monster body. While the form is MONSTER, the overridden properties (animation
 * component, affix, prefix, data, sockets, effects) return values from monsterData, so every
 * inherited animation call plays on the monster model. The thorn coroutines set hasThorns, and the
 * overridden damage and idle methods then pick the thorn animations. TransformIxvaNix plays the
 * change animation, swaps the models, replaces the AI and adjusts strength. A dead monster reverts
 * to human before its idle or death animation runs.
 */
using UnityEngine;
using System.Collections;

public class UpdatedCombatChallengeEntity_IxvaNix : UpdatedCombatChallengeEntity, ITauntAbility
{	
	public enum IxvaNixTransformState
	{
		HUMAN,
		MONSTER
	}

	[Header("K-Ken Monster Settings")]
	public GameObject humanObj;
	/// <summary>
	/// Holds the monster model, its animation component and data, its sockets and effects, its AI
	/// and its change-to animations, all used while the form is MONSTER.
	/// </summary>
	public IxvaNixMonsterData monsterData;
	public GameObject transformEffect;

	[Header("K-Ken Special Animations")]
	public CombatEntityAnimationData growThornsAnimation;
	public CombatEntityAnimationData idleWithThornsAnimation;
	public CombatEntityAnimationData getHitWhileInThornsAnimation;
	public CombatEntityAnimationData thornStunAttackAnimation;
	public CombatEntityAnimationData deThornAnimation;
	public CombatEntityAnimationData tauntAnimation;
	public CombatEntityAnimationData changeToMonsterAnimation;

	[Header("K-Ken State")]
	private IxvaNixTransformState transformState = IxvaNixTransformState.HUMAN;

	[SerializeField]
	private bool hasThorns = false;

	private bool isTaunting = false;

	#region ITauntAbility implementation

	bool ITauntAbility.IsTaunting 
	{ 
		get { return isTaunting; }
		set { isTaunting = value; }
	}

	IEnumerator ITauntAbility.PlayTauntAnimation()
	{
		string anim = tauntAnimation.AnimationName;
		float length = 0;

		// With an empty name, nothing plays and no idle is restarted; the coroutine just yields
		// one frame.
		if (anim != string.Empty) {
			PlayAnimation(anim, false);
			length = GetAnimationLength(anim);

			yield return new WaitForSeconds(length);

			PlayIdleAnimation();
		}

		yield return null;
	}

	IEnumerator ITauntAbility.PlayTauntFinishedAnimation()
	{
		yield return null;
	}

	bool ITauntAbility.NewIsAvailable()
	{
		
		// Taunting is only offered in human form.
		if (transformState != IxvaNixTransformState.HUMAN)
		{
			return false;
		}
		
		return true;
	}
	

	public override void ShowAura()
	{
		// In monster form the turn aura is switched off instead of shown, matching the HideAura
		// call at the end of ChangeIntoMonster.
		if (transformState == IxvaNixTransformState.MONSTER)
			turnAvailableAura.SetActive(false);
		else
			base.ShowAura();
	}
	
	#endregion
	
	public bool HasThorns 
	{
		get { return hasThorns; }
		set { hasThorns = value;}
	}

	public IxvaNixTransformState TransformState
	{
		get
		{
			return transformState;
		}
	}

	/// <summary>
	/// Each override in this group reads from monsterData while the form is MONSTER and from the
	/// base otherwise.
	/// </summary>
	public override Animation Animation {
		get {

		if (transformState == IxvaNixTransformState.MONSTER)
		{
			return monsterData.animation;
		}

		return base.Animation;
		}
	}

	public override string AnimationAffix
	{
		get
		{
		if (transformState == IxvaNixTransformState.MONSTER)
		{
			return monsterData.animationAffix;
		}
			
		return base.AnimationAffix;
		}
		// Setters in this group always write to the base, so a value set in monster form only
		// shows once the entity is human again.
		set
		{
			base.AnimationAffix = value;
		}
	}

	public override string AnimationPrefix
	{
		get
		{
			if (transformState == IxvaNixTransformState.MONSTER)
			{
				return monsterData.animationPrefix;
			}
			
			return base.AnimationPrefix;
		}
		set
		{
			base.AnimationPrefix = value;
		}
	}

	public override AnimationData AnimationData
	{
		get
		{
			if (transformState == IxvaNixTransformState.MONSTER)
			{
				return monsterData.animationData;
			}

			return base.AnimationData;
		}
		set
		{
			base.AnimationData = value;
		}
	}

	public override GameObject StunEffect
	{
		get
		{
			if (transformState == IxvaNixTransformState.MONSTER)
			{
				return monsterData.stunEffect;
			}

			return base.StunEffect;
		}
		set
		{
			base.StunEffect = value;
		}
	}

	public override GameObject Center
	{
		get
		{
			if (transformState == IxvaNixTransformState.MONSTER)
			{
				return monsterData.center;
			}

			return base.Center;
		}
		set
		{
			base.Center = value;
		}
	}

	public override ParticleSystem RunParticles
	{
		get
		{
			if (transformState == IxvaNixTransformState.MONSTER)
			{
				return monsterData.runParticles;
			}

			return base.RunParticles;
		}
		set
		{
			base.RunParticles = value;
		}
	}

	public override GameObject TargetIndicator
	{
		get
		{
			if (transformState == IxvaNixTransformState.MONSTER)
			{
				return monsterData.targetIndicator;
			}

			return base.TargetIndicator;
		}
		set
		{
			base.TargetIndicator = value;
		}
	}

	public override GameObject FeetSocket
	{
		get
		{
			if (transformState == IxvaNixTransformState.MONSTER)
			{
				return monsterData.feetSocket;
			}

			return base.FeetSocket;
		}
		set
		{
			base.FeetSocket = value;
		}
	}
	
	public override void PlayDamageTakenAnimation(int damage)
	{
		// With thorns and an empty hit name, nothing is stopped or played at all, and the base hit
		// reaction is skipped too.
		if (HasThorns)
		{			
			string anim = this.getHitWhileInThornsAnimation.AnimationName;
			
			if (anim != string.Empty)
            {
				Animation.Stop();
				
				if (IsAlive)
				{
					this.PlayAnimation(anim, false);
					// Because HasThorns is still true, the queued idle resolves to the thorn idle
					// in the PlayIdleAnimation override.
					this.PlayIdleAnimation(true, true, DEFAULT_CROSSFADE, true);
				}
                else
				{
					this.PlayIdleAnimation(true, false);
				}
			}
			
		}
		else
		{
			base.PlayDamageTakenAnimation (damage);
		}
	}

	public override void PlayDamageTakenAnimationAndTurnTowards(int damage, Vector3 turnTowards)
	{
		if (this.HasThorns)
		{
			string anim = this.getHitWhileInThornsAnimation.AnimationName;
			// In the thorn branch turnTowards is ignored, so the entity does not turn toward the
			// hit.
			Animation.Stop();
			
			if (IsAlive)
			{
				if (anim != string.Empty && GetAnimation(anim) != null)
				{
					PlayAnimation(anim, false);
					float animLength = this.GetAnimationLength(anim);
					
					PlayIdleAnimation(true, true, DEFAULT_CROSSFADE, true);
				}
				else
				{
					Debug.LogError("K-Ken Get Hit for Thorns Ability not Set!!");
					PlayIdleAnimation(true, true, DEFAULT_CROSSFADE, true);
				}
			}
			else
			{
				this.PlayIdleAnimation(true, false);
			}
		}
		else
		{			
			base.PlayDamageTakenAnimationAndTurnTowards(damage, turnTowards);
		}
	}

	public IEnumerator PlayThornStunAttack()
	{
		string anim = string.Empty;
		float length = 0;

		anim = this.thornStunAttackAnimation.AnimationName;
		// With an empty name the length stays 0, so the wait lasts one frame before the idle
		// restarts.
		if (anim != string.Empty)
		{
			Animation.Stop();

			this.PlayAnimation(anim, false);
			length = GetAnimationLength(anim);

		}

		yield return new WaitForSeconds(length);

		this.PlayIdleAnimation(true, false);
	}

	public IEnumerator PlayRemoveThornsAnimation()
	{
		if (IsAlive)
		{
			string animName = string.Empty;
			float animationTime = 0;
			
			if (deThornAnimation != null)
			{
				animName = deThornAnimation.AnimationName;
				if (animName != string.Empty)
				{
					Animation.Stop();
					this.PlayAnimation(animName, false);
					animationTime = GetAnimationLength(animName);
				}
			}

			yield return new WaitForSeconds(animationTime);
			
			// Idle is only restarted if thorns are still off when the wait ends, so thorns applied
			// again during the animation keep their own idle.
			if (!hasThorns) {
				this.PlayIdleAnimation(true, false, DEFAULT_CROSSFADE, true);
			}
		}

		yield return null;
	}

	public IEnumerator ApplyThorns()
	{
		float animationTime = 0;
		if (growThornsAnimation != null)
		{
			string animName = growThornsAnimation.AnimationName;
			// Only null is checked here, so an empty name still goes to Stop and PlayAnimation.
			if (animName != null)
			{
				Animation.Stop();
				this.PlayAnimation(animName, false);
				animationTime = GetAnimationLength(animName);
			}
		}

		yield return new WaitForSeconds(animationTime);
		
		// The flag is set after the grow animation, so the queued idle below resolves to the thorn
		// idle.
		HasThorns = true;
		this.PlayIdleAnimation(true, true, DEFAULT_CROSSFADE, true);
	}

	public IEnumerator RemoveThorns()
	{
		// The flag is cleared before the animation, so the idle played at its end is the normal
		// one.
		HasThorns = false;
		yield return StartCoroutine(this.PlayRemoveThornsAnimation());
		yield return null;
	}

	public override void PlayIdleAnimation(bool contextSensitive = true, bool queue = false, float crossFade = DEFAULT_CROSSFADE, bool randomStart = false, PlayMode mode = PlayMode.StopSameLayer, QueueMode queueMode = QueueMode.CompleteOthers)
	{
		// Branch order matters: a living thorned entity that is not stunned or defending gets the
		// thorn idle first, then a dead monster reverts to human, then a stunned monster gets a
		// fixed clip, and anything else goes to the base.
		if (contextSensitive && IsAlive && !IsStunned && !IsDefending && HasThorns)
		{
			string animName = idleWithThornsAnimation.AnimationName;
			if (animName != string.Empty)
			{
				PlayAnimation(animName, queue, crossFade, randomStart);
			}
			else
			{
				Debug.LogError("CombatChallengeEnitity_Nate needs idle critical animation with sword in hand on Nate prefab.");
			}
			
			this.currentAnimationState = UpdatedCombatChallengeEntity.EntityAnimation.IDLE;
		}
		else if (!IsAlive && transformState == IxvaNixTransformState.MONSTER)
		{
			// The coroutine ends by calling this method again, and by then the form is HUMAN, so
			// the call reaches the base branch and does not loop.
			StartCoroutine(ChangeIntoHumanAndThenDie());
		}
		else if (IsAlive && transformState == IxvaNixTransformState.MONSTER && Stunned)
		{
			Debug.LogError("Ixvanix monster needs a stunned animation, right now it's just playing the normal idle");
			PlayAnimation("_1Idle", queue, crossFade, randomStart);
		}
		else
		{
			base.PlayIdleAnimation(contextSensitive, queue, crossFade, randomStart, mode, queueMode);
		}
	}	
	public IEnumerator ChangeIntoHumanAndThenDie()
	{
		yield return StartCoroutine(this.TransformIxvaNix(IxvaNixTransformState.HUMAN));
		PlayIdleAnimation();
	}

	public IEnumerator TransformIxvaNix(IxvaNixTransformState state)
	{
		switch (state)
		{
			// The monster's +400 bonus strength is removed here, so a monster-then-human round
			// trip leaves BonusStrength unchanged.
			case IxvaNixTransformState.HUMAN:
			yield return StartCoroutine(this.ChangeIntoHuman());
			transformState = state;
			// Human form runs with no CombatChallengeAI of its own.
			CombatChallengeAI = null;
			EntityStats.BonusStrength -= 400;
			break;

			case IxvaNixTransformState.MONSTER:
			yield return StartCoroutine(this.ChangeIntoMonster());
			transformState = state;
			CombatChallengeAI = monsterData.combatAI;
			// The monster AI is bound to this entity and the current challenge before
			// EnableMonsterComboAbility, which needs an assigned AI.
			CombatChallengeAI.Initialize(this, Challenge);
			EnableMonsterComboAbility();
			EntityStats.BonusStrength += 400;
			break;

			default:
			break;
		}
		
		yield return null;
	}
	
	private IEnumerator ChangeIntoHuman()
	{
		float animLength = 0;
		string anim = string.Empty;
		
		if (transformEffect != null)
		{
			// The effect copy is destroyed after 5 seconds; the 0.5 second wait lets it show
			// before the model changes.
			Destroy(Instantiate(transformEffect, transform.position, transform.rotation), 5f);
			yield return new WaitForSeconds(0.5f);
		}
		
		// The form is forced to MONSTER so the overridden Animation property plays
		// changeToHumanAnimation on the monster model.
		transformState = IxvaNixTransformState.MONSTER;
		if (monsterData != null && monsterData.changeToHumanAnimation != null)
		{
			anim = this.monsterData.changeToHumanAnimation.AnimationName;
			
			if (anim != string.Empty)
			{
				animLength = GetAnimationLength(anim);
				this.PlayAnimation(anim, false);
			}
		}
		
		yield return new WaitForSeconds(animLength);
		
		// The form is set to HUMAN before the idle below, so a dead entity's idle takes the base
		// branch and does not start another reversion.
		transformState = IxvaNixTransformState.HUMAN;
		
		if (monsterData.characterModelObj != null)
		{
			monsterData.characterModelObj.SetActive(false);
		}
		humanObj.SetActive(true);

		this.PlayIdleAnimation(true, false);
		ShowAura();
		yield return null;
	}
	
	private IEnumerator ChangeIntoMonster()
	{
		// Thorns are removed first so their idle and hit overrides do not carry over into the
		// monster form.
		if (HasThorns)
		{
			yield return StartCoroutine(RemoveThorns());
		}
		
		if (transformEffect != null)
		{
			Destroy(Instantiate(transformEffect, transform.position, transform.rotation), 5f);
			yield return new WaitForSeconds(0.5f);
		}
		
		float animLength = 0;
		string anim = string.Empty;
		
		if (changeToMonsterAnimation != null)
		{
			// The form is forced to HUMAN so the human model plays its half of the change.
			transformState = IxvaNixTransformState.HUMAN;
			
			anim = this.changeToMonsterAnimation.AnimationName;
			
			if (anim != string.Empty)
			{
				animLength = GetAnimationLength(anim);
				this.PlayAnimation(anim, false);
			}
		}

		Debug.Log(Time.time + "  >> Human -> Monster length: " + animLength);
		yield return new WaitForSeconds(animLength);

		Debug.Log(Time.time + "  >> Model Swap");
		// From here on every animation call targets the monster model, which then plays its own
		// change-in animation before idling.
		transformState = IxvaNixTransformState.MONSTER;

		humanObj.SetActive(false);
		if (monsterData.characterModelObj != null)
		{
			monsterData.characterModelObj.SetActive(true);
		}
		
		animLength = 0;
		anim = string.Empty;
		
		if (monsterData != null && monsterData.changeToMonsterAnimation != null)
		{
			anim = this.monsterData.changeToMonsterAnimation.AnimationName;
			
			if (anim != string.Empty)
			{
				animLength = GetAnimationLength(anim);
				this.PlayAnimation(anim, false);
			}
		}
		
		yield return new WaitForSeconds(animLength);
		
		PlayIdleAnimation();
		HideAura();
	}

	/// <summary>
	/// Adds the combo attack only when the team fighter does not already list it as an extra
	/// ability; this relies on the assigned AI being a IxvaNixMonsterAI.
	/// </summary>
	private void EnableMonsterComboAbility()
	{
		// Add Monster Combo ability
		if (CombatChallengeAI != null && !InstancedMonoBehaviour<PlayerTeam>.Instance.Ixvanix.AdditionalAbilities.Contains("IXVANIX_MONSTER_COMBO"))
		{
			(CombatChallengeAI as IxvaNixMonsterAI).AddMonsterComboAttack();
		}
	}
}
