/*
 * Maps equipment, potion and skill names to fixed English display text through two string
 * switches. Matching is exact and case-sensitive, and a null name reaches the default branch. The
 * two lookups handle unknown names differently: equipment logs a message and builds a generic
 * sentence from the name, while skills log a warning and return an empty string. The bonus values
 * inside the text are literals and are not read from item data.
 */
using UnityEngine;

public static class DescriptionsData  {

	public static string GetDescriptionOfEquipment(string equipmentName)
	{
		string description = string.Empty;
		
		switch(equipmentName)
		{
		// Dagger tiers run from +1 to +4 damage. Embedded newlines fix where the displayed text
		// breaks.
		case "SharpsandDagger":
			description = "A sharp dagger.\n+1 damage";
			break;
		case "ClayDagger":
			description = "A dagger made from clay\nto make it even sharper.\n+2 damage";
			break;
		case "CeramicDagger":
			description = "A light and very sharp dagger.\n+3 damage";
			break;
		case "GlassFiberDagger":
			description = "The lightest dagger around.\nIt's also really sharp.\n+4 damage";
			break;
		
		
		// Only the V2 and V3 upgrades have cases, so the base sword name falls to the default
		// text.
		case "LightSwordV2":
			description = "An upgrade for Nates\npowerfull Light Sword.\n+2 damage and +100% strength";
			break;
		case "LightSwordV3":
			description = "The ultimate upgrade for\nNates Light Sword.\n+4 damage and +100% strength";
			break;
			
			
		// Staff tiers pair damage with an intelligence bonus, and the base staff text states no
		// bonus.
		case "DryWoodStaff":
			description = "An old wooden staff.\nNo Bonus";
			break;
		case "WoodStaff":
			description = "A wooden staff\n+2 damage and +0.2 intelligens";
			break;
		case "AshStaff":
			description = "A staff cut from an ash tree\nthis is good for channeling magic.\n+3 damage and +0.5 intelligens";
			break;
		case "OakStaff":
			description = "A powerfull staff made out of oak\nthis channels magic very well\n+4 damage and +1 intelligens";
			break;
			
			
		// Glove tiers mirror the daggers, from +1 to +4 damage.
		case "BasicGloves":
			description = "A normal pair of gloves.\n+1 damage";
			break;
		case "BrassKnuckles":
			description = "A pair of knuckles for\nexstra punching power.\n+2 damage";
			break;
		case "IronKnuckles":
			description = "A pair of knuckles made of iron.\n+3 damage";
			break;
		case "SpikedKnuckles":
			description = "A pair of spiked knuckles\nfor making your punches painfull.\n+4 damage";
			break;
			
			
		// As with the sword, the base axe name has no case and gets the default text.
		case "FireAxeV2":
			description = "An upgrade for Myas Fire Axe.\n+2 damage and +100% strength";
			break;
		case "FireAxeV3":
			description = "The final upgrade of Myas Fire Axe.\n+4 damage and +100% strength";
			break;
		
		// These accessories raise strength or intelligence by a percentage rather than by a flat
		// amount.
		case "PowerRing":
			description = "An enchanted ring.\nIt's quite heavy.\n+15% strength";
			break;
		case "SmartPendant":
			description = "An enchanted ring.\nIt's very pretty.\n+15% intelligens";
			break;
			
			
		case "ProtectionArmlet":
			description = "An armlet made of metal.\nGood for deflecting attacks.\n+2 armor";
			break;
		

		// NightGoggles describes both effects that the next two items offer separately.
		case "NightGoggles":
			description = "See all there is to see.\nDetects traps and hidden rooms";
			break;
		case "TrapFinder":
			description = "A scout is always prepared.\nDetects traps";
			break;
		case "TreasureSensor":
			description = "No treasure slips by me!\nDetects hidden rooms";
			break;
			
							
		case "QuickBoots":
			description = "Run like the wind!\n+1 movementspeed";
			break;
		case "JumperBoots":
			description = "Next best thing to flying!\n+1 jumping power";
			break;
		
		// Combines the QuickBoots and JumperBoots bonuses in one item.
		case "WingedBoots":
			description = "Noone can catch the wearer of these.\n+1 movement speed and +1 jumping power";
			break;
		
		
		// Costume entries state no bonus, except the gladiator suits, which add attacks per round.
		case "HeroSuit":
			description = "Become a real hero of the light.\nNo Bonus";
			break;
		
		case "GaludaSuit":
			description = "Become the fanciest apprentice\nin all the dungeons!\nNo Bonus";
			break;
			
			
		case "GladiatorSuit":
			description = "Become a fearsome gladiator.\n+1 attacks pr. round";
			break;
		
		case "GladiatorSuitV2":
			description = "This is the armor used \nby the most powerfull gladiators.\n+2 attacks pr. round";
			break;
		
		
		case "WitchSuit":
			description = "Let Tlob embrace the dark powers\nand turn into a witch.\nNo Bonus";
			break;
		
		case "NurseSuit":
			description = "Being gentle and caring\nTlob is a perfect nurse.\nNo Bonus";
			break;
			
		
		case "RageMonster":
			description = "Turns K-ken into a raging beast.\nNo Bonus";
			break;
			
		case "AcidMonster":
			description = "Turns K-ken into an acidic fiend.\nNo Bonus";
			break;
			
		// Potion keys contain spaces, unlike the equipment IDs above, so callers must pass these
		// exact spaced names.
		case "Healing Potion":
			description = "Restores health points to one character.";
			break;
			
		case "Multi Healing Potion":
			description = "Restores health points\nto all player characters.";
			break;
			
		case "Revive Potion":
			description = "Revives a nearby fallen\nally with 50% HP and MP.";
			break;
			
		case "Revive All Potion":
			description = "Revives all fallen allies\nwith 50% HP and MP.";
			break;
			
		default:
			// For example, "Rope" gives "This is a Rope", and the log line fires on every miss.
			Debug.Log("Couldn't find a description of "+ equipmentName);
			description = "This is a " + equipmentName;
			break;
		}
		
		return description;
	}

