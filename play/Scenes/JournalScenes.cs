// Scene of the journal job: the drop-down of categories, the journal with one category "01_People"
// (entries "nate01" and "tlob01"), and the level that loads and saves the journal with its level data.
using System.Collections.Generic;
using UnityEngine;
using static Play.SceneKit;

namespace Play
{
	public static class JournalScenes
	{
		public const string EntryButtonPrefab = "Journal/EntryButton";
		public const string CategoryButtonPrefab = "Journal/CategoryButton";

		/// <summary>NGUI's root scale: the journal's pixel offsets (-810 hidden, 0 shown) in world units.</summary>
		const float Pixel = 0.01f;

		public static void Register()
		{
			EngineHost.RegisterPrefab(EntryButtonPrefab, BuildEntryButton);
			EngineHost.RegisterPrefab(CategoryButtonPrefab, BuildCategoryButton);
			SceneKit.Register("Journal", BuildJournalScene);
		}

		public static void BuildJournalScene()
		{
			Add<UICamera>(Camera().gameObject);
			Managers.Party();
			Add<PlayerInventory>(Root("PlayerInventory"), i => i.questItems = new List<NamedQuestItem>());
			DropDownMenu();
			Journal(("01_People", "People", new[] { "nate01", "tlob01" }));

			// The chapter's level: its Start loads the level data, its next part saves it.
			var level = Root("LevelScript");
			Add<LevelScript_Chapter2_Scene4>(level);
			var next = Child(level, "NextPart", new Vector3(3, -3, 0));
			Box(next, 0.5f);
			var loadNextPart = Add<CustomCodeEvent>(next, e => { e.Target = level; e.MethodName = "LoadNextPart"; });
			Add<ExecuteComicEventOnClick>(next, e => e.Events = new List<ComicPanelEvent> { loadNextPart });
		}

		/// <summary>The drop-down at the top of the screen: its button, and the parent the category buttons slide in.</summary>
		public static JournalDropDownMenu DropDownMenu()
		{
			var go = Root("JournalDropDownMenu", new Vector3(0, 5.3f, 0));
			go.transform.localScale = Vector3.one * Pixel;
			var button = Child(go, "JournalButton", new Vector3(-400, -40, 0));
			Box(button, 60);
			Add<JournalDropDownButton>(button);
			return Add<JournalDropDownMenu>(go, m =>
			{
				m.categoryButtonPrefab = Resources.Load<GameObject>(CategoryButtonPrefab);
				m.buttonsParent = Child(go, "Buttons").transform;
				m.ButtonYOffset = 41;
				m.BaseDownOffset = 100;
			});
		}

		/// <summary>The journal, hidden below the screen, with its categories of entries (object name, category name, entry ids).</summary>
		public static Journal Journal(params (string name, string title, string[] entries)[] categories)
		{
			var go = Root("Journal");
			go.transform.localScale = Vector3.one * Pixel;
			var gui = Child(go, "JournalGUI", new Vector3(0, -810, 0));
			var entryText = Add<UILabel>(Child(gui, "EntryText", new Vector3(100, -100, 0)));
			Add<BoxCollider>(entryText.gameObject);
			var close = Child(gui, "Close", new Vector3(450, 250, 0));
			Box(close, 60);
			Add<CloseJournalButton>(close);
			foreach (var c in categories)
			{
				var category = Child(go, c.name);
				Add<JournalCategory>(category, k => k.categoryName = c.title);
				foreach (var id in c.entries)
					Add<JournalEntry>(Child(category, id), e => { e.entryID = id; e.localizationID = id; });
			}
			return Add<Journal>(go, j =>
			{
				j.EntryButtonPrefab = Resources.Load<GameObject>(EntryButtonPrefab);
				j.entryList = Child(gui, "EntryList");
				j.baseEntryButtonPosition = new Vector3(-300, 150, 0);
				j.buttonDistance = 60;
				j.blurbText = Add<UILabel>(Child(gui, "Blurb", new Vector3(-300, -200, 0)));
				j.entryText = entryText;
				j.entryTitle = Add<UILabel>(Child(gui, "Title", new Vector3(100, 200, 0)));
				j.picture = Add<UISprite>(Child(gui, "Picture", new Vector3(100, 100, 0)));
				j.journalGUI = gui.transform;
				j.categoryGUI = Child(gui, "CategoryGUI").transform;
			});
		}

		/// <summary>An entry button: its label, and the button with the unread marker.</summary>
		static GameObject BuildEntryButton()
		{
			var go = new GameObject("EntryButton");
			var button = new GameObject("Button");
			button.transform.SetParent(go.transform, false);
			var marker = new GameObject("Unread");
			marker.transform.SetParent(button.transform, false);
			var label = new GameObject("Label");
			label.transform.SetParent(button.transform, false);
			Box(button, 50);
			var entryButton = button.AddComponent<JournalEntryButton>();
			entryButton.ReadSPrite = marker.AddComponent<UISprite>();
			entryButton.buttonLabel = label.AddComponent<UILabel>();
			return go;
		}

		static GameObject BuildCategoryButton()
		{
			var go = new GameObject("CategoryButton");
			Box(go, 40);
			var button = go.AddComponent<CategoryButton>();
			var label = new GameObject("Label");
			label.transform.SetParent(go.transform, false);
			button.label = label.AddComponent<UILabel>();
			return go;
		}
	}
}
