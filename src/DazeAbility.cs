/*
 * Dazes one randomly chosen opponent by applying a DazeBuff whose value is a fraction of that
 * target's Speed. A player-team caster must first run a QTE, preceded once by its tutorial. The
 * fraction then comes from the caster's Intellect scaled by the QTE success, and a failed QTE
 * dazes nobody. An enemy caster skips the QTE, uses the level's dazeSpeedPercentage and picks a
 * random entity from the player side. The caster's daze animation, if it has one, and the optional
 * caster and target effects play before and after the buff is applied.
 */
using UnityEngine;
using System.Collections;
using Prilatix.SoundClip;
using System.Linq;
using System.Collections.Generic;

public class DazeAbility : AbilityWithLevels 
{
	public DazeLevel[] levels;
	public override AbilityLevel[] Levels { get { return levels; } }

	public override string QTE_ID { get { return "Daze"; } }
	
	protected override IEnumerator CastChain (AbilityContext context)
	{
		UpdatedCombatChallengeEntity dazedEntity = null;
		DazeLevel level = levels[CurrentLevelIndex];

		// This level value is kept only on the enemy path; a player-team caster overwrites it
		// below.
		float dazeSpeedPercentage = level.dazeSpeedPercentage;
		int dazeTurnsCount = level.turnsCount;

		if (context.NewCaster.OnPlayerTeam)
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
			QTESkill qte = InstancedMonoBehaviour<QTEHandler>.Instance.CreateQTE(null, 0, "Daze");
			while (qte.IsRunning)
			{
				yield return new WaitForEndOfFrame();
			}
			
			// Example: Intellect 40 gives 0.4. A QTE SuccessPercentage of 0.5 then gives 0.2, so a
			// target with Speed 50 receives a DazeBuff value of 10.
			dazeSpeedPercentage = context.NewCaster.EntityStats.Intellect/100.0f;

			// On FAILURE dazedEntity stays null, so the whole application block below is skipped
			// and the ability just finishes.
			if (qte.Result != QTEResult.FAILURE)
			{
				dazeSpeedPercentage *= qte.SuccessPercentage;

				List<UpdatedCombatChallengeEntity> aliveEnemies = context.Challenge.GetEntities(onlyPlayerSide: false).ToList();
				if (aliveEnemies != null && aliveEnemies.Count > 0)
				{
					// The integer overload of Random.Range excludes the upper bound, so index runs
					// from 0 to Count - 1.
					int index = Random.Range(0, aliveEnemies.Count);
					dazedEntity = aliveEnemies[index];
				}
			}
		}
		else
		{
			List<UpdatedCombatChallengeEntity> playerTeam = context.Challenge.GetEntities(onlyPlayerSide: true).ToList();
			if (playerTeam != null && playerTeam.Count > 0)
			{
				int index = Random.Range(0, playerTeam.Count);
				dazedEntity = playerTeam[index];
			}
		}

		if (dazedEntity != null)
		{
            // Only casters that implement IDazeAbility play a daze animation, and the cast waits
            // for it to finish.
            IDazeAbility dazeObj = context.NewCaster as IDazeAbility;
            if (dazeObj != null) {
                yield return StartCoroutine(dazeObj.PlayDazeAnimation(context, dazedEntity));
            }

			// Each spawned effect is destroyed after 2 seconds, while the cast waits 1 second
			// before moving on.
			if (InstancedMonoBehaviour<AbilityData>.Instance.Daze_CasterEffect != null)
			{
				Destroy(Instantiate(InstancedMonoBehaviour<AbilityData>.Instance.Daze_CasterEffect, context.NewCaster.transform.position, context.NewCaster.transform.rotation), 2f);
				yield return new WaitForSeconds(1f);
			}

			BaseBuff.ApplyBuff<DazeBuff>(dazedEntity, context.NewCaster, dazedEntity.EntityStats.Speed * dazeSpeedPercentage);

			if (InstancedMonoBehaviour<AbilityData>.Instance.Daze_TargetEffect != null)
			{
				Destroy(Instantiate(InstancedMonoBehaviour<AbilityData>.Instance.Daze_TargetEffect, dazedEntity.transform.position, dazedEntity.transform.rotation), 2f);
				yield return new WaitForSeconds(1f);
			}
		}
		
		yield return null;
		Finish(context);
	}
	
	[System.Serializable]
	public class DazeLevel : AbilityLevel
	{
		public float dazeSpeedPercentage = 0.3f;
		public int turnsCount = 1;
	}
}
