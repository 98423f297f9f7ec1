/*
 * Lets the owner answer melee hits with a quick-time disarm of the attacker. While active, it sets
 * CanCounterDisarm on the owner. setDisarmData sets both the buff's own duration and the turns,
 * damage reduction and endurance loss later passed to DisarmBuff. The incoming damage passes
 * through unchanged.
 */
using System.Collections;
using UnityEngine;

public class CounterDisarmBuff : BaseBuff
{
	public override string Name
	{
		get
		{
			return "Counter Disarm";
		}
	}

	public override int Duration
	{
		get
		{
			return duration;
		}
		set
		{
			duration = value;
		}
	}

	public override string IconName
	{
		get
		{
			return "icon_buff_counter";
		}
	}

	private int duration = 1;

	public float reduceDamagePercentage = 0f;

	public int turnsCount = 1;

	public int enduranceDamage = 1;

	public override void Applied(UpdatedCombatChallengeEntity to, UpdatedCombatChallengeEntity by)
	{
		to.CanCounterDisarm = true;
		base.Applied(to, by);
	}

	public void setDisarmData(int turnsCount, int eduranceDamage, float reduceDamagePercentage)
	{
		this.turnsCount = turnsCount;
		// The counter buff lasts as many turns as the disarm it inflicts.
		Duration = turnsCount;
		enduranceDamage = eduranceDamage;
		this.reduceDamagePercentage = reduceDamagePercentage;
	}

	public override int OwnerAttacked(UpdatedCombatChallengeEntity attackedBy, int amount, DamageType damageType, bool isRangeAttack, bool isUnblockable = false)
	{
		// Damage passes through unchanged; isUnblockable is always passed as false.
		return base.OwnerAttacked(attackedBy, amount, damageType, isRangeAttack, false);
	}

	public override IEnumerator OwnerAttackedReaction(UpdatedCombatChallengeEntity attackedBy, int amount, DamageType damageType, bool isRangeAttack)
	{
		// Reacts only to melee hits, only while the owner is alive, and only if the owner
		// implements IDisarmAbility.
		if (AppliedTo != null && AppliedTo.IsAlive && !isRangeAttack)
		{
			var disarmObj = AppliedTo as IDisarmAbility;

			if (disarmObj != null)
			{
				if (!InstancedMonoBehaviour<QTEHandler>.Instance.HasTutorialBeenShown("CounterDisarm"))
				{
					var qteTut = InstancedMonoBehaviour<QTEHandler>.Instance.CreateQTETutorial(
						attackedBy, 0,
						"CounterDisarm", null, 0, 2f);

					while (!InstancedMonoBehaviour<QTEHandler>.Instance.TutorialWindow.hasBeenClosed)
					{
						yield return new WaitForSeconds(Time.deltaTime);
					}
				}

				var speedDiff = AppliedTo.EntityStats.Speed - attackedBy.EntityStats.Speed;
				// A slower or equal owner gets 0; e.g. owner Speed 30 against attacker 50 gives
				// -20, clamped to 0. The remapped value is passed as the QTE's last argument.
				speedDiff = Mathf.Clamp(speedDiff, 0, 25);
				var speed = LAHelpers.RemapClamped(speedDiff, 0f, 25f, 1f, 5f);

				var qte = InstancedMonoBehaviour<QTEHandler>.Instance.CreateQTE(
					attackedBy, 0,
					"CounterDisarm", null, 0, speed);

				// The result is read after a fixed 5 seconds rather than by polling IsRunning.
				yield return new WaitForSeconds(5f);

				// Any result but FAILURE plays the disarm animation and bash effect. Only MIDDLE
				// and SUCCESS apply DisarmBuff, and only SUCCESS includes endurance damage.
				if (qte.Result != QTEResult.FAILURE)
				{
					yield return StartCoroutine(disarmObj.PlayDisarmAnimation());

					if (InstancedMonoBehaviour<AbilityData>.Instance.BashEffect != null)
					{
						var bashEffect = Instantiate(InstancedMonoBehaviour<AbilityData>.Instance.BashEffect,
							attackedBy.Center.transform.position, attackedBy.transform.rotation) as GameObject;
						bashEffect.transform.Rotate(90f, 0f, 0f);
						Destroy(bashEffect, 1.5f);
					}

					switch (qte.Result)
					{
						case QTEResult.MIDDLE:
							var disarmBuff = ApplyBuff<DisarmBuff>(attackedBy, AppliedTo);
							disarmBuff.ApplyDisarm(turnsCount, reduceDamagePercentage, 0);
							break;
						case QTEResult.SUCCESS:
							disarmBuff = ApplyBuff<DisarmBuff>(attackedBy, AppliedTo);
							disarmBuff.ApplyDisarm(turnsCount, reduceDamagePercentage, enduranceDamage);
							break;
					}
				}
			}
		}

		yield return null;
	}

	protected override void Removed()
	{
		// Clears the flag set in Applied.
		AppliedTo.CanCounterDisarm = false;
		base.Removed();
	}
}
