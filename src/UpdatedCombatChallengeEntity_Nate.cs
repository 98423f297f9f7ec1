/*
 * Adds weapon switching, costume transformations and special animations to the shared
 * UpdatedCombatChallengeEntity behaviour. Setting WeaponState goes through SwitchWeapon, which
 * sets the damage type and the animation name prefix and affix, then shows the matching weapon
 * objects. While a sword state is active, AnimationData returns the sword-in-hand set. Setting
 * TranformationState goes through TransformNate, which toggles costume pieces, spawns a
 * short-lived effect and swaps material slot 2; Start and challenge end both reset it to BASIC.
 * The transformation and isTaunting both steer PlayIdleAnimation, and the IEnumerator methods are
 * coroutines that hold the caller for each clip's length.
 */
using System;
using System.Collections;
using UnityEngine;
using System.Collections.Generic;

public class UpdatedCombatChallengeEntity_Nate : UpdatedCombatChallengeEntity, IDisarmAbility, ITauntAbility {

	/// <summary>
	/// Set only through ITauntAbility.IsTaunting. While true, a context-sensitive idle plays the
	/// sitting loop instead of the normal or pacifist idle.
	/// </summary>
	private bool isTaunting = false;

	[SerializeField] [Header("Nate Weapons Settings")]
	private NateWeaponState weaponState;	

	//Whatever equipment weapons you need as a reference
	[SerializeField] private GameObject NormalShield;
	/// <summary>
	/// Together with NormalShield, these seven objects get SetActive in every EnableWeapon case, so
	/// each must be assigned before any weapon switch.
	/// </summary>
	[SerializeField] private GameObject CrystalShield;
	[SerializeField] private GameObject Dagger;
	[SerializeField] private GameObject CrystalSword;
	[SerializeField] private GameObject Sword1;
	[SerializeField] private GameObject Sword2;
	[SerializeField] private GameObject Sword3;

	[SerializeField] [Header("Nate Transformation Settings")]
	private NateTransformationState transformationState;

	/// <summary>
	/// Optional; TransformNate skips them when null. The skirt shows only in PACIFIST and the
	/// pauldron only in WARRIOR.
	/// </summary>
	public GameObject pacifistSkirt;
	public GameObject warriorPouldron;

	/// <summary>
	/// Spawned at Center's position and destroyed after 3 seconds; the BASIC state spawns neither.
	/// </summary>
	public GameObject warriorTransformEffect;
	public GameObject pacifistTransformEffect;

	/// <summary>
	/// Only material slot 2 is swapped, and only when the renderer has at least three materials. If
	/// normalNateMaterial is unset, the first WARRIOR or PACIFIST switch captures the current slot
	/// 2 material into it so BASIC can restore it.
	/// </summary>
	public SkinnedMeshRenderer baseNateMeshRenderer;
	public Material normalNateMaterial;
	public Material warriorNateMaterial;
	public Material pacifistNateMaterial;

	[Header("Nate Animation Data for Animations with Sword in Hand")]
	public AnimationData animationDataWithSword;

	[Header("Nate Special Animations")]
	public CombatEntityAnimationData idlePacifistAnimation;
	public CombatEntityAnimationData pacifistTransformAnimation;
	public CombatEntityAnimationData pacifistToIdlePacifistAnimation;
	public CombatEntityAnimationData pacifistGetHitAnimation;
	public CombatEntityAnimationData warriorTransformAnimation;
	public CombatEntityAnimationData warriorTransformToIdleAnimation;

	public CombatEntityAnimationData crystalWaveStartAnimation;
	public CombatEntityAnimationData crystalWaveLoopAnimation;
	public CombatEntityAnimationData crystalWaveEndAnimation;

	public CombatEntityAnimationData disarmAnimation;
	public CombatEntityAnimationData counterDisarmAnimation;
	public CombatEntityAnimationData hitWeakSpotAnimation;
	public CombatEntityAnimationData idleSittingAnimation;
	public CombatEntityAnimationData idleToSittingAnimation;

	public CombatEntityAnimationData cleaveSpellAnimation;

	

	/// <summary>
	/// Written by PlayTauntAnimation before moving to the combat centre, and read by
	/// PlayTauntFinishedAnimation to jump back.
	/// </summary>
	private Vector3 origPos = Vector3.zero;

