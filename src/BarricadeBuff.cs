/*
 * Turns hits on the barricade into a penalty for the attacker and lowers the barricade's own
 * health step by step. The barricade itself takes no damage from the hit. OwnerAttacked drains the
 * attacker's health or endurance, depending on the barricade mode. It then counts the hit and sets
 * the barricade's health to a target that falls with each enemy counted.
 */
using UnityEngine;

public class BarricadeBuff : BaseBuff
{
	public override int Duration
	{
		get
		{
			// Counted by OwnerEndOfTurn like any other duration, so the buff is removed only after
			// 999 end-of-turns.
			return 999;
		}
	}

	public override string Name
	{
		get
		{
			return "Barricade Defense";
		}
	}

	private int current;

	public override void Applied(UpdatedCombatChallengeEntity to, UpdatedCombatChallengeEntity by)
	{
		base.Applied(to, by);
		// Resets the hit counter that drives the health target in OwnerAttacked.
		current = 0;
	}

	public override int OwnerAttacked(UpdatedCombatChallengeEntity attackedBy, int amount, DamageType damageType, bool isRangeAttack = false, bool isUnblockable = false)
	{
		UpdatedCombatChallengeCh4 challenge = (UpdatedCombatChallengeCh4)attackedBy.Challenge;
		BarricadeHandler barricadeHandler = GetComponentInChildren<BarricadeHandler>();
		// Each hit costs the attacker one round's share of a full bar; e.g. 4 total rounds gives
		// 0.25, and 0 or fewer rounds gives no loss.
		float roundFraction = (challenge.barricadeCombatTotalRounds <= 0) ? 0f : (1f / challenge.barricadeCombatTotalRounds);
		if (barricadeHandler.barricade.mode == Barricade.BarricadeMode.OFFENSIVE)
		{
			// E.g. roundFraction 0.25, MaxHealth 200 and multiplier 2 give 100 health lost. The
			// amount is capped at Health - 1, though never below 1.
			float healthLoss = roundFraction * attackedBy.MaxHealth * barricadeHandler.barricade.getSubtractionMultiplier();
			int healthDamage = (int)healthLoss;
			if (healthDamage >= attackedBy.Health)
			{
				healthDamage = Mathf.Clamp(attackedBy.Health - 1, 1, int.MaxValue);
			}
			attackedBy.TakeDamage(healthDamage);
		}
		if (barricadeHandler.barricade.mode == Barricade.BarricadeMode.DEFENSIVE)
		{
			// Uses the same formula as the offensive branch, applied to the Endurance stat and
			// taken from CurrentEndurance.
			float enduranceLoss = roundFraction * attackedBy.EntityStats.Endurance * barricadeHandler.barricade.getSubtractionMultiplier();
			int enduranceDamage = (int)enduranceLoss;
			if (enduranceDamage >= attackedBy.EntityStats.CurrentEndurance)
			{
				enduranceDamage = Mathf.Clamp(attackedBy.EntityStats.CurrentEndurance - 1, 1, int.MaxValue);
			}
			attackedBy.EntityStats.CurrentEndurance -= enduranceDamage;
		}
		current++;
		UpdatedCombatChallengeEntity barricadeEntity = GetComponent<UpdatedCombatChallengeEntity>();
		// 1f * current makes the division floating point. E.g. MaxHealth 400, roundFraction 0.25,
		// current 1 of 4 enemies gives 0.25 * 400 * 0.75 = 75.
		float targetHealthValue = roundFraction * (barricadeEntity.MaxHealth * (1f - 1f * current / challenge.barricadeTotalCombatEnemies));
		int targetHealth = Mathf.Clamp((int)targetHealthValue, 1, int.MaxValue);
		// After the last counted enemy, the health is pinned at 1 whatever the formula gave.
		if (current == challenge.barricadeTotalCombatEnemies)
		{
			targetHealth = 1;
		}
		// The health is moved to the target in whichever direction is needed, by healing or by
		// damage.
		if (targetHealth > barricadeEntity.Health)
		{
			barricadeEntity.HealDamage(targetHealth - barricadeEntity.Health);
		}
		else
		{
			barricadeEntity.TakeDamage(barricadeEntity.Health - targetHealth);
		}
		// Returning 0 passes zero damage on to the next buff in the chain.
		return 0;
	}
}
