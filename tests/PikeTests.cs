// The scrap-hooking minigame (maxScrap 1): the cart worker walks out, Nate goes to the river and hooks
// the trash drifting through the hook's reach. Trash spawns every 3 s and is in reach about 1.1 to
// 2.2 s after; a throw lasts 1 s and catches in its last tenth. (Play runs 0.5 s after the last line.)
using Play;
using UnityEngine;
using Xunit;

namespace Tests
{
	public class PikeTests : GameTest
	{
		[Fact]
		public void AThrowWithTrashInReachScoresSavesAndEndsTheSession()
		{
			Play(PikeScenes.Scene, "wait 4", "click NateTrigger", "wait 2.7", "click RiverTrigger", "wait 2");
			Assert.True(Logged("Points: 1"));
			Assert.True(Logged("[trigger] PikeReturn fired"));
			Assert.Equal(1, InstancedMonoBehaviour<Scrap>.Instance.scrapAmount);
			Assert.Equal(1, PlayerPrefs.GetInt("PikeMinigame_scrap"));
		}

		[Fact]
		public void AThrowBeforeNateIsThereIsIgnoredAndOneWithNothingInReachMisses()
		{
			Play(PikeScenes.Scene, "wait 4", "click NateTrigger", "wait 0.4", "click RiverTrigger", "wait 0.5");
			Assert.False(Logged("Pike thrown"));
			InputScript.Parse(new[] { "click RiverTrigger", "wait 1.2" }).Play();
			Assert.True(Logged("Pike thrown"));
			Assert.True(Logged("plays hook miss"));
			Assert.Equal(0, InstancedMonoBehaviour<Scrap>.Instance.scrapAmount);
		}

		[Fact]
		public void TheTimeRunsOutEvenWhenNateIsNeverSentToTheSpot()
		{
			Play(PikeScenes.Scene, "wait 4", "wait 11");
			Assert.NotEqual(MinigamePikeGameManager.GameState.ENABLED, Object.FindObjectOfType<MinigamePikeGameManager>().gState);
			Assert.True(Logged("Nate has reached the starting position!"));
		}

		[Fact]
		public void TrashThatLeavesReachBeforeTheThrowEndsIsNotCaught()
		{
			// The throw goes out about 1.9 s after the 6 s spawn: that trash is in reach only early in the throw.
			Play(PikeScenes.Scene, "wait 4", "click NateTrigger", "wait 3.75", "click RiverTrigger", "wait 1.2");
			Assert.True(Logged("Pike thrown"));
			Assert.True(Logged("plays hook miss"));
			Assert.False(Logged("Points:"));
		}
	}
}
