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
			Play(global::Play.Program.BootScene, "pref isFirstLoad 1", "wait 1.5", "click ChapterSelection/Book1", "wait 1");
			Assert.True(Logged("Loaded scene ChapterSelectionMenu"));
			Assert.Equal(1, PlayerPrefs.GetInt("UnlockedChapters"));
			Assert.True(Logged("Loaded scene EmptyTransitionScene"));
			Assert.Equal("Chapter1Part1_organized", Application.loadedLevelName);
		}
	}
}
