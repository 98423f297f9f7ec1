// The progression job: a won fight levels Nate up from the character data, the save keeps it, the stats
// screen shows level, stats and traits; a choice changes the traits.
using System.Linq;
using Play;
using UnityEngine;
using Xunit;

namespace Tests
{
	public class ProgressionTests : GameTest
	{
		static readonly string[] OpenStats = { "click GameMenu/MenuParent/MenuButton", "wait 0.6", "click Buttons/StatsButton", "wait 0.2" };

		static string Label(string path) => InputScript.Find(path).GetComponent<UILabel>().text;
		static string Sprite(string path) => InputScript.Find(path).GetComponent<UISprite>().spriteName;
		static void Input(params string[] lines) => InputScript.Parse(lines).Play();

		[Fact]
		public void WonFightsOnOneSaveLevelNateUpAndTheStatsScreenShowsTheSavedProgress()
		{
			var lines = InputFile("progression.txt");
			var fight = lines.Take(System.Array.LastIndexOf(lines, "click ChallengeClearedMenuScreen") + 2).ToArray();   // up to the screen closed
			Play(ProgressionScenes.SavedFightScene, fight.Take(fight.Length - 2).ToArray());   // the cleared screen, bars filled
			var team = PlayerTeam.Instance;
			Assert.Equal(2, team.Nate.Level);
			Assert.Equal(5, team.Nate.CurrentXp);
			Assert.True(InputScript.Find("NateBar/LevelUp").GetComponent<UILabel>().enabled);
			Assert.Equal(5f / 150f, InputScript.Find("NateBar/XPBar").GetComponent<UISprite>().fillAmount, 3);
			// Tlob's bar (not shown: not in the fight) starts from his own XP, not Nate's
			Assert.Equal(0f, Resources.FindObjectsOfTypeAll<ChallengeClearedPCResultBar>().First(b => b.name == "TlobBar").XPBar.fillAmount);

			Input(fight.Skip(fight.Length - 2).ToArray());   // closing the screen saves, the win's WARRIOR point too
			Assert.Equal(2, PlayerPrefs.GetInt("Nate_Level"));
			Assert.Equal(5, PlayerPrefs.GetInt("Nate_CurrentXP"));
			Assert.Equal("WARRIOR:1", PlayerPrefs.GetString("Nate_Trait_0"));

			Input(new[] { "scene StatsMenu" }.Concat(OpenStats).ToArray());
			var nate = PlayerTeam.Instance.Nate;
			Assert.Equal(120, nate.MaxHitpoints);
			Assert.Equal("Lvl: 2", Label("Stats Menu(Clone)/Icon/Level"));
			Assert.Equal("12", Label("Stats Menu(Clone)/Attributes/Damage"));   // strength 6
			Assert.Equal("star_5", Sprite("Attributes/Strength/StarBackground0/Star"));
			Assert.Equal("star_1", Sprite("Attributes/Strength/StarBackground1/Star"));
			Assert.Equal("100%", Label("Stats Menu(Clone)/Traits/LeftTraitValue"));   // the saved Warrior 1, Pacifist 0 replace the scene's Warrior 2, Pacifist 1
			Input("click Tabs/SkillsTabButton");   // the last tab opened is remembered (static): the spells tab
			Assert.Equal("icon_crystal_wave", Sprite("Skills/Spell0"));

			// a second fight on the same save starts from it: 25 XP more on the level-2 row, a second WARRIOR point
			Input(new[] { "scene " + ProgressionScenes.SavedFightScene }.Concat(fight).ToArray());
			Assert.Equal(2, PlayerPrefs.GetInt("Nate_Level"));
			Assert.Equal(30, PlayerPrefs.GetInt("Nate_CurrentXP"));
			Assert.Equal(30f / 150f, Resources.FindObjectsOfTypeAll<ChallengeClearedPCResultBar>().First(b => b.name == "NateBar").XPBar.fillAmount, 3);
			Assert.Equal(2, PlayerPrefs.GetInt("Nate_TraitCount"));
			Assert.Equal("WARRIOR:2", PlayerPrefs.GetString("Nate_Trait_0"));
			Input(new[] { "scene StatsMenu" }.Concat(OpenStats).ToArray());
			Assert.Equal("Lvl: 2", Label("Stats Menu(Clone)/Icon/Level"));
			Assert.Equal("100%", Label("Stats Menu(Clone)/Traits/LeftTraitValue"));
		}

		[Fact]
		public void AChoiceThatGivesATraitChangesTheTraitPercentages()
		{
			var lines = InputFile("progression.txt");
			int comic = System.Array.IndexOf(lines, "scene Chapter2_Scene3-1");
			Play("StatsMenu", lines.Skip(comic).ToArray());
			Assert.Equal("WARRIOR:1", PlayerPrefs.GetString("Nate_Trait_0"));
			Assert.Equal("100%", Label("Stats Menu(Clone)/Traits/LeftTraitValue"));
			Assert.Equal("0%", Label("Stats Menu(Clone)/Traits/RightTraitValue"));
		}

		[Fact]
		public void LevelUpPastTheLastDataRowKeepsTheLevel()
		{
			Play("StatsMenu", "pref Nate_Level 30");
			var nate = PlayerTeam.Instance.Nate;
			nate.LevelUp(31);
			Assert.True(Logged("reached max level"));
			Assert.Equal(30, nate.Level);
			Assert.Equal(680, nate.MaxHitpoints);
		}
	}
}
