/*
 * Runs one setup step per challenge, chosen by name: Execute starts the coroutine whose method
 * name equals MethodToUse and passes it the challenge. Each step prepares buffs, weapons, camera
 * moves or leftover objects for its challenge. Each shown step ends by calling
 * challenge.InitializeFinished with IsRestartPlay.
 */
using System.Collections;
using UnityEngine;
using SolnoVik.V3.Gameplay.CombatChallenge.EntityImplementations;

public class UpdatedChallengeInitializationSequence : MonoBehaviour
{
	public string MethodToUse;

	public void Execute(UpdatedCombatChallenge updatedCombatChallenge)
	{
		Debug.Log("OP SHIT!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!");
		// StartCoroutine(string, object) looks the method up by name on this component, so
		// MethodToUse must match one of the private coroutines exactly, case included.
		StartCoroutine(MethodToUse, updatedCombatChallenge);
	}

	private IEnumerator C1P1_Challenge2(UpdatedCombatChallenge challenge)
	{
		// The intro plays only on a first play. The camera follows Nate while both characters run
		// to their fight positions for 3 s, then the camera returns to its starting pose, and
		// setup ends 0.5 s later. Restarts skip straight to InitializeFinished.
		if (!challenge.IsRestartPlay)
		{
			Vector3 originalPos = challenge.Camera.transform.position;
			Quaternion originalRot = challenge.Camera.transform.rotation;
			ChallengeCameraPather camPather = challenge.Camera.GetComponent<ChallengeCameraPather>();
			camPather.FollowTarget(challenge.Nate, new Vector3(0.7f, 0.35f, 0f), Quaternion.Euler(35f, 275f, 0f));
			StartCoroutine(challenge.Tlob.RunTo(camPather.tlobFightPos.position, 3f, 0f));
			StartCoroutine(challenge.Nate.RunTo(camPather.nateFightPos.position, 3f, 0f));
			yield return new WaitForSeconds(3f);
			camPather.MoveToPoint(originalPos, originalRot);
			// Rect(0, 0, 1, 1) makes the camera draw to the whole screen.
			challenge.Camera.rect = new Rect(0f, 0f, 1f, 1f);
			yield return new WaitForSeconds(0.5f);
		}
		challenge.InitializeFinished(challenge.IsRestartPlay);
	}

	private IEnumerator C1P1_Challenge3(UpdatedCombatChallenge challenge)
	{
		TlobShieldBuff tlobShieldBuff = BaseBuff.ApplyBuff<TlobShieldBuff>(challenge.Nate, challenge.Tlob);
		// The shield visual comes from the challenge's direct child named GooShield.
		tlobShieldBuff.ShieldParticle = challenge.transform.FindChild("GooShield").GetComponent<GooShieldScript>();
		challenge.InitializeFinished(challenge.IsRestartPlay);
		yield break;
	}

	private IEnumerator C1P2_ShadowMinions(UpdatedCombatChallenge challenge)
	{
		UpdatedCombatChallengeEntity_Nate nateEntity = (UpdatedCombatChallengeEntity_Nate)challenge.GetEntityByName("Nate");
		// Knowing NATE_SUMMON_SWORD starts Nate with the sword and a SwordBuff with a Duration of
		// 4; otherwise he starts with the shield and a ShieldBuff.
		if (PlayerCharacter.Nate.AdditionalAbilities.Contains("NATE_SUMMON_SWORD"))
		{
			nateEntity.SwitchWeapon(NateWeaponState.NORMAL_SWORD_1);
			SwordBuff swordBuff = BaseBuff.ApplyBuff<SwordBuff>(nateEntity, nateEntity);
			swordBuff.Duration = 4;
		}
		else
		{
			nateEntity.SwitchWeapon(NateWeaponState.NORMAL_SHIELD);
			ShieldBuff shieldBuff = BaseBuff.ApplyBuff<ShieldBuff>(nateEntity, nateEntity);
		}
		challenge.InitializeFinished(challenge.IsRestartPlay);
		yield break;
	}

	private IEnumerator C1P2_ShadowBoss(UpdatedCombatChallenge challenge)
	{
		Debug.Log("Shadow boss init + " + challenge.IsRestartPlay);
		// On a restart, every loaded summoned shadow minion object is destroyed before setup ends,
		// so the fight starts with no summons.
		if (challenge.IsRestartPlay)
		{
			UpdatedCombatChallengeEntity_SummonedShadowMinion[] minions = Object.FindObjectsOfType<UpdatedCombatChallengeEntity_SummonedShadowMinion>();
			for (int i = 0; i < minions.Length; i++)
			{
				Object.Destroy(minions[i].gameObject);
			}
		}
		challenge.InitializeFinished(challenge.IsRestartPlay);
		yield break;
	}

