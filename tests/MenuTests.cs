// The in-game menu job: the button strip opens one screen (inventory, stats, store) at a time; the info box shows queued messages in turn.
using Play;
using UnityEngine;
using Xunit;

namespace Tests
{
	/// <summary>
	/// More adds input to the scene already playing, so the menu state carries over between checks.
	/// </summary>
	public class MenuTests : GameTest
	{
		static void More(params string[] lines) => InputScript.Parse(lines).Play();

		[Fact]
		public void TheMenuOpensOneScreenAtATimeAndTheInfoBoxShowsMessagesInTurn()
		{
			// The 0.7 s wait lets the button strip open before it is checked.
			Play(AdventureScenes.Chapter3Scene, "wait 2", "click Menu/MenuButton", "wait 0.7");
			var menu = GameMenu.Instance;
			Assert.True(menu.ButtonsParent.activeSelf);
			Assert.False(menu.AnyMenuDisplayed);

			More("click Buttons/InventoryButton");
			Assert.True(menu.InventoryMenu.activeSelf);
			// Pressing Stats while the inventory is open closes the inventory and opens stats, so
			// only one screen shows at a time.
			More("click Buttons/StatsButton");
			Assert.False(menu.InventoryMenu.activeSelf);
			Assert.Equal("Nate", GameObject.Find("Screens/StatsMenu(Clone)/Name").GetComponent<UILabel>().text);
			// A second press on the same button closes its screen.
			More("click Buttons/StatsButton");
			Assert.False(menu.AnyMenuDisplayed);
			More("click Buttons/StoreButton");                                // the item store: no gems yet, the five potions of level 1
			Assert.True(StoreUIState.Instance.ItemStoreUI.gameObject.activeSelf);
			Assert.Equal("0", StoreUIState.Instance.ItemStoreUI.DisplayedGemCount.text);
			Assert.Equal(5, Object.FindObjectsOfType<BuyableItemButton>().Length);
			More("click Buttons/StoreButton");
			Assert.False(menu.AnyMenuDisplayed);

			// The chest's message shows first. The gate is clicked twice but its message is queued
			// only once.
			More("click Room_1/Chest", "wait 0.2", "click Room_1/Gate", "wait 0.4", "click Room_1/Gate");
			Assert.Equal("You found a horn!", InfoBox.Instance.Label.text);
			Assert.Single(InfoBox.Instance.MessageQueue);                     // the gate's message, queued once
			// After 2 s the chest's message gives way to the queued one. After 3 s more the queue
			// is empty and nothing is showing.
			More("wait 2");
			Assert.Equal("Something blocks the way.", InfoBox.Instance.Label.text);
			More("wait 3");
			Assert.Empty(InfoBox.Instance.MessageQueue);
			Assert.False(InfoBox.Instance.IsDisplaying);
		}

		[Fact]
		public void TheInventoryButtonIsIgnoredWhileATutorialShows()
		{
			// The sign opens a tutorial, and the inventory button is expected to do nothing while
			// it shows.
			Play(AdventureScenes.Chapter3Scene, "wait 2", "click Room_1/Sign", "wait 0.6", "click Menu/MenuButton", "wait 0.7",
				"click Buttons/InventoryButton");
			Assert.True(TutorialBox.Instance.Displaying);
			Assert.False(GameMenu.Instance.InventoryMenu.activeSelf);
			// Once the tutorial's next button is pressed, the same inventory click opens the
			// screen.
			More("click TutorialBox/NextButton", "click Buttons/InventoryButton");
			Assert.True(GameMenu.Instance.InventoryMenu.activeSelf);
		}
	}
}
