/*
 * Poisons its target for five turns, dealing magic damage at the start of each of the target's
 * turns.
 */
using System.Collections;
using UnityEngine;

public class PoisonousAttackBuff2 : BaseBuff
{
	public PoisonousAttackBuff2 () { }
	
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
		float partHealth = this.AppliedTo.MaxHealth * 0.15f; //15% of enemy HP
		string tag1 =  "("+LocalizationData.GetData("Poison")+")";
		// The health share is divided by the source's BaseDamage before it is passed on. MaxHealth
		// 200 with BaseDamage 10 gives 30 / 10 = 3.
		yield return StartCoroutine(doBufferDamage (this.AppliedBy, this.AppliedTo, DamageType.MAGIC, (1f/this.AppliedBy.EntityStats.BaseDamage) * partHealth, false, false, string.Empty, tag1, NGUIMath.HexToColor (0xcc00ccff)));
		this.AppliedTo.ShowAura ();
		yield return null;		
	}
	#endregion
}
