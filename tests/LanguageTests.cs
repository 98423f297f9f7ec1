// The language job: choosing a language on the first start and at the chapter selection, and the text read per language.
using System.Linq;
using Play;
using UnityEngine;
using Xunit;

namespace Tests
{
	/// <summary>
	/// Program is written as global::Play.Program because, inside this class, Play refers to the
	/// inherited Play method.
	/// </summary>
	public class LanguageTests : GameTest
	{
		[Fact]
		public void FrenchPickedAtTheChapterSelectionShowsInTheComicAndOnTheNextStart()
		{
			// The isFirstLoad pref skips the language screen. The tap at 1072, 174 on the chapter
			// selection picks French, which is saved as UseLanguage 1.
			Play(global::Play.Program.BootScene, "pref isFirstLoad 1", "wait 1.5", "tap 1072 174", "wait 0.5",
				"scene Chapter2_Scene4", "wait 1.5", "tap", "wait 2");
			Assert.Equal(1, PlayerPrefs.GetInt("UseLanguage"));
			var labels = Object.FindObjectsOfType<UILabel>().Where(l => l.gameObject.activeInHierarchy).Select(l => l.text).ToList();
			Assert.Contains("Pendant ce temps, chez le maire...", labels);
			Assert.Contains("Où est ma fille ?", labels);
			// The French scene has no speech bubble, which is logged, and the comic's event
			// collection ends up empty.
			Assert.True(Logged("Missing speechbubble for language: FR"));
			Assert.Empty(ComicInputHandler.Instance.EventCollection);

			// Starting again at StartScreen reads UseLanguage back and shows Français.
			InputScript.Parse(new[] { "scene StartScreen", "wait 1.5" }).Play();
			Assert.Equal("Français", ChapterSelectionMenuHandler.Instance.LanguageLabel.text);
			Assert.Equal(1, PlayerPrefs.GetInt("UseLanguage"));
		}

		[Fact]
		public void TheFirstStartOpensTheLanguageScreenAndKeepsItsChoice()
		{
			// Without the first-load pref the boot goes to the language screen. The tap at 460,
			// 360 picks language 1, saves the first-load key and goes on to the first chapter.
			Play(global::Play.Program.BootScene, "wait 0.5", "tap 460 360", "wait 0.5");
			Assert.True(Logged("Loaded scene LanguageScreen"));
			Assert.Equal(1, PlayerPrefs.GetInt("UseLanguage"));
			Assert.True(PlayerPrefs.HasKey(StartScreenHandler.FIRST_LOAD_KEY));
			Assert.Equal("Chapter1Part1_organized", Application.loadedLevelName);
		}
	}
}