	private IEnumerator C2P2_DorcHealthOrShield(UpdatedCombatChallenge challenge)
	{
		LevelScript_Chapter2_Scene5 script = LevelScript.GetScript<LevelScript_Chapter2_Scene5>();
		// A pick of 0 gives both Nate and Tlob a team shield, both using the one GooShieldTeam
		// visual. Any other value starts Dorc at half health (0.5) and plays his idle animation.
		if (script.ShieldOrBurstPick == 0)
		{
			TlobTeamShieldBuff tlobShieldBuff = BaseBuff.ApplyBuff<TlobTeamShieldBuff>(challenge.Nate, challenge.Tlob);
			TlobTeamShieldBuff tlobShieldBuff2 = BaseBuff.ApplyBuff<TlobTeamShieldBuff>(challenge.Tlob, challenge.Tlob);
			tlobShieldBuff.ShieldParticle = challenge.transform.FindChild("GooShieldTeam").GetComponent<GooTeamShieldScript>();
			tlobShieldBuff2.ShieldParticle = challenge.transform.FindChild("GooShieldTeam").GetComponent<GooTeamShieldScript>();
			Debug.Log("Cast level 2 shield on player team");
		}
		else
		{
			Debug.Log("Start dorc on low hp");
			challenge.GetEntityByName("Dorc").HealthInPercent = 0.5f;
			challenge.GetEntityByName("Dorc").PlayIdleAnimation();
		}
		challenge.InitializeFinished(challenge.IsRestartPlay);
		yield break;
	}

	private IEnumerator C3P4_Challenge1(UpdatedCombatChallenge challenge)
	{
		Debug.Log("TEST!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!");
		Debug.Log("TEST!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!");
		TlobShieldBuff tlobShieldBuff = BaseBuff.ApplyBuff<TlobShieldBuff>(challenge.Tlob, challenge.Tlob);
		// The shield visual comes from the challenge's direct child named GooShield.
		tlobShieldBuff.ShieldParticle = challenge.transform.FindChild("GooShield").GetComponent<GooShieldScript>();
		challenge.InitializeFinished(challenge.IsRestartPlay);
		yield break;
	}

	private IEnumerator C3P4_Challenge2(UpdatedCombatChallenge challenge)
	{
		Debug.Log("test start challenge Mya against golems");
		Debug.Log("Amazon : " + PlayerCharacter.Mya.GetTraitPoints(Trait.TraitType.AMAZON) + " Dancer : " + PlayerCharacter.Mya.GetTraitPoints(Trait.TraitType.DANCER));
		// The axe is used only if Mya knows MYA_SUMMON_AXE and her Amazon points are at least her
		// Dancer points, so a 3–3 tie still picks the axe. Otherwise her weapon is left as it is.
		if (PlayerCharacter.Mya.GetTraitPoints(Trait.TraitType.AMAZON) >= PlayerCharacter.Mya.GetTraitPoints(Trait.TraitType.DANCER) && PlayerCharacter.Mya.AdditionalAbilities.Contains("MYA_SUMMON_AXE"))
		{
			Debug.Log("test start challenge with axe");
			UpdatedCombatChallengeEntity_Mya myaEntity = (UpdatedCombatChallengeEntity_Mya)challenge.GetEntityByName("Mya");
			myaEntity.SwitchWeapon(MyaWeaponState.AXE);
			AxeBuff axeBuff = BaseBuff.ApplyBuff<AxeBuff>(myaEntity, myaEntity);
		}
		challenge.InitializeFinished(challenge.IsRestartPlay);
		yield break;
	}

	private IEnumerator C4P5_Challenge_SwissBoss(UpdatedCombatChallenge challenge)
	{
		// The crystal sword takes precedence when both abilities are known; with neither, no
		// ability is cast.
		if (PlayerCharacter.Nate.AdditionalAbilities.Contains("NATE_SUMMON_CRYSTAL_SWORD"))
		{
			challenge.ExecuteNonCombatAbility("NATE_SUMMON_CRYSTAL_SWORD_NO_TRAGET", challenge.Nate);
		}
		else if (PlayerCharacter.Nate.AdditionalAbilities.Contains("NATE_SUMMON_CRYSTAL_SHIELD"))
		{
			challenge.ExecuteNonCombatAbility("NATE_SUMMON_CRYSTAL_SHIELD", challenge.Nate);
		}
		challenge.InitializeFinished(challenge.IsRestartPlay);
		yield break;
	}
}
