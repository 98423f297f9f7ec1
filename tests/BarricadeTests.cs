// Chapter four's barricades: built at night on a spot, paid in scrap, saved for the day.
using System.IO;
using Play;
using UnityEngine;
using Xunit;

namespace Tests
{
	public class BarricadeTests : GameTest
	{
		static readonly string[] Night = File.ReadAllLines(Path.Combine(System.AppContext.BaseDirectory, "../../../../play/input/barricade.txt"));

		public BarricadeTests()
		{
			// a fresh start of the game: the night loads its saved progress once
			LevelScript_Chapter4_AdventureMode_Night.HasProgressBeenLoaded = false;
			BarricadeHandler.BarricadesInstantiated.Clear();
		}

		static GameObject Placeholder(string name) => InputScript.Find("BarricadeSpot/" + name);

		[Fact]
		public void AMediumOffensiveBarricadeWithALeftSentryIsPaidShownAndSaved()
		{
			Play(BarricadeScenes.NightScene, Night);
			Assert.Equal(10, PlayerPrefs.GetInt("ScrapAmount"));
			Assert.Equal(1, PlayerPrefs.GetInt("BarricadesPut"));
			Assert.Equal(BarricadeScenes.BarricadeId, PlayerPrefs.GetString("BarricadeID_0"));
			Assert.True(Placeholder("SizeMedium").activeSelf && Placeholder("MediumOffensive").activeSelf);
			Assert.False(InputScript.Find("BarricadeSpot").transform.Find("None").gameObject.activeSelf);

			var saved = PlayerPrefsSerializer.Load<Barricade>("BARRICADE.VER1." + BarricadeScenes.BarricadeId);
			Assert.Equal(Barricade.BarricadeMode.OFFENSIVE, saved.mode);
			Assert.Equal(Barricade.BarricadeType.MEDIUM, saved.type);
			Assert.True(saved.sentryLeft && !saved.sentryRight);
		}

		[Fact]
		public void ALargeBarricadeWithTenScrapIsNotBoughtAndShowsDisabled()
		{
			Play(BarricadeScenes.NightScene, "pref ScrapAmount 10", "wait 1.5", "click Room_1/BarricadeSpot", "wait 0.5", "click BarricadeUI/Large", "wait 0.3");
			Assert.Equal(10, Scrap.Instance.scrapAmount);
			Assert.Equal(Barricade.BarricadeType.NONE, InputScript.Find("BarricadeSpot").GetComponent<BarricadeHandler>().barricade.type);
			Assert.True(InputScript.Find("BarricadeUI/Large/Disabled").activeSelf);
			Assert.False(InputScript.Find("BarricadeUI/Small").transform.Find("Disabled").gameObject.activeSelf);
		}
	}
}
