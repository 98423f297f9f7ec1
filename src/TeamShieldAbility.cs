/*
 * Casts a shield over all living allies after a QTE that does not fail. Each ally gets a
 * TlobTeamShieldBuff with the QTE's success percentage as potency and the level's turn count. One
 * shared particle is created at the allies' centre only when every ally received a new buff. That
 * particle is linked to each ally's buff.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Prilatix.SoundClip;
using UnityEngine;

public class TeamShieldAbility : AbilityWithLevels
{
	[Serializable]
	public class TeamShieldAbilityLevel : AbilityLevel
	{
		public int turnsCount = 2;
	}

	public override string QTE_ID
	{
		get
		{
			return "MagicShield";
		}
	}

	public override AbilityLevel[] Levels
	{
		get
		{
			return levels;
		}
	}

	public TeamShieldAbility.TeamShieldAbilityLevel[] levels;

	public GameObject TeamShieldParticle;

	protected override IEnumerator CastChain(AbilityContext context)
	{
		var caster = context.NewCaster;

		if (!InstancedMonoBehaviour<QTEHandler>.Instance.HasTutorialBeenShown(QTE_ID))
		{
			var qteTut = InstancedMonoBehaviour<QTEHandler>.Instance.CreateQTETutorial(
				null, 0,
				QTE_ID, null, 0, 2f);

			while (!InstancedMonoBehaviour<QTEHandler>.Instance.TutorialWindow.hasBeenClosed)
			{
				yield return new WaitForSeconds(Time.deltaTime);
			}

			yield return new WaitForSeconds(1f);
		}

		var qte = InstancedMonoBehaviour<QTEHandler>.Instance.CreateQTE(
			null,
			0,
			QTE_ID,
			null,
			0,
			2f);

		while (qte.IsRunning)
		{
			yield return new WaitForEndOfFrame();
		}

		if (qte.Result != QTEResult.FAILURE)
		{
			caster.PlayAnimation("SpellShield", false, 0.05f);
			yield return new WaitForSeconds(1.5f);

			// Allies are gathered after the 1.5 s animation wait, so only those still alive then
			// are shielded.
			var allies = context.Challenge.GetAliveAllies(caster);

			var shouldCreateNewParticle = true;

			foreach(var ally in allies)
			{
				bool appliedNew;
				var tlobShieldBuff = BaseBuff.ApplyBuff<TlobTeamShieldBuff>(ally, caster, out appliedNew, qte.SuccessPercentage);
				// The level's turn count is written on each cast, including onto an existing buff
				// whose count ApplyBuff has already reset.
				tlobShieldBuff.durationTurns = levels[CurrentLevelIndex].turnsCount;

				if (!appliedNew)
				{
					// One reapplied ally is enough to skip creating a new shared particle.
					shouldCreateNewParticle = false;
				}
			}

			if(shouldCreateNewParticle)
			{
				// calculate center position between allies
				var centroid = Vector3.zero;
				var count = 0;
				foreach(var target in allies)
				{
					centroid += target.transform.position;
					count++;
				}

				// E.g. allies at (0,0,0) and (4,0,2) give a centre of (2,0,1).
				centroid /= count;

				var rot = Quaternion.Euler(0f, allies[0].transform.eulerAngles.y, 0f);
				var effect = Instantiate(TeamShieldParticle, centroid, rot) as GameObject;
				// The particle faces from the allies' centre toward the combat centre.
				effect.transform.forward = (context.Challenge.CombatCenterPosition - centroid).normalized;

				foreach(var ally in allies)
				{
					// Every ally's buff references the same particle component, and each ally is
					// registered as one of its users.
					var shieldParticle = effect.GetComponent<GooTeamShieldScript>();
					ally.GetBuff<TlobTeamShieldBuff>().ShieldParticle = shieldParticle;
					shieldParticle.AddUser(ally);
				}
			}

			TryPlaySoundEffect(0);
			caster.PlayIdleAnimation(true, true, 0f);

			yield return new WaitForSeconds(1f);
		}

		Finish(context);
	}
}