	/// <summary>
	/// Does not set isTaunting; the caller does that through IsTaunting. The method runs to the
	/// challenge's combat centre, then waits out the idle-to-sitting clip.
	/// </summary>
	IEnumerator ITauntAbility.PlayTauntAnimation() {
		origPos = transform.position;
		yield return StartCoroutine(RunTo(Challenge.CombatCenterPosition,3f, 0, true, string.Empty));
		yield return StartCoroutine(PlayIdleToSittingAnimation());
		yield return null;
	}
	IEnumerator ITauntAbility.PlayTauntFinishedAnimation() {
		// Idle is played both before and after the jump back, and each call picks its clip from
		// isTaunting and the transformation at that moment.
		PlayIdleAnimation();
		yield return StartCoroutine(JumpToPoint(origPos,3f, 0, true, string.Empty));
		yield return null;
		PlayIdleAnimation();
	}
	bool ITauntAbility.IsTaunting {
		get { return isTaunting; }
		set { isTaunting = value; }
	}

	/// <summary>
	/// The taunt is offered only while the transformation is PACIFIST.
	/// </summary>
	bool ITauntAbility.NewIsAvailable() {
        if (transformationState != NateTransformationState.PACIFIST)
        {
            return false;
        }

        return true;
	}

	#region Disarm Part
	/// <summary>
	/// Waits the clip's length only if disarmAnimation is assigned and named. It always ends with
	/// one end-of-frame wait, so it still yields once with no clip.
	/// </summary>
	public IEnumerator PlayDisarmAnimation()
	{
		if ( disarmAnimation != null )
		{
			string animName = disarmAnimation.AnimationName;
			if ( animName != String.Empty )
			{
				PlayAnimation(animName);
				yield return new WaitForSeconds(GetAnimationLength(animName));
			}
		}

		yield return new WaitForEndOfFrame();
	}
	#endregion
	
	/// <summary>
	/// Reads return animationDataWithSword for any sword state, including CRYSTAL_SWORD, and the
	/// base set for BASIC and both shields. Writes always go to the base set.
	/// </summary>
	public override AnimationData AnimationData {

		get {
			if ( HasSwordSummoned() ) {
				return animationDataWithSword;
			}

			return base.AnimationData;
		}
		set {
			base.AnimationData = value;
		}
	}

	/// <summary>
	/// Assigning the current value does nothing. SwitchWeapon stores the new state itself, and
	/// calling it directly always reapplies.
	/// </summary>
	public NateWeaponState WeaponState {
		get { return weaponState; }
		set {
			if ( weaponState != value ) {
				SwitchWeapon( value );
			}
		}
	}

	/// <summary>
	/// Assigning the current value does nothing. TransformNate stores the state, and calling it
	/// directly, as Start and Instance_Ended do, always reapplies the visuals.
	/// </summary>
	public NateTransformationState TranformationState {
		get { return transformationState; }
		set {
			if ( value != transformationState ) {
				TransformNate( value );
			}
		}
	}

	
	// Use this for initialization
	protected override void Start () {

		// Runs before base.Start, so both costume pieces are hidden and slot 2 gets
		// normalNateMaterial, if assigned, from the first frame.
		TransformNate( NateTransformationState.BASIC );
		base.Start();
	}
	
	protected override void Instance_Ended(Challenge challenge, ChallengeOutcome challengeOutcome)
	{
		// Drops any warrior or pacifist look before the base class handles the challenge's end.
		TransformNate( NateTransformationState.BASIC );
		base.Instance_Ended(challenge, challengeOutcome);
	}

	/// <summary>
	/// True for the three normal swords and the crystal sword. The BASIC (dagger) state and both
	/// shields return false.
	/// </summary>
	public bool HasSwordSummoned()
	{
		return WeaponState == NateWeaponState.CRYSTAL_SWORD || 
			WeaponState == NateWeaponState.NORMAL_SWORD_1 || 
			WeaponState == NateWeaponState.NORMAL_SWORD_2 || 
			WeaponState == NateWeaponState.NORMAL_SWORD_3;
	}

