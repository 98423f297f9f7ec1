/*
 * Defines a cure potion's fixed item properties: it affects a single target, reports false for
 * inventory use, and supplies its potion type, localization key and combat and inventory icon
 * names.
 */
using UnityEngine;
public partial class BaseCurePotion : Item {
	#region implemented abstract members of Item

	public override bool CanBeUsedInInventory {
		get {
			return false;
		}
	}

	public override PotionType TypeOfPotion {
		get {
			return PotionType.CURE_AILMENT_SMALL;
		}
	}



	public override int TargetCount {
		get {
			return 1;
		}
	}
	
	public override string LocalizationNameId {
		get {
			return "Item_BluePotion";
		}
	}
	
	public override string CombatIconName {
		get {
			return "button_potion_medium_blue";
		}
	}
	
	public override string InventoryIconName {
		get {
			return "potion_blue";
		}
	}

	#endregion
}
