/*
 * Fills the attributes panel for the selected character: four star labels, then damage, armor,
 * crit, evade and endurance labels, all read from the character's CombatChallengeData.
 */
using UnityEngine;

public class StatsSubMenuAttributes : StatsMenuBase.StatsSubMenu
{
	public UIMenuStarLabel Strength;
	public UIMenuStarLabel Speed;
	public UIMenuStarLabel Intellect;
	public UIMenuStarLabel Resistance;
	public UILabel DamageLabel;
	public UILabel CritLabel;
	public UILabel EvadeLabel;
	public UILabel ArmorLabel;
	public UILabel EnduranceLabel;
	public GameObject Mover;

	public override void SwitchedCharacter(PlayerCharacter toCharacter)
	{
		int i = toCharacter.CombatChallengeData.TotalStatMenuStrength;
		Strength.NewValue = i; Strength.BaseValue = i;

		i = toCharacter.CombatChallengeData.TotalStatMenuSpeed;
		Speed.NewValue = i; Speed.BaseValue = i;
		
		i = toCharacter.CombatChallengeData.TotalStatMenuIntellect;
		Intellect.NewValue = i; Intellect.BaseValue = i;
		
		i = toCharacter.CombatChallengeData.Resistance;
		Resistance.NewValue = i; Resistance.BaseValue = i;

		Strength.UpdateDisplay();
		Speed.UpdateDisplay();
		Intellect.UpdateDisplay();
		Resistance.UpdateDisplay();

		// Damage is twice TotalStrength, plus the weapon's bonus range when a weapon is equipped:
		// strength 7 with a bonus of 3 to 5 shows "17-19", and without a weapon it shows "14".
		int baseDamage = toCharacter.CombatChallengeData.TotalStrength * 2;
		EquipmentInventory.EquipmentInstance weaponInstance = toCharacter.Equipment.Weapon;
		if(weaponInstance==null)
		{
			DamageLabel.text = baseDamage.ToString();
		}
		else
		{
			int minDamage = weaponInstance.ItemData.MinBonusDamage + baseDamage;
			int maxDamage = weaponInstance.ItemData.MaxBonusDamage + baseDamage;
			DamageLabel.text = minDamage + "-" + maxDamage;
		}

		ArmorLabel.text = toCharacter.CombatChallengeData.TotalStatMenuDefense.ToString();

		CritLabel.text = toCharacter.CombatChallengeData.TotalCritChance.ToString();
		EvadeLabel.text = toCharacter.CombatChallengeData.TotalEvadeChance.ToString();
		EnduranceLabel.text = toCharacter.CombatChallengeData.Endurance.ToString();
	}
}