	#region Transformation Part
	public void TransformNate( NateTransformationState state ) {

		// The state is stored before any visual change, so it updates even when the renderer,
		// materials or costume pieces are missing.
		transformationState = state;
		switch( state ) {
		case NateTransformationState.BASIC :

			if (pacifistSkirt != null) {
				pacifistSkirt.SetActive(false);
			}

			if (warriorPouldron != null) {
				warriorPouldron.SetActive(false);
			}

			if (baseNateMeshRenderer != null) {
				if (normalNateMaterial != null) {
					// BASIC restores slot 2 only if normalNateMaterial was assigned or captured
					// earlier; otherwise slot 2 keeps its current material. Unity's materials
					// property returns an array copy, so the edited array must be assigned back.
					if (baseNateMeshRenderer.materials.Length >= 3) {
						Material[] normalMaterials = baseNateMeshRenderer.materials;
						normalMaterials[2] = normalNateMaterial;
						baseNateMeshRenderer.materials = normalMaterials;
					}
				}

			}
			break;

		case NateTransformationState.WARRIOR :

			if (pacifistSkirt != null) {
				pacifistSkirt.SetActive(false);
			}

			if (warriorPouldron != null) {
				warriorPouldron.SetActive(true);
			}

			if (warriorTransformEffect != null) {
				GameObject tempTransformEffectObj = Instantiate(warriorTransformEffect, 
				                                                Center.transform.position, 
				                                                Quaternion.identity);
				Destroy(tempTransformEffectObj, 3f);
			}

			if (baseNateMeshRenderer != null) {
				if (warriorNateMaterial != null) {
					if (baseNateMeshRenderer.materials.Length >= 3) {
						// Captures the original slot 2 material before it is overwritten, so a
						// later return to BASIC can put it back.
						if (normalNateMaterial == null) {
							normalNateMaterial = baseNateMeshRenderer.materials[2];
						}
						Material[] warriorMaterials = baseNateMeshRenderer.materials;
						warriorMaterials[2] = warriorNateMaterial;
						baseNateMeshRenderer.materials = warriorMaterials;
					}

				}
			}

			break;

		case NateTransformationState.PACIFIST :
			if (pacifistSkirt != null) {
				pacifistSkirt.SetActive(true);
			}

			if (warriorPouldron != null) {
				warriorPouldron.SetActive(false);
			}

			if (pacifistTransformEffect != null) {
				GameObject pacifistTransformEffectObj = Instantiate(pacifistTransformEffect, 
				                                                Center.transform.position, 
				                                                Quaternion.identity);
				Destroy(pacifistTransformEffectObj, 3f);
			}

			if (baseNateMeshRenderer != null) {
				if (pacifistNateMaterial != null) {
					// sharedMaterials has the same count as materials, so this three-slot check
					// matches the other branches.
					if (baseNateMeshRenderer.sharedMaterials.Length >=3) {
						if (normalNateMaterial == null) {
							normalNateMaterial = baseNateMeshRenderer.materials[2];
						}
						Material[] pacifistMaterials = baseNateMeshRenderer.materials;
						pacifistMaterials[2] = pacifistNateMaterial;
						baseNateMeshRenderer.materials = pacifistMaterials;
					}
				}
			}

			break;
		}
		
	}
	#endregion
	public bool HasShieldSummoned()
	{
		return WeaponState == NateWeaponState.CRYSTAL_SHIELD || WeaponState == NateWeaponState.NORMAL_SHIELD;
	}

	#region Weapon Part
	/// <summary>
	/// Stores the state and sets the damage type and animation name prefix and affix, then shows
	/// the weapon objects. For example, CRYSTAL_SWORD gives LIGHT damage and prefix "_1", and
	/// CRYSTAL_SHIELD gives NORMAL damage and affix "(Shield)". An unlisted value throws after
	/// weaponState has been stored.
	/// </summary>
	public void SwitchWeapon(NateWeaponState s) {

		weaponState = s;
		switch (s) {
			case NateWeaponState.BASIC :
			case NateWeaponState.NORMAL_SWORD_1 :
			case NateWeaponState.NORMAL_SWORD_2 :
			case NateWeaponState.NORMAL_SWORD_3 :
			case NateWeaponState.NORMAL_SHIELD :
				// The plain states clear both the prefix and the affix, so nothing carries over
				// from a crystal state.
				BaseAttackDamageType = DamageType.NORMAL;
				AnimationPrefix = string.Empty;
				AnimationAffix = string.Empty;
				EnableWeapon(s);
			break;
			case NateWeaponState.CRYSTAL_SWORD :
				BaseAttackDamageType = DamageType.LIGHT;
				AnimationPrefix = "_1";
				AnimationAffix = string.Empty;
				EnableWeapon(s);
			break;
			case NateWeaponState.CRYSTAL_SHIELD :
				BaseAttackDamageType = DamageType.NORMAL;
				AnimationPrefix = string.Empty;
				AnimationAffix ="(Shield)";
				EnableWeapon( s );
			break;
			default :
			throw new ArgumentOutOfRangeException("s");
		}

	}

