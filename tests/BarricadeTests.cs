// Chapter four's barricades: built at night on a spot, paid in scrap, saved for the day.
using System.Linq;
using Play;
using UnityEngine;
using Xunit;

namespace Tests
{
	/// <summary>
	/// Each test plays the chapter-four night scene on the fresh engine and empty PlayerPrefs
	/// folder that GameTest sets up, then checks the scrap, the counters and the saved barricade.
	/// </summary>
	public class BarricadeTests : GameTest
	{
		static readonly string[] Script = InputFile("barricade.txt");
		/// <summary>
		/// Night keeps only the script's lines before its first "scene " line, so it plays the
		/// night alone; Script goes on into the following scene.
		/// </summary>
		static readonly string[] Night = Script.TakeWhile(l => !l.StartsWith("scene ")).ToArray();

		/// <summary>
		/// Both fields reset here are static, so they would otherwise carry one test's loaded
		/// progress and built barricades into the next.
		/// </summary>
		public BarricadeTests()
		{
			// a fresh start of the game: the night loads its saved progress once
			LevelScript_Chapter4_AdventureMode_Night.HasProgressBeenLoaded = false;
			BarricadeHandler.BarricadesInstantiated.Clear();
		}

		/// <summary>
		/// The name is joined to "BarricadeSpot/" and resolved by InputScript.Find, so this returns
		/// a child of the spot, such as its size or mode placeholders.
		/// </summary>
		static GameObject Placeholder(string name) => InputScript.Find("BarricadeSpot/" + name);

		[Fact]
		public void AMediumOffensiveBarricadeWithALeftSentryIsPaidShownAndSaved()
		{
			Play(BarricadeScenes.NightScene, Night);
			// After the night script the counter and the ID are read back from PlayerPrefs, which
			// is what the day scene gets to see.
			Assert.Equal(10, PlayerPrefs.GetInt("ScrapAmount"));
			Assert.Equal(1, PlayerPrefs.GetInt("BarricadesPut"));
			Assert.Equal(BarricadeScenes.BarricadeId, PlayerPrefs.GetString("BarricadeID_0"));
			Assert.True(Placeholder("SizeMedium").activeSelf && Placeholder("MediumOffensive").activeSelf);
			Assert.False(InputScript.Find("BarricadeSpot").transform.Find("None").gameObject.activeSelf);

			// The barricade's own data lives under "BARRICADE.VER1." followed by the ID stored in
			// BarricadeID_0.
			var saved = PlayerPrefsSerializer.Load<Barricade>("BARRICADE.VER1." + BarricadeScenes.BarricadeId);
			Assert.Equal(Barricade.BarricadeMode.OFFENSIVE, saved.mode);
			Assert.Equal(Barricade.BarricadeType.MEDIUM, saved.type);
			Assert.True(saved.sentryLeft && !saved.sentryRight);

			// a value of another type under the barricade's key is refused, not built
			PlayerPrefsSerializer.Save("BARRICADE.VER1." + BarricadeScenes.BarricadeId, new System.Collections.ArrayList { 1 });
			// Load is given a key whose value was saved as an ArrayList, and it must throw
			// SerializationException instead of returning a Barricade.
			Assert.Throws<System.Runtime.Serialization.SerializationException>(() => PlayerPrefsSerializer.Load<Barricade>("BARRICADE.VER1." + BarricadeScenes.BarricadeId));
		}

		[Fact]
		public void ALargeBarricadeWithTenScrapIsNotBoughtAndShowsDisabled()
		{
			// With ten scrap, the Large button shows its Disabled child while Small's stays
			// hidden, so ten covers a small barricade but not a large one.
			Play(BarricadeScenes.NightScene, "pref ScrapAmount 10", "wait 1.5", "click Room_1/BarricadeSpot", "wait 0.5", "click BarricadeUI/Large", "wait 0.3");
			Assert.Equal(10, Scrap.Instance.scrapAmount);
			Assert.Equal(Barricade.BarricadeType.NONE, InputScript.Find("BarricadeSpot").GetComponent<BarricadeHandler>().barricade.type);
			Assert.True(InputScript.Find("BarricadeUI/Large/Disabled").activeSelf);
			Assert.False(InputScript.Find("BarricadeUI/Small").transform.Find("Disabled").gameObject.activeSelf);
		}

		[Fact]
		public void ClearThenAnotherSizeCountsTheSpotOnce()
		{
			// 35 scrap, then Medium, Clear, Small and Done: 35 − 25 = 10 is paid in all, and the
			// spot adds one to BarricadesPut, not two.
			Play(BarricadeScenes.NightScene, "pref ScrapAmount 35", "wait 1.5", "click Room_1/BarricadeSpot", "wait 0.5", "click BarricadeUI/Medium", "wait 0.3",
				"click BarricadeUI/Clear", "wait 0.3", "click BarricadeUI/Small", "wait 0.3", "click BarricadeUI/Done", "wait 0.5");
			Assert.Equal(25, PlayerPrefs.GetInt("ScrapAmount"));
			Assert.Equal(1, PlayerPrefs.GetInt("BarricadesPut"));
		}
	

		[Fact]
		public void ClearingTheProgressResetsTheBarricadeCount()
		{
			// BarricadesPut is set to 2 before the scene loads; ClearProgress must bring the
			// static count back to 0.
			Play(BarricadeScenes.NightScene, "pref BarricadesPut 2", "wait 1.5");
			LevelScript_Chapter4_AdventureMode_Night.ClearProgress();
			Assert.Equal(0, BarricadeHandler.BarricadeCount);
		}

		[Fact]
		public void ByDayTheBarricadeHoldsTwoRoundsWhileTheSentryFiresThenTheFightGoesOn()
		{
			Play(BarricadeScenes.NightScene, Script);
			var challenge = Object.FindObjectOfType<UpdatedCombatChallengeCh4>();
			Assert.Equal(2, challenge.barricadeCombatTotalRounds);
			// Log lines before the camera transition belong to the barricade's rounds; in them
			// only the barricade is attacked, four times.
			var rounds = Log.TakeWhile(l => !l.Contains("Starting camera transition")).ToList();
			Assert.Equal(4, rounds.Count(l => l.Contains("attacking Barricade with Damage after buffs.OwnerAttacked = 0")));
			Assert.DoesNotContain(rounds, l => l.Contains("attacking Nate") || l.Contains("attacking Mya"));
			// the sentry fires once in each of the two rounds
			var sentries = string.Join("\n", rounds).Split("Combat Begins!!").Skip(1).Select(r => r.Split("Executing context for Barricade with Ability: SENTRY").Length - 1);
			Assert.Equal(new[] { 1, 1 }, sentries);

			// the barricade is gone; the wolves lost the medium barricade's and the sentry's share (0.4 + 0.1 of 20)
			Assert.False(challenge.transform.Find("Barricade").gameObject.activeSelf);
			Assert.DoesNotContain(challenge.CombatChallengeEntities, e => e is UpdatedCombatChallengeEntity_Barricade);
			Assert.Contains("Nate attacking Wolf1", string.Join("\n", Log));
			// Wolf2's health: 20 × (1 − 0.4 − 0.1) = 10.
			Assert.Equal(10, challenge.transform.Find("Wolf2").GetComponent<UpdatedCombatChallengeEntity>().Health);
		}
	}
}
