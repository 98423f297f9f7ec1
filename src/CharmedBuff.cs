/*
 * Shows a charm effect on the entity while the buff lasts and destroys it on removal. The duration
 * is settable and starts at 3. Name and IconName keep the base defaults.
 */
using UnityEngine;

public class CharmedBuff : BaseBuff
{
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

	public override bool RemoveOnDeath
	{
		get
		{
			return true;
		}
	}

	private GameObject charmedEffect;

	private int duration = 3;

	public override void Applied(UpdatedCombatChallengeEntity to, UpdatedCombatChallengeEntity by)
	{
		if (InstancedMonoBehaviour<AbilityData>.Instance.CharmedEffect != null)
		{
			// The effect is spawned at the target before base.Applied registers the buff, and is
			// turned 90 degrees on X.
			charmedEffect = Instantiate(InstancedMonoBehaviour<AbilityData>.Instance.CharmedEffect,
				to.transform.position, to.transform.rotation) as GameObject;
			charmedEffect.transform.Rotate(90f, 0f, 0f);
		}

		base.Applied(to, by);
	}

	protected override void Removed()
	{
		if (charmedEffect != null)
		{
			Destroy(charmedEffect);
		}

		base.Removed();
	}
}