	/// <summary>
	/// Each state sets every one of the seven objects. The dagger shows only in BASIC,
	/// CRYSTAL_SWORD also shows Sword1, and CRYSTAL_SHIELD also shows NormalShield.
	/// </summary>
	private void EnableWeapon( NateWeaponState stateSword )
	{
		switch (stateSword)
		{
			case NateWeaponState.BASIC :
				Dagger.SetActive (true);
				Sword1.SetActive (false);
				Sword2.SetActive (false);
				Sword3.SetActive (false);
				CrystalSword.SetActive (false);
				NormalShield.SetActive (false);
				CrystalShield.SetActive (false);
			break;
			case NateWeaponState.NORMAL_SWORD_1 :
				Dagger.SetActive (false);
				Sword1.SetActive (true);
				Sword2.SetActive (false);
				Sword3.SetActive (false);
				CrystalSword.SetActive (false);
				NormalShield.SetActive (false);
				CrystalShield.SetActive (false);
			break;
			case NateWeaponState.NORMAL_SWORD_2 :
				Dagger.SetActive (false);
				Sword1.SetActive (false);
				Sword2.SetActive (true);
				Sword3.SetActive (false);
				CrystalSword.SetActive (false);
				NormalShield.SetActive (false);
				CrystalShield.SetActive (false);
			break;
			case NateWeaponState.NORMAL_SWORD_3 :
				Dagger.SetActive (false);
				Sword1.SetActive (false);
				Sword2.SetActive (false);
				Sword3.SetActive (true);
				CrystalSword.SetActive (false);
				NormalShield.SetActive (false);
				CrystalShield.SetActive (false);
			break;
			case NateWeaponState.CRYSTAL_SWORD :
				Dagger.SetActive (false);
				Sword1.SetActive (true);
				Sword2.SetActive (false);
				Sword3.SetActive (false);
				CrystalSword.SetActive (true);
				NormalShield.SetActive (false);
				CrystalShield.SetActive (false);
			break;
			case NateWeaponState.NORMAL_SHIELD :
				Dagger.SetActive (false);
				Sword1.SetActive (false);
				Sword2.SetActive (false);
				Sword3.SetActive (false);
				CrystalSword.SetActive (false);
				NormalShield.SetActive (true);
				CrystalShield.SetActive (false);
			break;

			case NateWeaponState.CRYSTAL_SHIELD :
				Dagger.SetActive (false);
				Sword1.SetActive (false);
				Sword2.SetActive (false);
				Sword3.SetActive (false);
				CrystalSword.SetActive (false);
				NormalShield.SetActive (true);
				CrystalShield.SetActive (true);
			break;
			default :
			throw new ArgumentOutOfRangeException("stateSword");
		}
	}
	#endregion

	/// <summary>
	/// Requires cleaveSpellAnimation to be assigned. It waits the clip's length but does not return
	/// to idle; the caller decides what follows.
	/// </summary>
	public IEnumerator PlayCleaveSpellAnimation()
	{

		string anim = cleaveSpellAnimation.AnimationName;
		if ( anim != string.Empty )
		{
			float length = GetAnimationLength(anim);
			PlayAnimation(anim);
			yield return new WaitForSeconds(length);
		}



		yield return null;
	}

	#region Pacifist Part
	public override void PlayDamageTakenAnimation( int damage )
	{
		base.PlayDamageTakenAnimation( damage );
	}

