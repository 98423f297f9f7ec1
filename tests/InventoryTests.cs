// The inventory job: after a fight a potion dropped on Nate's portrait heals him and is used up, a weapon
// dragged on his weapon slot changes his stats and is saved; potions that can't help stay.
using System.Linq;
using Play;
using UnityEngine;
using Xunit;

namespace Tests
{
	/// <summary>
	/// The inventory script file is cut at its comment headers into four parts: the fight, the
	/// stats screen up to the weapon drag, the drag, and the inventory screen. Each part is played
	/// on the scene the one before left.
	/// </summary>
	public class InventoryTests : GameTest
	{
		/// <summary>
		/// The text of the UILabel found at the path.
		/// </summary>
		static string Label(string path) => InputScript.Find(path).GetComponent<UILabel>().text;
		static void Input(params string[] lines) => InputScript.Parse(lines).Play();

		[Fact]
		public void AfterAFightAPotionHealsNateAndAWeaponOnHisSlotRaisesHisDamage()
		{
			var lines = InputFile("inventory.txt");
			int stats = System.Array.FindIndex(lines, l => l.StartsWith("# The game menu's stats screen"));
			int inventory = System.Array.FindIndex(lines, l => l.StartsWith("# The inventory screen"));
			// Only the lines before the stats header are played: the fight, which leaves Nate at
			// 40 of 100 hitpoints.
			Play(InventoryScenes.FightScene, lines.Take(stats).ToArray());
			var nate = PlayerTeam.Instance.Nate;
			Assert.Equal(40, nate.Hitpoints);
			Assert.Equal(100, nate.MaxHitpoints);

			int equip = System.Array.FindIndex(lines, l => l.StartsWith("drag EquipmentItemSlot"));
			// The lines from the stats header up to the drag line show Nate's unarmed damage of
			// 10.
			Input(lines.Skip(stats).Take(equip - stats).ToArray());
			Assert.Equal("10", Label("Attributes/Damage"));
			// Dragging the weapon onto the slot equips JITTE_1. Damage becomes the range 14-16,
			// and the saved equipment JSON holds weapon 1.
			Input(lines.Skip(equip).Take(inventory - equip).ToArray());
			Assert.Equal("JITTE_1", nate.Equipment.Weapon.ID);
			Assert.Equal("14-16", Label("Attributes/Damage"));
			Assert.Contains("\"weapon\":1", PlayerPrefs.GetString("Nate_equipment"));
			Assert.Equal(nate.Equipment.Weapon.ItemData.Name, Label("ItemSelectedObjects/Name"));

			// The rest of the script heals Nate from 40 to 90 and leaves one small healing potion
			// and one small spirit potion. The info box then gives the message for an item that
			// can only be used in a fight.
			Input(lines.Skip(inventory).ToArray());
			Assert.Equal(90, nate.Hitpoints);
			Assert.Equal("90/100", Label("NatePortrait/Health"));
			Assert.Equal("1", Label("Cell0/Slot/Count"));
			Assert.Equal(1, PlayerInventory.Instance.Items.OfType<HealingPotionSmall>().Single().StackCount);
			Assert.Equal(1, PlayerInventory.Instance.Items.OfType<SpiritPotionSmall>().Single().StackCount);
			Assert.Equal("This item can only be used in a fight.", Label("InfoBox/Label"));
		}

		/// <summary>Opens the inventory scene's inventory with the bag of the prefs.</summary>
		PlayerCharacter OpenInventory(params string[] prefs)
		{
			// The pref lines come before the clicks, so Play's ApplyPrefs writes the bag before
			// the scene loads. The 0.6 s wait lets the menu open before the inventory button is
			// clicked.
			Play("Inventory", prefs.Concat(new[] { "click GameMenu/MenuParent/MenuButton", "wait 0.6", "click Buttons/InventoryButton" }).ToArray());
			return PlayerTeam.Instance.Nate;
		}

		[Fact]
		public void APotionOnNateAtFullHealthIsNotUsedUp()
		{
			// With one potion and Nate at full health, the drag must leave the stack at 1.
			var nate = OpenInventory("pref PlayerInventory [\"HealingPotionSmall_1\"]");
			Assert.Equal(nate.MaxHitpoints, nate.Hitpoints);
			Input("drag Cell0/Slot NatePortrait", "wait 1");
			Assert.Equal(1, PlayerInventory.Instance.Items.Single().StackCount);
			Assert.Equal("1", Label("Cell0/Slot/Count"));
		}

		[Fact]
		public void ASlotUsesTheItemItShowsWhenAQuickSlotHoldsAnEarlierStack()
		{
			// the small healing potion sits in a quick slot, so the bag shows the spirit potion first
			var nate = OpenInventory("pref PlayerInventory [\"HealingPotionSmall_1\",\"SpiritPotionSmall_1\",\"HealingPotionMedium_1\"]",
				"pref PlayerInventoryEquipped [\"HealingPotionSmall\"]");
			// Nate's hitpoints are lowered to 40 so that a potion can help.
			nate.Hitpoints = 40;
			// Cell1 shows the medium healing potion, and that potion is expected to be used. The
			// small healing potion and the spirit potion remain, two items in all.
			Input("drag Cell1/Slot NatePortrait", "wait 2");
			Assert.True(nate.Hitpoints > 40);
			Assert.DoesNotContain(PlayerInventory.Instance.Items, i => i is HealingPotionMedium);
			Assert.Equal(2, PlayerInventory.Instance.Items.Count);
		}

		[Fact]
		public void AWeaponDraggedBackIntoTheBagIsUnequipped()
		{
			// The pref puts the weapon in the equipment list, and dragging its icon onto the
			// weapon slot equips it before the test drags it back.
			Play("Inventory", "pref PlayerInventoryEquipmentItems [\"JITTE_1^1\"]", "click GameMenu/MenuParent/MenuButton", "wait 0.6",
				"click Buttons/StatsButton", "click Tabs/EquipmentTabButton", "drag EquipmentItemSlot(Clone)/Icon Equipment/WeaponSlot");
			var nate = PlayerTeam.Instance.Nate;
			Assert.NotNull(nate.Equipment.Weapon);
			// Dragging the weapon back into the list empties the slot, returns damage to 10 and
			// saves weapon 0.
			Input("drag WeaponSlot/Icon EquipmentItemSlot(Clone)");
			Assert.Null(nate.Equipment.Weapon);
			Assert.Equal("10", Label("Attributes/Damage"));
			Assert.Contains("\"weapon\":0", PlayerPrefs.GetString("Nate_equipment"));
		}
	}
}
