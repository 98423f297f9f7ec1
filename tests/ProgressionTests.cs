// The progression job: levels from the character data, the saved level, the stats screen.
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

		[Fact]
		public void StatsScreenShowsTheSavedLevelItsStatsAndTraits()
		{
			Play("StatsMenu", new[] { "pref Nate_Level 2", "pref Nate_CurrentXP 40" }.Concat(OpenStats).ToArray());
			var nate = PlayerTeam.Instance.Nate;
			Assert.Equal(2, nate.Level);
			Assert.Equal(120, nate.MaxHitpoints);
			Assert.Equal("Lvl: 2", Label("Stats Menu(Clone)/Icon/Level"));
			Assert.Equal("Nate", Label("Stats Menu(Clone)/Name/Label"));
			Assert.Equal("12", Label("Stats Menu(Clone)/Attributes/Damage"));
			Assert.Equal("star_5", InputScript.Find("Attributes/Strength/StarBackground0/Star").GetComponent<UISprite>().spriteName);
			Assert.Equal("star_1", InputScript.Find("Attributes/Strength/StarBackground1/Star").GetComponent<UISprite>().spriteName);
			Assert.Equal("66.7%", Label("Stats Menu(Clone)/Traits/LeftTraitValue"));
			Assert.Equal("icon_crystal_wave", InputScript.Find("Skills/Spell0").GetComponent<UISprite>().spriteName);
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