	/// <summary>
	/// The pacifist reaction runs only when the state is PACIFIST, the entity is not defending and
	/// a pacifist hit clip is named; otherwise the base handles the hit. It stops the current
	/// animation, plays the clip, turns toward the point at 95% of the clip's length and queues
	/// idle with a 0.1 crossfade. For example, a 2 s clip turns at 1.9 s. If the clip cannot be
	/// found, the turn is immediate.
	/// </summary>
	public override void PlayDamageTakenAnimationAndTurnTowards(int damage, Vector3 turnTowards)
	{
		if (transformationState == NateTransformationState.PACIFIST && !IsDefending && pacifistGetHitAnimation.AnimationName != string.Empty) 
		{
			Animation.Stop();
			if ( IsAlive) 
			{
				string anim = pacifistGetHitAnimation.AnimationName;
				if ( GetAnimation(anim) != null ) 
				{
                    Debug.Log("Damage : " + damage);
                    PlayAnimation(anim);
					float length = GetAnimationLength(anim);
					// IsAlive is checked again in the callback because the entity may die during
					// the delay.
					LAHelpers.ExecuteIn(length * 0.95f, () => {
						if (IsAlive) 
						{
							LookAtPointSmooth(turnTowards);
						}
					});
					
					// The idle is queued after the hit clip and goes through this class's
					// override, so the pacifist idle is chosen.
					PlayIdleAnimation(true, true, 0.1f, true);
				} 
				else 
				{
					if (IsAlive) 
					{
						LookAtPointSmooth(turnTowards);
					}

					PlayIdleAnimation(true, true, 0.1f, true);
				}
			} 
			else 
			{
				PlayIdleAnimation();
			}
        }
        else 
		{
            base.PlayDamageTakenAnimationAndTurnTowards(damage, turnTowards);
        }
    }

	public IEnumerator PlayIdleToSittingAnimation() 
	{
		string anim = idleToSittingAnimation.AnimationName;
		float length = 0f;
		
		if (anim != string.Empty) 
		{
			PlayAnimation(anim);
			length = GetAnimationLength(anim);
			yield return new WaitForSeconds(length);
		}
		yield return null;
	}

    /// <summary>
    /// The special idles need contextSensitive true, a living entity that is not stunned or
    /// defending, and health above critHP; otherwise the base runs. Taunting takes priority over
    /// pacifist, so a taunting pacifist at full health sits. The sitting and pacifist clips pass
    /// only queue, crossFade and randomStart, and an unnamed sitting clip plays nothing.
    /// </summary>
    public override void PlayIdleAnimation( bool contextSensitive = true, bool queue = false, float crossFade = DEFAULT_CROSSFADE, bool randomStart = false, PlayMode mode = PlayMode.StopSameLayer, QueueMode queueMode = QueueMode.CompleteOthers)
    {
		if (contextSensitive && IsAlive && !IsStunned && !IsDefending && HealthInPercent > critHP) 
		{
			if (isTaunting) 
			{
				string idleSittingAnim = idleSittingAnimation.AnimationName;
				if (idleSittingAnim != string.Empty) 
				{
					PlayAnimation(idleSittingAnim, queue, crossFade, randomStart);
				}
			}
			else 
			{
				if (transformationState == NateTransformationState.PACIFIST) {
					PlayPacifistIdleAnimation(contextSensitive, queue, crossFade, randomStart, mode, queueMode);
				}
				else 
				{
					base.PlayIdleAnimation(contextSensitive, queue, crossFade, randomStart, mode, queueMode);
				}				
			}
		} 
		else 
		{
			base.PlayIdleAnimation(contextSensitive, queue, crossFade, randomStart, mode, queueMode);
		}
    }

    /// <summary>
    /// Logs an error instead of playing anything when no pacifist idle clip is named.
    /// </summary>
    public void PlayPacifistIdleAnimation(bool contextSensitive = true, bool queue = false, float crossFade = DEFAULT_CROSSFADE, bool randomStart = false, PlayMode mode = PlayMode.StopSameLayer, QueueMode queueMode = QueueMode.CompleteOthers) {
		string anim = idlePacifistAnimation.AnimationName;
		if (anim != string.Empty) 
		{
			PlayAnimation(anim, queue, crossFade, randomStart);
		}
		else 
		{
			Debug.LogError("Nate does not have pacifist idle animation setup!: " + idlePacifistAnimation.AnimationName);
		}
    }

