// The inventory job: a potion dropped on a portrait heals and is used up, a weapon dragged on the
// weapon slot changes the stats and is saved; potions that can't be used stay.
using System.Linq;
using Play;
using UnityEngine;
using Xunit;

namespace Tests
{
	public class InventoryTests : GameTest
	{
		static string Label(string path) => InputScript.Find(path).GetComponent<UILabel>().text;

		/// <summary>Opens the inventory with the bag of the prefs; Nate is left at 40 of 100 as after a fight.</summary>
		PlayerCharacter OpenInventory(params string[] prefs)
		{
			Play("Inventory", prefs.Concat(new[] { "click GameMenu/MenuParent/MenuButton", "wait 0.6", "click Buttons/InventoryButton" }).ToArray());
			var nate = PlayerTeam.Instance.Nate;
			nate.Hitpoints = 40;
			return nate;
		}

		static void Input(params string[] lines) => InputScript.Parse(lines).Play();

		[Fact]
		public void APotionOnNateHealsHimAndAWeaponOnHisSlotRaisesHisDamage()
		{
			var nate = OpenInventory("pref PlayerInventory [\"HealingPotionSmall_2\"]", "pref PlayerInventoryEquipmentItems [\"JITTE_1^1\"]");
			Assert.Equal("2", Label("Cell0/Slot/Count"));
			Input("drag Cell0/Slot NatePortrait", "wait 1.5");
			Assert.Equal(90, nate.Hitpoints);
			Assert.Equal("90/100", Label("NatePortrait/Health"));
			Assert.Equal("1", Label("Cell0/Slot/Count"));
			Assert.Equal(1, PlayerInventory.Instance.Items.Single().StackCount);

			Input("click Buttons/StatsButton", "click Tabs/EquipmentTabButton");
			Assert.Equal("10", Label("Attributes/Damage"));
			Input("drag EquipmentItemSlot(Clone)/Icon Equipment/WeaponSlot");
			Assert.Equal("JITTE_1", nate.Equipment.Weapon.ID);
			Assert.Equal("14-16", Label("Attributes/Damage"));
			Assert.Contains("\"weapon\":1", PlayerPrefs.GetString("Nate_equipment"));

			// dragged back into the bag: unequipped, the damage and the save follow
			Input("drag WeaponSlot/Icon EquipmentItemSlot(Clone)");
			Assert.Null(nate.Equipment.Weapon);
			Assert.Equal("10", Label("Attributes/Damage"));
			Assert.Contains("\"weapon\":0", PlayerPrefs.GetString("Nate_equipment"));
		}

		[Fact]
		public void APotionThatCannotHelpIsNotUsedUp()
		{
			var nate = OpenInventory("pref PlayerInventory [\"HealingPotionSmall_1\",\"SpiritPotionSmall_1\"]");
			nate.Hitpoints = nate.MaxHitpoints;
			Input("drag Cell0/Slot NatePortrait", "drag Cell1/Slot NatePortrait", "wait 1");
			Assert.Equal(new[] { 1, 1 }, PlayerInventory.Instance.Items.Select(i => i.StackCount));
			Assert.Equal("This item can only be used in a fight.", Label("InfoBox/Label"));
		}

		[Fact]
		public void ASlotUsesTheItemItShowsWhenAQuickSlotHoldsAnEarlierStack()
		{
			// the small healing potion sits in a quick slot, so the bag shows the spirit potion first
			var nate = OpenInventory("pref PlayerInventory [\"HealingPotionSmall_1\",\"SpiritPotionSmall_1\",\"HealingPotionMedium_1\"]",
				"pref PlayerInventoryEquipped [\"HealingPotionSmall\"]");
			Input("drag Cell1/Slot NatePortrait", "wait 2");
			Assert.True(nate.Hitpoints > 40);
			Assert.DoesNotContain(PlayerInventory.Instance.Items, i => i is HealingPotionMedium);
			Assert.Equal(2, PlayerInventory.Instance.Items.Count);
		}
	}
}
