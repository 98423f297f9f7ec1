/*
 * Has an enemy caster throw six dynamite bombs, one per frame, each at a random entity from the
 * player side. Every bomb runs its own coroutine. It flies along a Lerp in the horizontal plane,
 * with its height shaped by MovementCurve, then waits briefly, explodes with a random sound and
 * effect, and deals a random 10–15% magic base attack. The cast waits a fixed 2 seconds after the
 * last throw before finishing and does not wait for the bomb coroutines. Any target passes
 * NewValidateTarget.
 */
using Prilatix.SoundClip;
using System;
using System.Collections;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;

public class DorcBombThrowAbility : Ability
{
	public AnimationCurve		MovementCurve;
	public GameObject			DynamitePrefab;
	public GameObject			ExplosionEffect;
	public float				MoveTime = 0.25f;
	public List<AudioClip> DynamiteExplosionSounds;
	public float DynamiteExplosionVolume = 1.0f;

	/// <summary>
	/// Bounds of the per-bomb damage multiplier handed to DoBaseAttack.
	/// </summary>
	float minSingleBombDamage = 0.10f;
	float maxSingleBombDamage = 0.15f;

	/// <summary>
	/// Shared between the cast loop and ThrowBomb; each ThrowBomb reads it as it starts.
	/// </summary>
	bool gainSpiritOnce = true;
	protected override IEnumerator CastChain (AbilityContext context)
	{
		UpdatedCombatChallengeEntity caster = context.NewCaster;
		caster.PlayAnimation("Special Attack Dynamite", false, 0.1f);

		// The idle animation resumes 38% of the way into the throw clip, and the bombs are
		// released after that.
		yield return new WaitForSeconds(caster.Animation["Special Attack Dynamite"].length * 0.38f);

		caster.PlayIdleAnimation(true, false, 0.1f);

		// Each bomb reads gainSpiritOnce when thrown, so only the first bomb hit gains spirit.
		gainSpiritOnce = true;
		for (int i = 0; i < 6; i++)
		{
			// Randomly pick a target out of all valid targets
			var target = ExtRandom<UpdatedCombatChallengeEntity>.Choice(context.Challenge.GetEntities(onlyPlayerSide: true).ToList());

			// Start the bomb thrower coroutine without waiting for it
			StartCoroutine(ThrowBomb(context, caster, target));

			gainSpiritOnce = false;
			yield return new WaitForEndOfFrame();
		}
		yield return new WaitForSeconds(2);

		// end throwing, yield until complete
		Finish(context);
	}

	private IEnumerator ThrowBomb(AbilityContext context, UpdatedCombatChallengeEntity caster, UpdatedCombatChallengeEntity target)
	{
		// StartCoroutine runs ThrowBomb synchronously up to its first yield, so this copy happens
		// before the loop sets the flag to false. Only the bomb started at i = 0 therefore sees
		// true.
		bool gainSpirit = gainSpiritOnce;
		float height = UnityEngine.Random.Range(0.8f, 1.5f);
		float speedPercent = UnityEngine.Random.Range(0.95f, 1.3f);
		float waitTime = UnityEngine.Random.Range(0.5f, 1.5f);

		// The bomb spawns in the left-hand socket at 0.35 scale so its world start position is the
		// hand. It is then unparented so it can fly freely.
		GameObject dynamite = (GameObject)Instantiate(DynamitePrefab, Vector3.zero, Quaternion.identity);
		dynamite.transform.parent = caster.LeftHandSocket.transform;
		dynamite.transform.localEulerAngles = Vector3.zero;
		dynamite.transform.localPosition = Vector3.zero;
		dynamite.transform.localScale = Vector3.one * 0.35f;

		Vector3 startPoint = Vector3.zero;
		startPoint = dynamite.transform.position;

		Vector3 endPoint = target.transform.position;
		// Lands within a 0.7-radius circle around the target in the XZ plane, raised by 0.2.
		Vector2 offset = UnityEngine.Random.insideUnitCircle * 0.7f;
		endPoint.x += offset.x;
		endPoint.z += offset.y;
		endPoint.y += 0.2f;

		dynamite.transform.parent = null;
		float movePercent = 0.0f;

		while (true)
		{   
			// Progress per second is speedPercent / MoveTime. With MoveTime 0.25 and speedPercent
			// 1.3 that is 5.2 per second, so the flight takes about 0.19 s.
			movePercent += Time.deltaTime * (1.0f / MoveTime) * speedPercent; 
			if (movePercent >= 1.0f)
			{
				movePercent = 1.0f;
			}
			dynamite.transform.position = Vector3.Lerp(startPoint, endPoint, movePercent);
			// The Lerp supplies x and z, while y is the landing height plus the curve value times
			// the random height, so the arc's shape comes from MovementCurve.
			dynamite.transform.position = new Vector3(dynamite.transform.position.x, endPoint.y + MovementCurve.Evaluate(movePercent) * height, dynamite.transform.position.z);


			if (movePercent >= 1.0f) { break; }

			yield return new WaitForEndOfFrame();
		}

		// The fuse delay is half of a random 0.5–1.5, so 0.25 to 0.75 seconds after landing.
		yield return new WaitForSeconds(0.5f * waitTime);

		// Play explosion Sound
		AudioClip clip = ExtRandom<AudioClip>.Choice(DynamiteExplosionSounds);
		if (clip != null)
		{
			//Link it to the spell category.
			InstancedMonoBehaviour<SoundManager>.Instance.GetManager("SPELL").PlayClip(clip, SoundManager.EFFECT_SOUND * this.DynamiteExplosionVolume);
		}

		GameObject ani = (GameObject)Instantiate(ExplosionEffect, dynamite.transform.position, Quaternion.identity);
		Destroy(ani, 3.0f);
		// Destory the dynamite
		Destroy(dynamite);

		// Deal 10-15% damage as magic damage
		float damageMultiplier = UnityEngine.Random.Range(minSingleBombDamage, maxSingleBombDamage);
		// gainSpirit is this bomb's own copy of the shared flag.
		yield return StartCoroutine(context.Challenge.DoBaseAttack(context.NewCaster, target, false, false, DamageType.MAGIC, damageMultiplier, gainSpirit));
	}

	public override bool NewValidateTarget (AbilityContext context, UpdatedCombatChallengeEntity target)
	{
		return true;
	}
}