    /// <summary>
    /// Two phases: the transform clip, then the transition to pacifist idle. Each waits its own
    /// length, or zero with an error log if unnamed. The method neither changes the transformation
    /// state nor calls idle.
    /// </summary>
    public IEnumerator PlayPacifistTransformAnimation()
    {
		string pacifistTransformationAnimName = pacifistTransformAnimation.AnimationName;
		float pacifistTransformClipLength = 0f;
		if (pacifistTransformationAnimName != string.Empty) 
		{
			pacifistTransformClipLength = GetAnimationLength(pacifistTransformationAnimName);
			PlayAnimation(pacifistTransformationAnimName);
		} 
		else {
			Debug.LogError("Nate Combat Entity does not have Pacisfist Transform Animation set. ");
		}
		yield return new WaitForSeconds(pacifistTransformClipLength);

		string pacifistToPacifistIdleAnimName = pacifistToIdlePacifistAnimation.AnimationName;
		float pacifistToIdleClipLength = 0f;
		if (pacifistToPacifistIdleAnimName != string.Empty) 
		{
			pacifistToIdleClipLength = GetAnimationLength(pacifistToPacifistIdleAnimName);
			PlayAnimation(pacifistToPacifistIdleAnimName);		
		} 
		else {
			Debug.LogError("Nate Combat Entity does not have Pacisfist Transform to Pacifist Idle Animation set. ");
		}
	
		yield return new WaitForSeconds(pacifistToIdleClipLength);

    }

	/// <summary>
	/// Same two phases as the pacifist version, but a missing clip is skipped silently and idle is
	/// played at the end.
	/// </summary>
	public IEnumerator PlayWarriorTransformAnimation() 
	{
		string warriorAnimName = warriorTransformAnimation.AnimationName;
		float warriorClipLength = 0f;
		if (warriorAnimName != string.Empty) 
		{
			PlayAnimation(warriorAnimName);
			warriorClipLength = GetAnimationLength(warriorAnimName);
		}
		yield return new WaitForSeconds(warriorClipLength);
		
		string warriorToIdleAnimName = warriorTransformToIdleAnimation.AnimationName;
		float warriorToIdleClipLength = 0f;
		if (warriorToIdleAnimName != string.Empty) 
		{
			PlayAnimation(warriorToIdleAnimName);
			warriorToIdleClipLength = GetAnimationLength(warriorToIdleAnimName);
		}
		
		yield return new WaitForSeconds(warriorToIdleClipLength);
		
		PlayIdleAnimation();
	}

	/// <summary>
	/// Start, loop and end phases, then idle. A missing start clip logs an error and the other two
	/// log warnings, each phase then waiting zero seconds.
	/// </summary>
	public IEnumerator PlayCrystalAnimation() {
		
		string waveStartAnimName = crystalWaveStartAnimation.AnimationName;
		float waveStartClipLength = 0f;
		if (waveStartAnimName != string.Empty) 
		{
			PlayAnimation(waveStartAnimName);
			waveStartClipLength = GetAnimationLength(waveStartAnimName);
		} 
		else 
		{
			Debug.LogError("Nate Does not have Crystal Wave Start Animation Set.");
		}
		
		yield return new WaitForSeconds(waveStartClipLength);
		
		string waveLoopAnimName = crystalWaveLoopAnimation.AnimationName;
		float waveLoopClipLength = 0f;
		// The loop clip is started once and waited on for three of its lengths; for example, a 0.8
		// s clip holds for 2.4 s.
		int loopCount = 3;
		if (waveLoopAnimName != string.Empty) 
		{
			PlayAnimation(waveLoopAnimName);
			waveLoopClipLength = GetAnimationLength(waveLoopAnimName);
		} 
		else 
		{
			Debug.LogWarning("Nate Does not have Crystal Wave Loop Animation Set.");
		}
		
		yield return new WaitForSeconds(waveLoopClipLength * loopCount);
		
		string waveEndAnimName = crystalWaveEndAnimation.AnimationName;
		float waveEndClipLength = 0f;
		if (waveEndAnimName != string.Empty) 
		{
			PlayAnimation(waveEndAnimName);
			waveEndClipLength = GetAnimationLength(waveEndAnimName);
		} 
		else 
		{
			Debug.LogWarning("Nate Does not have Crystal Wave End Animation Set.");
		}
		yield return new WaitForSeconds(waveEndClipLength);
		
		PlayIdleAnimation();
	}

	/// <summary>
	/// Waits the clip's length, or zero if unnamed, then returns to idle.
	/// </summary>
	public IEnumerator PlayHitWeakSpotAnimation() 
	{
		string animName = hitWeakSpotAnimation.AnimationName;
		float length = 0f;
		if (animName != string.Empty) 
		{
			PlayAnimation(animName);
			length = GetAnimationLength(animName);
		}
		yield return new WaitForSeconds(length);
		PlayIdleAnimation();
	}
	#endregion
}
