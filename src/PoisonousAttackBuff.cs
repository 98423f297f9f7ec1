/*
 * Poisons its target for five turns, dealing magic damage at the start of each of the target's
 * turns.
 */
using System.Collections;
using UnityEngine;

public class PoisonousAttackBuff : BaseBuff
{
	public PoisonousAttackBuff () { }
	
	public override string IconName {
		get { return "icon_buff_poison"; }
	}

	public override int Duration {
		get { return 5; }
	}

	public override string Name {
		get { return "Poisoned"; }
	}
	
	
	#region implemented abstract members of BaseBuff
	public override IEnumerator OwnerStartOfTurn ()
	{		
		// The amount passed is a tenth of the target's max health divided by the source's
		// BaseDamage. MaxHealth 200 with BaseDamage 10 gives 20 / 10 = 2.
		float partHealth = this.AppliedTo.MaxHealth * 0.1f;
		string tag1 =  "("+LocalizationData.GetData("Poison")+")";
		yield return StartCoroutine(doBufferDamage (this.AppliedBy, this.AppliedTo, DamageType.MAGIC, (1f/this.AppliedBy.EntityStats.BaseDamage) * partHealth, false, false, string.Empty, tag1, NGUIMath.HexToColor (0xcc00ccff)));
		this.AppliedTo.ShowAura ();
		yield return null;		
	}
	#endregion
}