	public static string GetSkillDescription(string skillName)
	{
		string description = string.Empty;
		
		switch(skillName)
		{
		case "BlobLaunch":
			description = "Jump and do damage upon landing.";
			break;
		
		case "BlobRoll":
			description = "Roll the blob damaging all characters it hits.";
			break;
		
		case "BuffArmor":
			description = "Gain 3 extra armor for 3 rounds.";
			break;
		
		// Several upgraded skills (BuffArmorV2, CleaveV2, DrainLifeV2) share the text of their
		// base skill.
		case "BuffArmorV2":
			description = "Gain 3 extra armor for 3 rounds.";
			break;
		
		case "Burst":
			description = "Bursts targets with magical damage.";
			break;
		
		case "Charm":
			description = "The target can't act the next 3 rounds.";
			break;
			
		// Cheer tiers raise the strength gain from 2 to 4 over the same 3 rounds.
		case "Cheer":
			description = "Target gains 2 extra strength for 3 rounds.";
			break;
		
		case "CheerV2":
			description = "Target gains 3 extra strength for 3 rounds.";
			break;
		
		case "CheerV3":
			description = "Target gains 4 extra strength for 3 rounds.";
			break;
		
		case "Cleave":
			description = "Hit the targets in front of the caster.";
			break;
			
		case "CleaveV2":
			description = "Hit the targets in front of the caster.";
			break;
		
		case "CrystalWave":
			description = "Make crystals erupt from the ground\nin front of the caster.";
			break;
			
		case "Cure":
			description = "Heals all characters in target area.";
			break;
		
		case "DebuffArmor":
			description = "Reduces target armor for a short duration";
			break;
			
		case "DrainLife":
			description = "Steals life from the target";
			break;
		
		case "DrainLifeV2":
			description = "Steals life from the target";
			break;
				
		case "Protect":
			description = "Intercept attacks made on an ally for 1 turn.";
			break;
		
		// Rush and Protect describe single-turn effects, while the timed buffs listed here last 3
		// rounds.
		case "Rush":
			description = "Gain an extra move this turn.";
			break;
	
		case "Shield":
			description = "Target gains 5 armor and magic resist for 3 rounds.";
			break;
		
		case "Stomp":
			description = "Damages all target around the caster.";
			break;
		
		case "Whirlwind":
			description = "Hit targets around the caster for massive damage.";
			break;
		
		
		default:
			// Unlike the equipment lookup, no fallback text is built, and callers get an empty
			// string.
			Debug.LogWarning("No description for skill " + skillName + " found. Please Add description");
			break;
		}
		
		return description;
	}
}
