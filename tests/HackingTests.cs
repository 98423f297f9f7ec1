// The hacking minigame: keys pressed in order, level by level, light and end in the success trigger.
// (Play runs 0.5 s after the last input line.)
using System.Linq;
using Play;
using UnityEngine;
using Xunit;

namespace Tests
{
	/// <summary>
	/// Play loads the scene and Play2 goes on with the scene already loaded.
	/// </summary>
	public class HackingTests : GameTest
	{
		/// <summary>
		/// A key counts as lit when the first ParticleSystem under it is active. The true argument
		/// includes inactive ones, so the lookup finds the particle object even while it is
		/// switched off.
		/// </summary>
		static bool Lit(string key) => InputScript.Find("Board/" + key).GetComponentsInChildren<ParticleSystem>(true)[0].gameObject.activeSelf;

		[Fact]
		public void KeysInOrderOpenEachLevelAndFireTheSuccessTrigger()
		{
			// Level one takes three keys in order and each later level takes one, which makes the
			// six clicks counted below. The 4 s waits let each new level open.
			Play(HackingScenes.Scene, "wait 4.5", "click Board/Key1_1", "wait 0.5", "click Board/Key1_2", "wait 0.5", "click Board/Key1_3",
				"wait 4", "click Board/Key2_1", "wait 4", "click Board/Key3_1", "wait 4", "click Board/Key4_1", "wait 4");
			Assert.Equal(6, Log.Count(l => l.Contains("plays click")));
			Assert.True(Logged("plays success"));
			// When the script ends the success trigger has not fired yet. One more second of
			// running fires it.
			Assert.False(Logged("HackSuccess fired"));
			EngineHost.Run(1f);
			Assert.True(Logged("[trigger] HackSuccess fired"));
			Assert.False(Logged("HackFailure fired"));
		}

		[Fact]
		public void TheFirstEnableSwitchesTheBulbsOff()
		{
			// 0.1 s is enough for the first enable to have run.
			Play(HackingScenes.Scene, "wait 0.1");
			Assert.False(Lit("Key1_1"));
			Assert.False(Lit("Key4_1"));
		}

		[Fact]
		public void AWrongKeyRestartsWithoutFailingAndALitKeyIsIgnored()
		{
			// Key1_3 first is a wrong key: it gives one failure sound and a restart, but no
			// failure trigger. After 6.5 s Key1_1 is clicked twice, and the second click on the
			// lit key must not count as a mistake.
			Play(HackingScenes.Scene, "wait 4.5", "click Board/Key1_3", "wait 6.5", "click Board/Key1_1", "wait 0.5", "click Board/Key1_1", "wait 0.5");
			Assert.Equal(1, Log.Count(l => l.Contains("plays failure")));
			Assert.False(Logged("HackFailure fired"));
			Assert.True(Lit("Key1_1"));
			Assert.False(Lit("Key1_2"));
			Play2("click Board/Key1_2");
			Assert.True(Lit("Key1_2"));
		}

		[Fact]
		public void TheExitKeyFiresTheFailureTriggerTwoSecondsLater()
		{
			// The 1 s wait plus the 0.5 s that Play adds makes 1.5 s after the exit click, too
			// early for the trigger. Another 0.5 s makes 2 s, and the trigger fires.
			Play(HackingScenes.Scene, "wait 4.5", "click Key_Exit", "wait 1");
			Assert.False(Logged("HackFailure fired"));
			EngineHost.Run(0.5f);
			Assert.True(Logged("[trigger] HackFailure fired"));
		}

		static void Play2(params string[] lines) => InputScript.Parse(lines).Play();
	}
}
