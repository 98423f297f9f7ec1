/*
 * Drives a guard leader's scripted moves: a two-part counter-attack animation, and an oil-spray
 * attack. The spray's match lighting, throw and burn are timed as fractions of the spray
 * animation's length, and the attack ends with fire effects on each living entity the challenge
 * returns. Both are coroutines that run only through StartCoroutine. An electric shield buff and
 * object appear when the entity is alive below half health and its Name contains "Robot", checked
 * after each TakeDamage and at the end of the counter-attack.
 */
using UnityEngine;
using System.Collections;
using Prilatix.SoundClip;

public class UpdatedCombatChallengeEntity_GuardLeader : UpdatedCombatChallengeEntity, IRiotGuardCounterAttackAbility
{
	//Electric Shield
	[Header("Guard Leader Object References")]
	public GameObject electricShield;
	public GameObject oilSprayEffect;
	public GameObject lightMatchEffect;

	public GameObject gunEndSocket;

	[Header("Guard Leader Special Animations")]
	public CombatEntityAnimationData sprayOilAnimation;
	public CombatEntityAnimationData counterAttackAnimation_Part1;
	public CombatEntityAnimationData counterAttackAnimation_Part2;

	[Header("Guard Leader Special Sounds")]
	public SoundClip start;
	public SoundClip sprayOil;
	public SoundClip laugh;
	public SoundClip explosion;

	private bool shieldActive;

	private void TryPlaySound (SoundClip soundClip)
	{
		if (soundClip != null) { soundClip.Play(); }
	}

	#region counterAttackAnimation
	public IEnumerator PlayCounterAttackAnimation ()
	{
		// An empty AnimationName skips that part; each played part waits its full clip length
		// before the next one starts.
		string anim = counterAttackAnimation_Part1.AnimationName;
		if (anim != string.Empty)
		{
			float animLength = GetAnimationLength(anim);
			PlayAnimation(anim, false); 

			yield return new WaitForSeconds(animLength);
		}
		anim = counterAttackAnimation_Part2.AnimationName;
		if (anim != string.Empty)
		{
			float animLength = GetAnimationLength(anim);
			PlayAnimation(anim, false); 

			yield return new WaitForSeconds(animLength);
		}

		//Play Idle
		yield return null;
		// After one extra frame, returns to idle and rechecks the shield.
		PlayIdleAnimation();
		UpdateElectricShield(); //robot only
	}
	#endregion

	#region sprayOilAnimation
	public IEnumerator PlaySprayOilAnimation()
	{
		string anim = sprayOilAnimation.AnimationName;
		if (anim != string.Empty)
		{
			float animLength = GetAnimationLength(anim);
			PlayAnimation(anim, false);

			TryPlaySound(start);

			// The spray effect is parented to the gun socket, turned by a fixed offset from the
			// socket's forward, and destroyed after 5 s.
			if (oilSprayEffect != null && gunEndSocket != null)
			{
				GameObject oilObj = Instantiate(oilSprayEffect, gunEndSocket.transform.position, Quaternion.identity) as GameObject;
				oilObj.transform.parent = gunEndSocket.transform;
				oilObj.transform.localPosition = Vector3.zero;
				oilObj.transform.forward = gunEndSocket.transform.forward;
				oilObj.transform.Rotate(-27, -90, 0);
				Destroy(oilObj, 5.0f);
				yield return new WaitForSeconds(1.6f);
				TryPlaySound(sprayOil);
			}

			// The three marks below are cumulative fractions of the remaining length, each stored
			// as a gap from the one before. A length of 11.6 s leaves 10: 6.1 s to light the
			// match, 1.93 s more to throw it (8.03 in total) and 0.83 s more to burn (8.86 in
			// total).
			animLength -= 1.6f;

			float tillLightMatchTime = animLength * 0.61f;
			float tillThrowLightTime = (animLength * 0.803f) - tillLightMatchTime;
			float tillBurnTime = (animLength * 0.886f) - tillThrowLightTime - tillLightMatchTime;

			Debug.Log ("Light Match Time: " + tillLightMatchTime);
			Debug.Log ("Throw Match Time: " + tillThrowLightTime);
			Debug.Log ("Set on Fire Time: " + tillBurnTime);

			yield return new WaitForSeconds(tillLightMatchTime);

			//Light Match
			GameObject matchObj = null;
			if (lightMatchEffect != null && RightHandSocket != null) {
				matchObj = Instantiate (lightMatchEffect, RightHandSocket.transform.position,
					Quaternion.identity) as GameObject;
				matchObj.transform.parent = RightHandSocket.transform;
				matchObj.transform.localPosition = Vector3.zero;
			}

			yield return new WaitForSeconds(tillThrowLightTime - 0.2f);

			//Throw Match
			if (matchObj != null) {
				Vector3 pos = matchObj.transform.position;
				// Unparenting frees the match from the hand, so ThrowMatch can move it in world
				// space toward the combat centre over tillBurnTime. It is destroyed 0.2 s after it
				// lands.
				matchObj.transform.parent = null;
				matchObj.transform.position = pos;

				//Move to Position
				StartCoroutine (ThrowMatch (matchObj, Challenge.CombatCenterPosition, tillBurnTime));

				Destroy (matchObj, tillBurnTime +0.2f);
			}

			// The 0.3 s laugh delay plus the later tillBurnTime - 0.3 wait add up to tillBurnTime,
			// so the fire starts as the match arrives.
			yield return new WaitForSeconds(0.3f);


			TryPlaySound(laugh);

			yield return new WaitForSeconds(tillBurnTime - 0.3f);

			//Play fire effect over player team
			float timeLapsed = tillBurnTime + tillLightMatchTime + tillThrowLightTime;
			// Burn effects last for the rest of the animation plus 3 s; with the numbers above,
			// that is 10 - 8.86 + 3 = 4.14 s.
			if (Challenge != null && InstancedMonoBehaviour<AbilityData>.Instance.SetOnFireEffect != null)
			{
				var playerTeam = Challenge.GetEntities(onlyAlive: true);
				if (playerTeam != null)
				{
					TryPlaySound(explosion);
					foreach (UpdatedCombatChallengeEntity player in playerTeam)
					{
						GameObject burnEffect = Instantiate(InstancedMonoBehaviour<AbilityData>.Instance.SetOnFireEffect);
						burnEffect.transform.position = player.transform.position;
						Destroy(burnEffect, (animLength - timeLapsed) + 3);
					}
				}
			}

			yield return new WaitForSeconds(animLength - timeLapsed - 0.4f);
		}

		yield return null;

	}

