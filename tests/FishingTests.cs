// The fishing minigame: clicks timed on the moving marker cast and reel; seven reels win.
// (Play runs 0.5 s after the last input line.)
using System.Collections.Generic;
using System.Linq;
using Play;
using UnityEngine;
using Xunit;

namespace Tests
{
	public class FishingTests : GameTest
	{
		// Frames before each click of play/input/fishing.txt: cast (Cog zone), reel (Rod zone), seven times.
		static readonly int[] CastAndReel = { 105, 122, 50, 126, 50, 101, 50, 96, 50, 88, 50, 81, 50, 74 };

		static MinigameFishManager Manager => Object.FindObjectOfType<MinigameFishManager>();

		[Fact]
		public void SevenTimedCastsAndReelsWinTwentyScrap()
		{
			var lines = new List<string>();
			foreach (int frames in CastAndReel) lines.AddRange(new[] { "frames " + frames, "tap" });
			Play(FishingScenes.Scene, lines.ToArray());
			Assert.Equal(7, Log.Count(l => l.Contains("plays reeling in")));
			Assert.True(Logged("You won"));
			Assert.True(Logged("[trigger] FishWon fired"));
			Assert.False(Logged("FishLost fired"));
			Assert.Equal(20, InstancedMonoBehaviour<Scrap>.Instance.scrapAmount);
		}

		[Fact]
		public void AGuardZoneClickRaisesAwarenessOnceAndAClickDuringTheThrowIsIgnored()
		{
			Play(FishingScenes.Scene, "wait 3.5", "tap", "wait 0.3", "tap");
			Assert.Equal(1, Manager.guardAwareness);
			Assert.Equal(1, Log.Count(l => l.Contains("plays throwing out")));
			Assert.False(Logged("Guard woke up!"));
			Assert.Equal(MinigameFishManager.gameStateOptions.active, Manager.gameState);
		}

		[Fact]
		public void TheGuardForgetsOnePointPerSleepTime()
		{
			EngineHost.LoadScene(FishingScenes.Scene);
			Manager.guardAwarenessMax = 3;
			// Cast into the Cog zone, then two clicks in the Failure zone while the cork floats.
			InputScript.Parse(new[] { "frames 105", "tap", "wait 1.4", "tap", "wait 0.3", "tap" }).Play();
			Assert.Equal(2, Manager.guardAwareness);
			EngineHost.Run(1.6f);
			Assert.Equal(1, Manager.guardAwareness);
			EngineHost.Run(2f);
			Assert.Equal(0, Manager.guardAwareness);
		}
	}
}
