// The start job: the boot scene, the chapter selection and picking a chapter.
using UnityEngine;
using Xunit;

namespace Tests
{
	public class StartTests : GameTest
	{
		[Fact]
		public void TappingChapterOneLoadsItThroughTheTransitionScene()
		{
			// The first wait lets the boot scene reach the chapter selection; the second lets the
			// transition scene hand over to chapter one's scene.
			Play(global::Play.Program.BootScene, "pref isFirstLoad 1", "wait 1.5", "click ChapterSelection/Book1", "wait 1");
			Assert.True(Logged("Loaded scene ChapterSelectionMenu"));
			Assert.Equal(1, PlayerPrefs.GetInt("UnlockedChapters"));
			Assert.True(Logged("Loaded scene EmptyTransitionScene"));
			Assert.Equal("Chapter1Part1_organized", Application.loadedLevelName);
		}

		[Fact]
		public void UnboughtOrUnreleasedChaptersLoadNothing()
		{
			// Book2 starts a market purchase that is cancelled, and Book4 is reported as not yet
			// released. UnlockedChapters therefore stays 1 and the level stays on the chapter
			// selection.
			Play(global::Play.Program.BootScene, "pref isFirstLoad 1", "pref STAGE_TWO 2", "wait 1.5",
				"click ChapterSelection/Book2", "click ChapterSelection/Book4", "wait 4");
			Assert.True(Logged("Buying CHAPTER 2"));
			Assert.True(Logged("market purchase of chapter2_ID cancelled"));
			Assert.True(Logged("Chapter not yet released"));
			Assert.Equal(1, PlayerPrefs.GetInt("UnlockedChapters"));
			Assert.Equal("ChapterSelectionMenu", Application.loadedLevelName);
		}
	}
}
