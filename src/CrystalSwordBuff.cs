/*
 * Gives a Nate entity extra Strength and 5 less Speed while the crystal sword is worn, then undoes
 * both and picks the next weapon when it comes off. Applied stores the Strength it added in
 * strengthBonus, so Removed subtracts that same amount even if Strength has changed since.
 * OwnerEndOfTurn counts turns. When the count reaches Duration it awaits RemovedReaction, plays
 * the Desummon clip backwards if the entity has one, and then calls Remove.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CrystalSwordBuff : BaseBuff
{
	/// <summary>
	/// Can be changed through the Duration setter, and OwnerEndOfTurn compares its turn count
	/// against this value.
	/// </summary>
	private int duration = 3;
	private int strengthBonus = 0;
	
	public CrystalSwordBuff() {}
	
	public override int Duration {
		get { return this.duration; }
		set { this.duration = value; }
	}
	
	public override string Name {
		get { return "Wearing The Crystal Sword"; }
	}
	
	public override string IconName {
		get { return "icon_buff_crystal_sword"; }
	}
	
	public override void Applied (UpdatedCombatChallengeEntity to, UpdatedCombatChallengeEntity by) {
		base.Applied (to, by);
		
		UpdatedCombatChallengeEntity_Nate nate = (UpdatedCombatChallengeEntity_Nate) to;
		
		if (nate) {
			// Bonus is 1.7 times current Strength, cut toward zero; Strength 10 gives +17. The
			// amount added is kept so Removed takes off exactly the same amount.
			strengthBonus = (int) (1.7f * nate.EntityStats.Strength);
			nate.EntityStats.BonusStrength += strengthBonus;
			nate.EntityStats.BonusSpeed -= (int) 5;
		}
	}
	
	protected override void Removed () {
		UpdatedCombatChallengeEntity_Nate nate = (UpdatedCombatChallengeEntity_Nate) this.AppliedTo;
		if (nate) {
			nate.EntityStats.BonusStrength -= strengthBonus;
			nate.EntityStats.BonusSpeed += 5;
			
			// If the warrior buff still has more than one turn left, Nate goes back to the plain
			// sword, with a SwordBuff lasting those remaining turns. Otherwise the basic weapon
			// returns.
			if (nate.TranformationState == NateTransformationState.WARRIOR && nate.GetBuff<NateWarriorBuff>() != null && nate.GetBuff<NateWarriorBuff>().DurationLeft > 1)
			{
				nate.SwitchWeapon(NateWeaponState.NORMAL_SWORD_1);
				SwordBuff buff = BaseBuff.ApplyBuff<SwordBuff>(AppliedTo, AppliedBy);
				buff.Duration = nate.GetBuff<NateWarriorBuff>().DurationLeft;
			}
			else
			{			
				nate.SwitchWeapon (NateWeaponState.BASIC);
			}
			
			nate.PlayIdleAnimation();
		}
	}
	
	public override IEnumerator OwnerEndOfTurn ()
	{
		currentDuration++;
		
		// A Duration of -1 never expires here.
		if (Duration != -1 && currentDuration >= Duration) {
			yield return StartCoroutine(RemovedReaction());
			
			UpdatedCombatChallengeEntity_Nate nate = (UpdatedCombatChallengeEntity_Nate) AppliedTo;
			if (nate && nate.Animation["Desummon"] != null)
			{
				// A negative speed, with time set to the clip's length, plays Desummon in reverse.
				// The wait matches the clip length, and then speed and time are reset so a later
				// forward play starts normally.
				nate.Animation["Desummon"].speed = -1;
				nate.Animation["Desummon"].time = nate.Animation["Desummon"].length;
				nate.PlayAnimation("Desummon");
				yield return new WaitForSeconds(nate.Animation["Desummon"].length);
				
				nate.Animation["Desummon"].speed = 1;
				nate.Animation["Desummon"].time = 0;
			}
			
			Remove();
		}
		
		yield return null;
	}
}