	//Trow match
	private IEnumerator ThrowMatch (GameObject matchObj, Vector3 toPosition, float time)
	{
		// Progress advances by deltaTime / time each frame and is clamped to 1, so the last step
		// lands exactly on the target. A time of 0 makes the first step reach 1.
		float movePercent = 0.0f;
		Vector3 startPos = matchObj.transform.position;

		// Flat-tangent keys at (0,0) and (1,1) ease a vertical offset from 0 up to height on top
		// of the straight lerp, so the match ends 1 unit above toPosition.
		AnimationCurve movementCurve = new AnimationCurve();
		movementCurve.AddKey(new Keyframe(0, 0, 0, 0));
		movementCurve.AddKey(new Keyframe(1, 1, 0, 0));

		float height = 1.0f;

		while (true)
		{
			movePercent += Time.deltaTime * (1.0f / time);
			if (movePercent >= 1.0f)
			{
				movePercent = 1.0f;
			}

			matchObj.transform.position = Vector3.Lerp(startPos, toPosition, movePercent);
			matchObj.transform.position = new Vector3(matchObj.transform.position.x, 
				matchObj.transform.position.y + (movementCurve.Evaluate(movePercent) * height), matchObj.transform.position.z);

			if (movePercent >= 1.0f)
			{
				break;
			}

			yield return new WaitForEndOfFrame();
		}
	}

	#endregion

	#region Unity

	protected override void Start ()
	{
		DeactivateElectricShield();
		base.Start();
	}

	#endregion

	#region Override

	public override void TakeDamage(int reducedAmount)
	{
		base.TakeDamage(reducedAmount);
		UpdateElectricShield();
	}

	#endregion

	#region Electric Shield

	private void UpdateElectricShield()
	{
		// When the entity is dead, the buff and object are removed. When it is alive, the shield
		// turns on below 0.5 of health only for names containing "Robot", so a non-Robot leader at
		// 40% gets nothing.
		if (!IsAlive)
			DeactivateElectricShield(); //we must be dead deactivate it!!!
		else
		if (HealthInPercent < 0.5f && this.Name.Contains("Robot")) //under 50% of HP we will protect ourself with an electric shield
			ActivateElectricShield();
	}

	private void ActivateElectricShield()
	{
		if (shieldActive)
			return;

		// Stops later hits from applying the buff again; the GetBuff check also skips applying it
		// when one already exists.
		shieldActive = true;

		GuardLeaderElectricShieldBuff shield = GetBuff<GuardLeaderElectricShieldBuff>();
		if (shield == null)
			BaseBuff.ApplyBuff<GuardLeaderElectricShieldBuff>(this, this);

		if (electricShield != null)
			electricShield.SetActive(true);
	}

	private void DeactivateElectricShield()
	{
		GuardLeaderElectricShieldBuff shield = GetBuff<GuardLeaderElectricShieldBuff>();
		if (shield != null)
			shield.Remove();

		if (electricShield != null)
			electricShield.SetActive(false);

		shieldActive = false;
	}

	#endregion
}
