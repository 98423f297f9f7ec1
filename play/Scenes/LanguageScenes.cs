// Scenes of the language job: the language screen of a first start, the chapter selection's language
// buttons, and a comic scene whose caption and speech bubbles are written per language.
using UnityEngine;
using static Play.SceneKit;

namespace Play
{
	public static class LanguageScenes
	{
		public const string ButtonPrefab = "Play/Language Button";
		public const int UILayer = 5;

		public static void Register()
		{
			EngineHost.RegisterPrefab(ButtonPrefab, LanguageButton);
			SceneKit.Register("LanguageScreen", BuildLanguageScreen);
			SceneKit.Register("Chapter2_Scene4", BuildChapter2Scene4);
		}

		/// <summary>A language button: its label, the NGUI activation its click routes through, a collider.</summary>
		static GameObject LanguageButton()
		{
			var go = new GameObject("Language Button");
			go.layer = UILayer;
			Box(go, 60);
			var label = Add<UILabel>(Child(go, "Label"));
			var activate = Add<UIButtonActivate>(go);
			Add<ChapterSelectionLanguageButton>(go, b => { b.Label = label; b.ClickHandlerActivate = activate; });
			return go;
		}

		/// <summary>NGUI's camera of the language buttons, away from the scene's own camera and drawing only the UI layer.</summary>
		public static GameObject UIRoot(Vector3 position)
		{
			var go = Root("UI Root", position + new Vector3(0, 0, -10));
			go.layer = UILayer;
			var cam = Add<Camera>(go, c => { c.orthographic = true; c.depth = 1; c.cullingMask = 1 << UILayer; });
			Add<UICamera>(go);
			return go;
		}

		/// <summary>The first start's language screen: one button a language, in a row.</summary>
		public static void BuildLanguageScreen()
		{
			Managers.Localization();
			var root = UIRoot(Vector3.zero);
			var screen = Child(root, "LanguageScreen", new Vector3(0, 0, 10));
			var grid = Child(screen, "Grid", new Vector3(-3.5f, 0, 0));
			grid.transform.localScale = Vector3.one * 0.01f;
			Add<UIGrid>(grid, g => { g.cellWidth = 100; g.cellHeight = 100; });
			var loading = Inactive(screen, "Loading");
			Add<UILabel>(loading, l => l.text = "Loading...");
			Add<LanguageScreenHandler>(screen, h =>
			{
				h.LanguageButtonPrefab = Resources.Load<GameObject>(ButtonPrefab);
				h.LanguageButtonParent = grid;
				h.LoadingLabel = loading;
			});
		}

		/// <summary>The chapter selection's language buttons (a column at the right of the screen) and the label
		/// of the current language.</summary>
		public static void ChapterSelectionButtons(ChapterSelectionMenuHandler handler)
		{
			var root = UIRoot(new Vector3(100, 0, 0));
			var languages = Child(root, "Languages", new Vector3(0, 0, 10));
			var column = Child(languages, "Column", new Vector3(6, -3.5f, 0));
			column.transform.localScale = Vector3.one * 0.008f;
			handler.LanguageButtonPrefab = Resources.Load<GameObject>(ButtonPrefab);
			handler.LanguageButtonParent = column;
			handler.LanguageLabel = Add<UILabel>(Child(languages, "LanguageLabel", new Vector3(6, 4.5f, 0)));
		}

		/// <summary>A chapter two scene that shows the chosen language: a caption, a bubble written in English and
		/// French, and a bubble written in German only.</summary>
		public static void BuildChapter2Scene4()
		{
			Add<LevelScript_Chapter2_Scene4>(Root("LevelScript"));
			var waypoints = ComicScenes.Chapter(2);
			var caption = Child(waypoints[0].transform.parent.gameObject, "Caption", new Vector3(0, 8, 0));
			Add<LocalizedComicLabel>(caption, c =>
			{
				c.Label = Add<UILabel>(caption);
				c.English = "Meanwhile, in the mayor's house...";
				c.French = "Pendant ce temps, chez le maire...";
			});
			var bubble = TranslatedBubble(ComicScenes.Collection(waypoints[0]), "Bubble");
			SubBubble(bubble, "ENG", "Where is my daughter?", b => bubble.BubbleEnglish = b);
			SubBubble(bubble, "FR", "Où est ma fille ?", b => bubble.BubbleFrench = b);
			var german = TranslatedBubble(ComicScenes.Collection(waypoints[1]), "Bubble");
			SubBubble(german, "GER", "Wo ist meine Tochter?", b => german.BubbleGerman = b);
		}

		/// <summary>A speech bubble event that shows its child bubble of the current language on arrival.</summary>
		public static LanguageSpeechBubbleEvent TranslatedBubble(ComicPanelEventCollection collection, string name)
		{
			return Add<LanguageSpeechBubbleEvent>(Child(collection.gameObject, name, new Vector3(0, 6, 0)), b => b.ExecuteOnArrival = true);
		}

		/// <summary>One language's bubble: its panel and label.</summary>
		public static LanguageSpeechSubBubbleEvent SubBubble(LanguageSpeechBubbleEvent owner, string name, string text, System.Action<LanguageSpeechSubBubbleEvent> set)
		{
			var go = Child(owner.gameObject, name);
			Add<UIPanel>(go);
			var label = Add<UILabel>(Child(go, "Label"), l => l.text = text);
			var sub = Add<LanguageSpeechSubBubbleEvent>(go, b => b.TextLabel = label);
			set(sub);
			return sub;
		}
	}
}
