/*
 * Drains life from the first target after a one-time tutorial and a DrainLife QTE. On any result
 * other than FAILURE it shows "Drained!" and draws three line-renderer beams from caster to
 * midpoint to target. The beams hold for 2.5 seconds and then fade over one second. After that it
 * plays sound 0, damages the target and heals the caster by the same amount. The beams, damage and
 * heal run only when levels are configured; Finish runs on every path.
 */
using System;
using System.Collections;
using Prilatix.SoundClip;
using System.Collections.Generic;
using UnityEngine;

public class DrainAbility : AbilityWithLevels
{
	public DrainAbilityLevel[] levels;
	
	public override AbilityLevel[] Levels { get { return levels; } }

	public override string QTE_ID { get { return "DrainLife"; } }

	protected override IEnumerator CastChain (AbilityContext context) 
	{
		if (!InstancedMonoBehaviour<QTEHandler>.Instance.HasTutorialBeenShown(QTE_ID))
		{
			QTESkill qteTut = InstancedMonoBehaviour<QTEHandler>.Instance.CreateQTETutorial(null, 0, QTE_ID);
			while (!InstancedMonoBehaviour<QTEHandler>.Instance.TutorialWindow.hasBeenClosed)
			{
				yield return new WaitForSeconds(Time.deltaTime);
			}
			yield return new WaitForSeconds(1f);
		}

		UpdatedCombatChallengeEntity caster = context.NewCaster;
		UpdatedCombatChallengeEntity target = context.NewGetTarget(0);

		QTESkill qte = InstancedMonoBehaviour<QTEHandler>.Instance.CreateQTE(target, 0, "DrainLife", null, 1);
		while (qte.IsRunning)
		{
			yield return new WaitForEndOfFrame();
		}

		if (qte.Result != QTEResult.FAILURE)
		{
			// Halving the normalized direction times the distance gives the point halfway between
			// caster and target, where the middle effect is placed.
			float dist = Vector3.Distance(caster.transform.position, target.transform.position);
			Vector3 dir = target.transform.position - caster.transform.position;
			dir = dir.normalized * dist/2;
			Vector3 center = caster.transform.position + dir;

			InstancedMonoBehaviour<DamageTextHandler>.Instance.DisplayText(target, "Drained!", Color.red, 1f, false);

			if (levels != null && levels.Length > 0)
			{
				GameObject startPoint = (GameObject)Instantiate(InstancedMonoBehaviour<AbilityData>.Instance.DrainLifeStartPointEffect, caster.transform.position, Quaternion.identity);
				GameObject middlePoint = (GameObject)Instantiate(InstancedMonoBehaviour<AbilityData>.Instance.DrainLifeMiddlePointEffect, center, Quaternion.identity);
				GameObject endPoint = (GameObject)Instantiate(InstancedMonoBehaviour<AbilityData>.Instance.DrainLifeEndPointEffect, target.transform.position, Quaternion.identity);

				List<Vector3> startPoints = new List<Vector3>();
				List<LineRenderer> renderers = new List<LineRenderer>();
				// Only children of the start effect that have a LineRenderer supply both a
				// renderer and a start point, so renderer i and start point i come from the same
				// child.
				foreach (Transform transformPoint in startPoint.transform)
				{
					LineRenderer lineRenderer = transformPoint.GetComponent<LineRenderer>();
					if (lineRenderer != null)
					{
						renderers.Add(lineRenderer);
						startPoints.Add(transformPoint.position);
					}
				}

				List<Vector3> middlePoints = new List<Vector3>();
				foreach (Transform transformPoint in middlePoint.transform)
				{
					middlePoints.Add(transformPoint.position);
				}

				List<Vector3> endPoints = new List<Vector3>();
				foreach (Transform transformPoint in endPoint.transform)
				{
					// Only children whose name contains "endPoint" count as beam ends, and they
					// are matched to renderers by order.
					if (transformPoint.name.Contains("endPoint"))
					{
						endPoints.Add(transformPoint.position);
					}
				}

				// Each beam is three points: caster side, midpoint and target side, paired by
				// index across the three effects.
				for (int i = 0; i < 3; i++)
				{
					renderers[i].SetPosition(0, startPoints[i]);
					renderers[i].SetPosition(1, middlePoints[i]);
					renderers[i].SetPosition(2, endPoints[i]);
				}
				yield return new WaitForSeconds(2.5f);

				float fadeoutTime = 1.0f;
				float currentAlpha = 1f;
				Color usedColor = Color.white;
				while (fadeoutTime > 0)
				{
					// Alpha falls from 1 toward 0 as fadeoutTime runs down from 1 second. It is
					// applied after the frame yield, so each frame shows the value computed just
					// before.
					currentAlpha = Mathf.Lerp(0, 1f, fadeoutTime / 1.0f);
					fadeoutTime -= Time.deltaTime;
					
					yield return new WaitForEndOfFrame();

					usedColor.a = currentAlpha;
					for (int i = 0; i < 3; i++)
					{
						renderers[i].SetColors(usedColor, usedColor);
					}
				}

				Destroy(startPoint);
				Destroy(middlePoint);
				Destroy(endPoint);

				TryPlaySoundEffect(0);
				
				// A full SUCCESS gives potency 1.0. Any other non-failure result gives
				// SuccessPercentage minus 0.1, for example 0.6 gives 0.5.
				float potency = qte.Result == QTEResult.SUCCESS ? 1.0f : qte.SuccessPercentage - 0.1f;
				var level = levels[CurrentLevelIndex];
				// Example: potency 0.5, TotalIntellect 20 and multiplier 3 give 30. The cast to
				// int truncates any fraction, and the same amount is then taken from the target
				// and healed to the caster.
				int damage = (int)(potency * caster.EntityStats.TotalIntellect * level.drainIntelligenceMultiplier);
				
				target.TakeDamage(damage);
				caster.HealDamage(damage);
			}
			
			yield return null;
		}
		
		Finish(context);
	}

	[Serializable]
	public class DrainAbilityLevel : AbilityLevel
	{
		public float drainIntelligenceMultiplier = 3.0f;
	}
}
