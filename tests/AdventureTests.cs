// The adventure job: rooms behind the comic's panels, triggers with locks, stages and one-time use.
using Play;
using UnityEngine;
using Xunit;

namespace Tests
{
	public class AdventureTests : GameTest
	{
		/// <summary>
		/// Plays more lines in the scene that is already loaded, without naming a scene, so state
		/// from the earlier steps carries over.
		/// </summary>
		static void More(params string[] lines) => InputScript.Parse(lines).Play();

		/// <summary>
		/// Builds two entries per line, a 2.5-second wait followed by a Space press. For example, 2
		/// gives wait 2.5, key Space, wait 2.5, key Space.
		/// </summary>
		static string[] SpaceThrough(int lines)
		{
			var script = new string[lines * 2];
			for (int i = 0; i < lines; i++) { script[2 * i] = "wait 2.5"; script[2 * i + 1] = "key Space"; }
			return script;
		}

		[Fact]
		public void TheHornFromTheChestOpensTheLockedDoorToTheScrapRoom()
		{
			// The first door click on the locked door opens the blocking dialog. The chest click
			// then lands while the dialog is still shown.
			Play(AdventureScenes.Chapter3Scene, "wait 2", "click Room_1/Door", "wait 0.5", "click Room_1/Chest");
			Assert.True(DialogSystem.Instance.IsShown);
			Assert.Equal("Something blocks the way.", InfoBox.Instance.Label.text);
			Assert.False(PlayerInventory.Instance.HasQuestItem("C2_Horn"));   // the chest tapped during the dialog

			// Seven wait-and-Space pairs step through the door dialog until it closes.
			More(SpaceThrough(7));
			Assert.False(DialogSystem.Instance.IsShown);

			// The chest is clicked twice with a second between clicks, and the inventory must
			// still hold exactly one quest item.
			More("click Room_1/Chest", "wait 1", "click Room_1/Chest", "wait 1");
			Assert.Single(PlayerInventory.Instance.questItems);
			Assert.Equal("You found a horn!", InfoBox.Instance.Label.text);

			// With the horn held, the door moves play to the second waypoint. Room 1's camera
			// closes and room 2's camera opens.
			More("click Room_1/Door", "wait 2");
			Assert.Equal("Waypoint_2", ComicInputHandler.Instance.CurrentWaypoint.name);
			Assert.False(GameObject.Find("Camera_Room_1").GetComponent<Chapter2ExplorationCamera>().RoomOpen);
			Assert.True(GameObject.Find("Camera_Room_2").GetComponent<Chapter2ExplorationCamera>().RoomOpen);

			More("click Room_2/Scrap");
			Assert.Equal("3", Scrap.Instance.ScrapLabel.text);
		}

		[Fact]
		public void TheNpcMovesToItsNextStageAfterItsFirstDialog()
		{
			// The first talk shows the greeting. After Space closes it, a second click shows a
			// different line, and the trigger's Stage has gone from its start to 1.
			Play(AdventureScenes.Chapter3Scene, "wait 2", "click Room_1/NPC", "wait 2.5");
			Assert.StartsWith("Hello strangers!", DialogSystem.Instance.TextLabel.text);
			More("key Space", "wait 1", "click Room_1/NPC", "wait 2");
			Assert.StartsWith("Did you look in the chest?", DialogSystem.Instance.TextLabel.text);
			Assert.Equal(1, GameObject.Find("Room_1/NPC").GetComponent<TriggerBase>().Stage);
		}
	}
}
