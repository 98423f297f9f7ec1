// The dripping slime ramps minigame: the start sequence, the hand-over, slimes, the restart and the valve.
using System.Linq;
using Play;
using UnityEngine;
using Xunit;

namespace Tests
{
	public class DrippingTests : GameTest
	{
		static readonly string[] Script = InputFile("dripping.txt");

		static Ch3_DrippingMiniGame_GameHandler Handler => Object.FindObjectOfType<Ch3_DrippingMiniGame_GameHandler>();

		[Fact]
		public void NateDiesOnRampOneThenClimbsFromRampZeroAndTheValveCompletesIt()
		{
			Play(DrippingScenes.Scene, Script);
			Assert.True(Logged("Nate died") && Logged("Minigame restarted!") && Logged("SPELL plays tlob_Heal"));
			// after the restart only ramp 0's Nate walks: ramp 1's takes over at its start
			Assert.Contains(Log.SkipWhile(l => !l.Contains("Minigame restarted!")), l => l.EndsWith("ramp 1, Nate at x 196.0"));
			Assert.Equal(2, Handler.CurrentRamp);
			Assert.True(InputScript.Find("Room_16/ValvePlaced").activeSelf);
			Assert.StartsWith("Well done!", Object.FindObjectOfType<DialogSystem>().TextLabel.text);
			Assert.False(Object.FindObjectOfType<PlayerInventory>().HasQuestItem(DrippingScenes.Valve));
		}

		[Fact]
		public void PlacingTheValveWithoutTheItemDoesNothing()
		{
			Play(DrippingScenes.Scene, Script.TakeWhile(l => !l.Contains("click Ramp2/Valve")).ToArray());
			Assert.Equal(2, Handler.CurrentRamp);
			var completed = InputScript.Find("Ramp2/GameCompleted").GetComponent<Ch3_DrippingMiniGame_GameCompleted>();
			Assert.True(completed.EnableTrigger);
			Assert.False(completed.ActivateWhenComplete[0].activeSelf);
		}

		[Fact]
		public void AnEarlyTapMovesNoOneAndTheFakeRampStopsDripping()
		{
			// the script up to the hand-over, then a long wait: the fake ramp's late spawner must not start
			var start = Script.TakeWhile(l => !l.StartsWith("# up ramp 0")).ToList();
			start.Add("wait 25");
			Play(DrippingScenes.Scene, start.ToArray());
			var ramps = Handler.Ramps;
			Assert.Equal(0, Handler.CurrentRamp);
			Assert.Equal(196f, ramps[0].NateObject.transform.position.x, 3);
			Assert.All(ramps[2].SpawnHandlers, s => Assert.False(s.Activated));
			Assert.All(ramps[0].SpawnHandlers, s => Assert.True(s.Activated));
		}
	}
}
