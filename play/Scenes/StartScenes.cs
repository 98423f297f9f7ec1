// Scenes of the start job: the chapter selection, the transition scene, and the first chapter's
// scene as an empty stand-in that only logs its load.
using System.Collections.Generic;
using UnityEngine;
using static Play.SceneKit;

namespace Play
{
	public static class StartScenes
	{
		/// <summary>
		/// The exact text, double space included, is used both as the clip's name and as its key in
		/// Book, so both uses must match.
		/// </summary>
		public const string UnlockClip = "Lock and  Cover Comes off.";

		public static void Register()
		{
			SceneKit.Register("ChapterSelectionMenu", BuildChapterSelection);
			SceneKit.Register("EmptyTransitionScene", BuildTransition);
			// These two chapter scenes only create a root object named after the scene.
			SceneKit.Register("Chapter1Part1_organized", () => Root("Chapter1Part1_organized"));
			SceneKit.Register("Chapter3_Scene_4", () => Root("Chapter3_Scene_4"));
		}

		public static void BuildChapterSelection()
		{
			var camera = Camera();
			Managers.Localization();
			var level = Root("LevelScript");
			// The backgrounds list gets a single entry, the child "Background1".
			var backgrounds = Add<ChapterSelectionBackgrounds>(level, b => b.backgrounds.Add(Child(level, "Background1")));
			Add<ChapterSelectionMenuLevelScript>(level, l => l.backgrounds = backgrounds);
			Managers.Party();
			StoreScenes.StoreUI();

			var shelf = Root("ChapterSelection");
			var books = new List<ChapterBook>();
			var chapters = new[] { ChapterSelectionMenuHandler.Chapters.ONE, ChapterSelectionMenuHandler.Chapters.TWO,
				ChapterSelectionMenuHandler.Chapters.THREE, ChapterSelectionMenuHandler.Chapters.FOUR };
			for (int i = 0; i < chapters.Length; i++)
				books.Add(Book(shelf, "Book" + (i + 1), chapters[i], new Vector3(-3 + 2 * i, 0, 0)));
			// Book sets every book as released; only the fourth is turned back afterwards.
			books[3].HasBeenReleased = false;
			for (int i = 0; i < books.Count; i++)
			{
				// Each book lists the books after it: Book1 gets Book2 to Book4, while Book4 gets
				// GetRange(4, 0), which is empty.
				books[i].FutureChapters.AddRange(books.GetRange(i + 1, books.Count - i - 1));
				// Each book except the first needs the one before it completed.
				if (i > 0) books[i].RequiresCompleted.Add(books[i - 1]);
			}

			var menu = Root("ChapterSelectionMenuHandler");
			Add<ChapterSelectionMenuHandler>(menu, h =>
			{
				// Each of these screens is created inactive under the handler's object.
				h.CompletedClear = Inactive(menu, "CompletedClear");
				h.CompletedClearPre = Inactive(menu, "CompletedClearPre");
				h.CompletedClearPost = Inactive(menu, "CompletedClearPost");
				h.PreviousCompleteClear = Inactive(menu, "PreviousCompleteClear");
				h.PreviousCompleteOkay = Inactive(menu, "PreviousCompleteOkay");
				h.FutureChaptersCompleted = Inactive(menu, "FutureChaptersCompleted");
				h.Loading = Inactive(menu, "Loading");
				LanguageScenes.ChapterSelectionButtons(h);
			});
			QuestScenes.QuestScreen(camera);
		}

		/// <summary>A chapter book: its cover and lock fade off when it unlocks.</summary>
		public static ChapterBook Book(GameObject parent, string name, ChapterSelectionMenuHandler.Chapters chapter, Vector3 position)
		{
			var go = Child(parent, name, position);
			Box(go, 1.5f);
			var cover = Child(go, "Cover");
			Add<MeshRenderer>(cover).material = new Material(Shader.Find("Standard"));
			var lockObject = Child(go, "Lock");
			// The lock gets two materials where the cover gets one.
			Add<MeshRenderer>(lockObject).materials = new[] { new Material(Shader.Find("Standard")), new Material(Shader.Find("Standard")) };
			var animation = Add<Animation>(go);
			animation.AddClip(Clip(UnlockClip, 2f), UnlockClip);
			return Add<ChapterBook>(go, b =>
			{
				b.Chapter = chapter;
				b.HasBeenReleased = true;
				b.CompletedAtStage = 99;
				b.Animation = animation;
				// This renderer sits on the book object itself, apart from the cover and lock
				// children.
				b.Renderer = Add<MeshRenderer>(go);
				b.Renderer.material = new Material(Shader.Find("Standard"));
				b.CoverRenderer = cover;
				b.LockRenderer = lockObject;
			});
		}

		public static void BuildTransition()
		{
			Camera();
			var go = Root("LoadNextLevel");
			Add<LoadNextLevel>(go, l =>
			{
				l.RunningNate = Child(go, "RunningNate");
				// The borders sit at x = -5 and x = 5 on either side of the running figure.
				l.LeftRunningBorder = Child(go, "LeftBorder", new Vector3(-5, 0, 0));
				l.RightRunningBorder = Child(go, "RightBorder", new Vector3(5, 0, 0));
			});
		}
	}
}
