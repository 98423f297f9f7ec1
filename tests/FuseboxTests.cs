// The fuse box and valve puzzles of chapter three's adventure room.
using Play;
using UnityEngine;
using Xunit;

namespace Tests
{
	/// <summary>
	/// Each Play call loads the scene again, but PlayerPrefs last for the whole test, so values
	/// saved in one run carry into the next.
	/// </summary>
	public class FuseboxTests : GameTest
	{
		/// <summary>
		/// Finds the object at the path through InputScript.Find and returns its component of type
		/// T.
		/// </summary>
		static T Find<T>(string path) where T : Component => InputScript.Find(path).GetComponent<T>();

		[Fact]
		public void ButtonsTwoAndThreeLightAllThreeAndTurnTheScreenGreenThenButtonsAreIgnored()
		{
			Play(FuseboxScenes.Scene, "wait 1", "click Room_1/Button01", "wait 0.5");
			var puzzle = Find<FuseboxPuzzle>("Room_1/FuseboxPuzzle");
			Assert.Equal(Color.red, puzzle.ComputerScreen.material.color);   // Button01 first: light 3 still off

			// The scene is loaded fresh, so the puzzle from the first run is gone and the puzzle
			// is looked up again. Buttons two and three complete it, and the last Button01 click
			// comes after completion and must change nothing.
			Play(FuseboxScenes.Scene, "wait 1", "click Room_1/Button02", "wait 0.5", "click Room_1/Button03", "wait 0.5", "click Room_1/Button01", "wait 0.5");
			puzzle = Find<FuseboxPuzzle>("Room_1/FuseboxPuzzle");
			Assert.True(puzzle.Completed);
			Assert.Equal(Color.green, puzzle.ComputerScreen.material.color);
			foreach (var light in new[] { puzzle.Light01, puzzle.Light02, puzzle.Light03 })
				Assert.True(light.Enabled && light.LightGreen.activeSelf && !light.LightRed.activeSelf);
		}

		[Fact]
		public void EachValveCountsOnceAndBothCountAgainAfterTheLevelClearsThem()
		{
			// Two clicks on ValveA are expected to count only once in the saved total.
			Play(FuseboxScenes.Scene, "wait 1", "click Room_1/ValveA", "wait 0.5", "click Room_1/ValveA", "wait 0.5");
			Assert.Equal(1, PlayerPrefs.GetInt("CH3_advMode_ValvesUsed"));
			// The scene reloads but the count stays in PlayerPrefs, so ValveB makes it 2 and turns
			// on ValvesFinalActive.
			Play(FuseboxScenes.Scene, "wait 1", "click Room_1/ValveB", "wait 0.5");
			Assert.Equal(2, PlayerPrefs.GetInt("CH3_advMode_ValvesUsed"));
			Assert.True(InputScript.Find("Room_1/ValvesFinalActive").activeSelf);

			// Leaving through the exit is where the level clears the used valves, so the next run
			// can count both again.
			Play(FuseboxScenes.Scene, "wait 1", "click Room_1/ExitToPart4", "wait 1");
			Assert.True(Logged("Loaded scene Chapter3_Scene_4"));
			Play(FuseboxScenes.Scene, "wait 1", "click Room_1/ValveA", "wait 0.5", "click Room_1/ValveB", "wait 0.5");
			Assert.Equal(2, PlayerPrefs.GetInt("CH3_advMode_ValvesUsed"));
		}
	}
}
