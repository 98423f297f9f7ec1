using UnityEngine;
using System.Collections;

public class IxvaNixMonsterBuff : BaseBuff
{
	private int duration = 2;
	
	public IxvaNixMonsterBuff () {}
		
	public override string IconName {
		get { return "icon_buff_monster_transform"; }
	}
	
	public override int Duration {
		get { return duration; }
		set { this.duration = value; }
	}

	public override void Applied (UpdatedCombatChallengeEntity to, UpdatedCombatChallengeEntity by) {
		base.Applied (to, by);
	}
	
	/// <summary>
	/// On expiry a IxvaNix still in monster form is turned back to human; the transformation is
	/// awaited before the removal continues.
	/// </summary>
	public override IEnumerator RemovedReaction ()
	{
		UpdatedCombatChallengeEntity_IxvaNix ixvanix = this.AppliedTo as UpdatedCombatChallengeEntity_IxvaNix;
		if (ixvanix != null && ixvanix.TransformState == UpdatedCombatChallengeEntity_IxvaNix.IxvaNixTransformState.MONSTER) {
			yield return StartCoroutine (ixvanix.TransformIxvaNix (UpdatedCombatChallengeEntity_IxvaNix.IxvaNixTransformState.HUMAN));
		}
		yield return null;		
	}
}
