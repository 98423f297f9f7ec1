/*
 * Each time this component is enabled it adds a new HitWeakspotBuff to the target entity,
 * recording source and target, lasting 5.
 */
using UnityEngine;

public class ApplyHitWeakspotBuff : MonoBehaviour 
{
	public UpdatedCombatChallengeEntity from;
	public UpdatedCombatChallengeEntity to;
	void OnEnable()
	{
		HitWeakspotBuff applyBuff = to.gameObject.AddComponent<HitWeakspotBuff>();
		applyBuff.AppliedBy = from;
		applyBuff.AppliedTo =to ;
		applyBuff.Duration = 5;
		}
}
