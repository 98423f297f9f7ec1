// Scene of the tutorials job: a comic panel whose tap events open the tutorial "Welcome" (two pages)
// in the tutorial box, with the managers the box calls (sound, game menu, level script).
using System.Collections.Generic;
using UnityEngine;
using static Play.SceneKit;

namespace Play
{
	public static class TutorialScenes
	{
		public const string StatsMenuPrefab = "Tutorial/StatsMenu";

		public static void Register()
		{
			EngineHost.RegisterPrefab(StatsMenuPrefab, () => { var go = new GameObject("StatsMenu"); go.SetActive(false); return go; });
			SceneKit.Register("Tutorial", BuildTutorialScene);
		}

		public static void BuildTutorialScene()
		{
			Managers.Localization();
			var level = Root("LevelScript");
			Add<LevelScript>(level);
			Add<TutorialFinishedLog>(level);
			Sounds();
			// closing the game menu's screens closes the store, which saves the inventory's equipment
			Managers.Party();
			Add<PlayerInventory>(Root("PlayerInventory"), i => i.questItems = new List<NamedQuestItem>());
			StoreScenes.StoreUI();
			var ui = AdventureScenes.UIRoot();
			Menu(ui);
			TutorialBox(ui, "TUTORIAL_", Entry("Welcome", true, 0, 1));

			// The comic: one panel at its waypoint; its first tap shows the tutorial, its second tap
			// (another event of the panel) asks for the same tutorial again.
			var waypoint = AdventureTap.ComicAt("Waypoint_1");
			var panel = Root("Panel_1");
			Add<ComicPanelEventCollection>(panel, c => { c.Waypoint = waypoint; c.Events = new List<ComicPanelEvent>(); });
			Add<TutorialEvent>(Child(panel, "WelcomeTutorial"), e => { e.TutorialId = "Welcome"; e.ExecuteIndex = 0; });
			Add<TutorialEvent>(Child(panel, "WelcomeTutorialAgain"), e => { e.TutorialId = "Welcome"; e.ExecuteIndex = 1; });
		}

		public static TutorialEntryDatabase.TutorialEntry Entry(string id, bool oneTime, params int[] pageLines)
		{
			var entry = new TutorialEntryDatabase.TutorialEntry { ID = id, OneTimeShow = oneTime };
			foreach (int line in pageLines)
				entry.Pages.Add(new TutorialEntryDatabase.TutorialPage { LocalizationIndex = line, Texture = new Texture2D(1, 1) });
			return entry;
		}

		/// <summary>The tutorial box (active at load, faded out by its Start) and the scene's tutorial entries.</summary>
		public static TutorialBox TutorialBox(GameObject ui, string prefix, params TutorialEntryDatabase.TutorialEntry[] entries)
		{
			Add<TutorialEntryDatabase>(Root("TutorialEntryDatabase"), d =>
			{
				d.LocalizationPrefix = prefix;
				d.Entries.AddRange(entries);
			});
			var go = AdventureScenes.UI(ui, "TutorialBox");
			return Add<TutorialBox>(go, box =>
			{
				box.Panel = Add<UIPanel>(go);
				box.Label = Add<UILabel>(AdventureScenes.UI(go, "Label", new Vector3(0, 1, 0)));
				box.PageLabel = Add<UILabel>(AdventureScenes.UI(go, "PageLabel", new Vector3(0, -2, 0)));
				box.Image = Add<UITexture>(AdventureScenes.UI(go, "Image", new Vector3(0, 3, 0)));
				box.PrevButton = Button(go, "PrevButton", new Vector3(-3, -3, 0), box.PreviousPage);
				box.NextButton = Button(go, "NextButton", new Vector3(3, -3, 0), box.NextPage);
				box.PlaySoundOnOpen = new AudioClip("tutorial_open", 0.3f);
			});
		}

		static GameObject Button(GameObject parent, string name, Vector3 localPosition, EventDelegate.Callback onClick)
		{
			var go = AdventureScenes.UI(parent, name, localPosition);
			Box(go, 0.8f);
			EventDelegate.Add(Add<UIButton>(go).onClick, onClick);
			return go;
		}

		/// <summary>The sound managers, "UI" among them.</summary>
		public static SoundManager Sounds()
		{
			var go = Root("SoundManager");
			var sounds = Add<SoundManager>(go, s => { s.managers = new List<SoundClipManager>(); s.Clips = new List<AudioClip>(); });
			var child = Child(go, "UI");
			Add<AudioSource>(child);
			Add<SoundClipManager>(child);
			return sounds;
		}

		/// <summary>The in-game menu with its buttons hidden and its screens closed.</summary>
		public static GameMenu Menu(GameObject ui)
		{
			var go = AdventureScenes.UI(ui, "GameMenu");
			return Add<GameMenu>(go, m =>
			{
				m.MenuParent = AdventureScenes.UI(go, "Menu");
				m.ButtonsParent = AdventureScenes.UI(m.MenuParent, "Buttons", new Vector3(0, 200, 0));
				m.MenuScreensParent = AdventureScenes.UI(m.MenuParent, "Screens");
				m.InventoryMenu = AdventureScenes.UI(m.MenuScreensParent, "InventoryMenu");
				m.InventoryMenu.SetActive(false);
				m.ExitMenu = AdventureScenes.UI(m.MenuScreensParent, "ExitMenu");
				m.ExitMenu.SetActive(false);
				m.StatsMenuPrefab = Resources.Load<GameObject>(StatsMenuPrefab);
			});
		}
	}

	/// <summary>Probe (not of the game): logs the TutorialFinished message the level script receives.</summary>
	public class TutorialFinishedLog : MonoBehaviour
	{
		void TutorialFinished(string id) => Debug.Log("LevelScript received TutorialFinished(" + id + ")");
	}
}
