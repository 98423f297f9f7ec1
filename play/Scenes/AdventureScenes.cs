// Scenes of the adventure mode: the chapter three adventure scene (rooms behind panels of the comic, triggers
// with locks and actions, the dialog box, the info box, the scrap counter and the in-game menu) and the
// chapter two one, whose level script answers the dialog choices. The pieces are public for other jobs.
//
// Layout: the comic camera (orthographic, half a screen above the current waypoint) looks at the room panels;
// each room camera (a Chapter2ExplorationCamera, perspective, aspect of its panel) looks at its room far away
// on +X; a tap on a panel is cast through the room camera onto the trigger there. The NGUI interface lives
// under "UI Root" on the UI layer, seen only by the UI camera (the highest camera, with the UICamera).
using System.Collections.Generic;
using UnityEngine;
using static Play.SceneKit;

namespace Play
{
	public static class AdventureScenes
	{
		public const string Chapter3Scene = "Chapter3_Scene_3_AdvMode";
		public const string Chapter2Scene = "Chapter2_Scene2-1_AdvMode";
		public const int UILayer = 5;
		public const string HintTogglerPrefab = "Play/HintToggler";
		public const string StatsMenuPrefab = "Play/StatsMenu";

		public static void Register()
		{
			SceneKit.Register(Chapter3Scene, BuildChapter3Adventure);
			SceneKit.Register(Chapter2Scene, BuildChapter2Adventure);
			EngineHost.RegisterPrefab(HintTogglerPrefab, () => { var go = new GameObject("HintToggler"); go.AddComponent<HintToggler>(); return go; });
			EngineHost.RegisterPrefab(StatsMenuPrefab, StatsMenu);
		}

		// ---------------------------------------------------------------- the scenes

		/// <summary>Chapter three: Room1 (door, chest, NPC, gate, sign) at wp1, Room2 (scrap) closed at wp2, and the menu.</summary>
		public static void BuildChapter3Adventure()
		{
			var ui = Base(out var comic, out var entry);
			var wp1 = Waypoint(entry.transform.parent.gameObject, "Waypoint_1", new Vector3(0, -5, 0));
			var wp2 = Waypoint(entry.transform.parent.gameObject, "Waypoint_2", new Vector3(30, -5, 0));
			entry.Next = wp1;
			InputHandler(comic, entry);
			Add<LevelScript_Chapter3_AdventureMode>(Root("LevelScript"));
			Menu(ui);

			var room1 = Room("1", wp1, new Vector3(100, 0, 0), true);
			var room2 = Room("2", wp2, new Vector3(200, 0, 0), false);

			// the door: locked until the horn is found, then it leads to Room2
			var door = Trigger(room1, "Door", new Vector3(-5, 0, 0));
			door.Lock.RequiredInventory = "C2_Horn";
			door.Lock.DialogToPlay = "Door01Locked";
			door.Lock.BlockedMessage = "BlockedMessage";
			Add<TriggerActionMoveAndOpenRooms>(door.gameObject, a =>
			{
				a.Waypoint = wp2;
				a.OpenRooms.Add(room2);
				a.CloseRooms.Add(room1);
			});

			// the chest gives the horn once
			var chest = Trigger(room1, "Chest", new Vector3(-2, 0, 0));
			chest.OneTimeUse = true;
			Add<TriggerActionMessageGiveItem>(chest.gameObject, a => a.Items.Add(new TriggerActionMessageGiveItem.GiveItemData
			{
				Type = TriggerActionMessageGiveItem.ItemType.NAMED_QUEST_ITEM, CustomItem = "C2_Horn", Count = 1,
			}));

			// the NPC greets at stage 0, moves to stage 1, and says something else from then on
			var npc = Trigger(room1, "NPC", new Vector3(1, 0, 0));
			Add<TriggerActionDisplayDialog>(npc.gameObject, a => { a.Stage = 0; a.DialogEntries.Add(Line(DialogIcons.TLOB_HAPPY, "Hello strangers! The door needs a horn.", true)); });
			Add<TriggerActionSetStage>(npc.gameObject, a => { a.Stage = 0; a.NewStage = 1; });
			Add<TriggerActionDisplayDialog>(npc.gameObject, a => { a.Stage = 1; a.DialogEntries.Add(Line(DialogIcons.TLOB_SAD, "Did you look in the chest?", true)); });

			// a gate that stays locked (no key in this scene): it only shows the blocked message
			var gate = Trigger(room1, "Gate", new Vector3(6, 2, 0));
			gate.Lock.RequiredInventory = "C2_Key";

			// the sign shows a tutorial
			var sign = Trigger(room1, "Sign", new Vector3(4, 0, 0));
			Add<TriggerActionPlayTutorial>(sign.gameObject, a => a.TutorialID = "Adventure");

			// scrap in Room2
			var scrap = Trigger(room2, "Scrap", new Vector3(0, -1, 0));
			Add<TriggerActionPickUpScrap>(scrap.gameObject, a => a.scrapAmount = 3);
		}

		/// <summary>Chapter two: Tlob talks and asks whether to open the door (LeaveYes opens it to Room2),
		/// and in Room2 an intercom plays the named tree "Door01Locked".</summary>
		public static void BuildChapter2Adventure()
		{
			Base(out var comic, out var entry);
			var wp1 = Waypoint(entry.transform.parent.gameObject, "Waypoint_1", new Vector3(0, -5, 0));
			var wp2 = Waypoint(entry.transform.parent.gameObject, "Waypoint_2", new Vector3(30, -5, 0));
			entry.Next = wp1;
			InputHandler(comic, entry);

			var room1 = Room("1", wp1, new Vector3(100, 0, 0), true);
			var room2 = Room("2", wp2, new Vector3(200, 0, 0), false);

			var tlob = Trigger(room1, "Tlob", new Vector3(0, 0, 0));
			Add<TriggerActionDisplayDialog>(tlob.gameObject, a => a.DialogEntries.AddRange(new[]
			{
				Line(DialogIcons.NATE_AGREE, "Hello Tlob, ready?", true),
				Line(DialogIcons.TLOB_HAPPY, "Always!", false, clearLeft: true),
				Line(null, "#Open the door?_Yes_No_LeaveYes_LeaveNo", true),
				Line("Stranger_portrait", "Who is there?", true),
			}));

			// the last door of the level script: LeaveYes opens it and moves on to Room2
			var lastDoor = Child(RoomContent(room1), "LastDoorMove", new Vector3(0, 20, 0));
			var lastDoorMove = Add<TriggerBase>(lastDoor);
			Add<TriggerActionMoveAndOpenRooms>(lastDoor, a =>
			{
				a.Waypoint = wp2;
				a.OpenRooms.Add(room2);
				a.CloseRooms.Add(room1);
			});
			var dorcDoor = Child(RoomContent(room1), "DorcDoor", new Vector3(0, 3, 0));
			var animation = Add<Animation>(dorcDoor);
			var closed = Clip("anim_dOrcsDoorClosed", 1f);
			animation.AddClip(closed, closed.name);
			animation.AddClip(Clip("anim_dOrcsDoorOpening", 0.8f), "anim_dOrcsDoorOpening");
			var door = Add<DorcDoor>(dorcDoor, d =>
			{
				d.Animation = animation;
				d.AnimationClip = closed;
				d.Running = true;
				d.ClosedDoorSource = Add<AudioSource>(dorcDoor);
			});

			var intercom = Trigger(room2, "Intercom", new Vector3(0, 0, 0));
			Add<TriggerActionDisplayDialog>(intercom.gameObject, a => a.DialogName = "Door01Locked");

			var level = Root("LevelScript");
			Add<LevelScript_Chapter2_AdventureMode>(level, l =>
			{
				l.HoleComicRoomEnterMaterial = Renderer(level, "HoleComicRoomEnter");
				l.FinishSmallRoom = Renderer(level, "FinishSmallRoom");
				l.DorcDoor = door;
				l.LastDoorMove = lastDoorMove;
			});
		}

		// ---------------------------------------------------------------- the pieces

		/// <summary>What every adventure scene holds: the managers, the UI root (dialog box, choice menu, info box,
		/// scrap counter), the comic camera and a "Waypoints" root with the entry waypoint "Waypoint_0".
		/// Returns the UI root; the caller adds the adventure waypoints beside the entry, then InputHandler and the
		/// level script.</summary>
		public static GameObject Base(out ComicCamera comic, out ComicWaypoint entry)
		{
			Managers.Localization();
			Managers.Party();
			Add<PlayerInventory>(Root("PlayerInventory"));
			Add<ChallengeObserver>(Root("ChallengeObserver"));
			Sounds();
			var ui = UIRoot();
			Dialog(ui);
			ChoiceMenu(ui);
			InfoBox(ui);
			comic = ComicCamera();
			entry = Waypoint(Root("Waypoints"), "Waypoint_0", new Vector3(0, -15, 0));
			return ui;
		}

		/// <summary>The sound managers the triggers and the dialog box play through ("UI", "TEXT"), with blank clips.</summary>
		public static SoundManager Sounds()
		{
			var go = Root("SoundManager");
			var sounds = Add<SoundManager>(go, s =>
			{
				foreach (var name in new[] { "text_loop", "get_item", "adv_mode_panel_slide_forward", "adv_mode_panel_slide_back" })
					s.Clips.Add(new AudioClip(name, 0.5f));
			});
			foreach (var name in new[] { "UI", "TEXT" })
			{
				var child = Child(go, name);
				Add<AudioSource>(child);
				Add<SoundClipManager>(child);
			}
			return sounds;
		}

		/// <summary>The NGUI root on the UI layer and its camera (above the others, UICamera on it).</summary>
		public static GameObject UIRoot()
		{
			var root = Root("UI Root", new Vector3(0, 100, 0));
			root.layer = UILayer;
			var camera = UI(root, "Camera", new Vector3(0, 0, -10));
			Add<Camera>(camera, c => { c.orthographic = true; c.orthographicSize = 5; c.depth = 10; c.cullingMask = 1 << UILayer; });
			Add<UICamera>(camera, c => c.eventReceiverMask = 1 << UILayer);
			return root;
		}

		/// <summary>An object of the interface: on the UI layer.</summary>
		public static GameObject UI(GameObject parent, string name, Vector3 localPosition = default)
		{
			var go = Child(parent, name, localPosition);
			go.layer = UILayer;
			return go;
		}

		public static UILabel Label(GameObject parent, string name, Vector3 localPosition = default) =>
			Add<UILabel>(UI(parent, name, localPosition));

		/// <summary>A button whose onClick is wired to the callback, as the scene wires it in the inspector.</summary>
		public static UIButton Button(GameObject parent, string name, Vector3 localPosition, EventDelegate.Callback onClick)
		{
			var go = UI(parent, name, localPosition);
			Box(go, 0.8f);
			Add<UISprite>(go);
			var button = Add<UIButton>(go);
			EventDelegate.Add(button.onClick, onClick);
			return button;
		}

		/// <summary>The dialog box, hidden as the scene saves it.</summary>
		public static DialogSystem Dialog(GameObject ui)
		{
			var go = UI(ui, "DialogSystem", new Vector3(0, -3, 0));
			var box = Add<BoxCollider>(go, b => { b.size = new Vector3(16, 3, 1); b.enabled = false; });
			return Add<DialogSystem>(go, d =>
			{
				d.Background = Hidden(Add<UISprite>(UI(go, "Background")));
				d.TextLabel = Hidden(Label(go, "Text"));
				d.TalkerLeft = Hidden(Add<UI2DSprite>(UI(go, "TalkerLeft")));
				d.TalkerRight = Hidden(Add<UI2DSprite>(UI(go, "TalkerRight")));
				d.SpeechMarkerLeft = Hidden(Add<UISprite>(UI(go, "SpeechMarkerLeft")));
				d.SpeechMarkerRight = Hidden(Add<UISprite>(UI(go, "SpeechMarkerRight")));
			});
		}

		static T Hidden<T>(T widget) where T : Behaviour
		{
			widget.enabled = false;
			return widget;
		}

		/// <summary>The two-choice menu (active at start), its buttons wired to PickedOne and PickedTwo.</summary>
		public static DialogChoiceMenu ChoiceMenu(GameObject ui)
		{
			var go = UI(ui, "DialogChoiceMenu", new Vector3(0, 1, 0));
			var menu = Add<DialogChoiceMenu>(go);
			menu.Panel = Add<UIPanel>(go);
			menu.TextLabel = Label(go, "Text", new Vector3(0, 1, 0));
			menu.ChoiceOneLabel = Label(Button(go, "ChoiceOne", new Vector3(-2, 0, 0), menu.PickedOne).gameObject, "Label");
			menu.ChoiceTwoLabel = Label(Button(go, "ChoiceTwo", new Vector3(2, 0, 0), menu.PickedTwo).gameObject, "Label");
			return menu;
		}

		public static InfoBox InfoBox(GameObject ui)
		{
			var go = UI(ui, "InfoBox", new Vector3(0, 3, 0));
			return Add<InfoBox>(go, b =>
			{
				b.Panel = Add<UIPanel>(go);
				b.Label = Label(go, "Label");
			});
		}

		/// <summary>The scrap store, its counter shown at the first pickup.</summary>
		public static Scrap Scrap(GameObject ui, GameObject counterParent)
		{
			var counter = UI(counterParent, "ScrapCounter", new Vector3(7, 4, 0));
			counter.SetActive(false);
			return Add<Scrap>(UI(ui, "Scrap"), s =>
			{
				s.ScrapAmountGUIElement = counter;
				s.ScrapLabel = Label(counter, "Label");
			});
		}

		/// <summary>The comic camera: orthographic, the main camera; the shake object is its child.</summary>
		public static ComicCamera ComicCamera()
		{
			var go = Root("ComicCamera", new Vector3(0, -10, -2));
			go.tag = "MainCamera";
			Add<Camera>(go, c => { c.orthographic = true; c.orthographicSize = 5; c.depth = 0; });
			return Add<ComicCamera>(go, c =>
			{
				c.ShakeObject = Child(go, "ShakeObject");
				c.RightBlackPanel = Child(go, "RightBlackPanel");
				c.LeftBlackPanel = Child(go, "LeftBlackPanel");
			});
		}

		public static ComicWaypoint Waypoint(GameObject parent, string name, Vector3 position) =>
			Add<ComicWaypoint>(Child(parent, name, position), w => w.MovementCurve = AnimationCurve.EaseInOut(0, 0, 1, 1));

		public static ComicInputHandler InputHandler(ComicCamera comic, ComicWaypoint start) =>
			Add<ComicInputHandler>(Root("ComicInputHandler"), h => { h.ComicCamera = comic.gameObject; h.CurrentWaypoint = start; });

		/// <summary>A room: its panel fills the comic camera's view at the waypoint; its camera ("Room_N/Camera_Room_N")
		/// looks at the room's content "Room_N" around centre. Open rooms are revealed.</summary>
		public static Chapter2ExplorationCamera Room(string number, ComicWaypoint at, Vector3 centre, bool open)
		{
			var panel = Root("Panel_Room_" + number, at.transform.position + new Vector3(0, 5, 2));
			panel.transform.localScale = new Vector3(10f * Screen.width / Screen.height, 10f, 0.1f);
			var panelCollider = Box(panel);
			var renderer = Add<MeshRenderer>(panel);
			renderer.material = new Material(Shader.Find("Standard"));

			var content = Root("Room_" + number, centre);
			var cameraObject = Child(content, "Camera_Room_" + number, new Vector3(0, 0, -10));
			Add<Camera>(cameraObject, c => c.depth = 1);
			return Add<Chapter2ExplorationCamera>(cameraObject, e =>
			{
				e.CameraCollider = panelCollider;
				e.Renderer = renderer;
				e.ForceAspectTo = panel;
				e.RoomOpen = open;
				e.Revealed = open;
				e.RenderActiveAtWaypoints.Add(at);
				e.InputActiveAtWaypoints.Add(at);
			});
		}

		/// <summary>The object holding a room's content and its camera.</summary>
		public static GameObject RoomContent(Chapter2ExplorationCamera room) => room.transform.parent.gameObject;

		/// <summary>A trigger in a room: a box the room camera's ray hits, at a position in the room.</summary>
		public static TriggerBase Trigger(Chapter2ExplorationCamera room, string name, Vector3 localPosition)
		{
			var go = Child(RoomContent(room), name, localPosition);
			Box(go, 1.5f);
			return Add<TriggerBase>(go);
		}

		public static TriggerActionDisplayDialog.DialogEntry Line(string icon, string text, bool left, bool clearLeft = false) =>
			new TriggerActionDisplayDialog.DialogEntry { SpeakerIcon = icon, Text = text, Left = left, ClearLeft = clearLeft };

		static MeshRenderer Renderer(GameObject parent, string name)
		{
			var renderer = Add<MeshRenderer>(Child(parent, name));
			renderer.material = new Material(Shader.Find("Standard"));
			return renderer;
		}

		// ---------------------------------------------------------------- the in-game menu

		/// <summary>The in-game menu: GUIManager (dialog anchor, game GUI parent with the scrap counter, hint toggler),
		/// GameMenu (menu button, button strip, inventory/stats/exit screens), the store canvas, the tutorial box.</summary>
		public static GameMenu Menu(GameObject ui)
		{
			StoreScenes.StoreUI();
			var guiManager = UI(ui, "GUIManager");
			var gameGui = UI(guiManager, "GameGUIElements");
			Scrap(ui, gameGui);
			var anchor = UI(guiManager, "DialogAnchor");
			Add<GUIManager>(guiManager, g =>
			{
				g.DialogAnchor = anchor;
				g.DialogGUIElement = UI(anchor, "DialogGUI");
				g.GameGUIElementsParent = gameGui;
				g.HintToggler = Resources.Load<GameObject>(HintTogglerPrefab);
			});

			var menuObject = UI(ui, "GameMenu");
			var menu = Add<GameMenu>(menuObject);
			menu.MenuParent = UI(menuObject, "Menu");
			Button(menu.MenuParent, "MenuButton", new Vector3(-7, 4, 0), menu.ToggleMenuButtons);
			menu.ButtonsParent = UI(menu.MenuParent, "Buttons", new Vector3(0, 200, 0));
			Button(menu.ButtonsParent, "InventoryButton", new Vector3(-6, 4, 0), menu.ToggleInventory);
			Button(menu.ButtonsParent, "StatsButton", new Vector3(-5, 4, 0), menu.ToggleStats);
			Button(menu.ButtonsParent, "StoreButton", new Vector3(-4, 4, 0), menu.ToggleStore);
			Button(menu.ButtonsParent, "HintsButton", new Vector3(-3, 4, 0), menu.ToggleHints);
			Button(menu.ButtonsParent, "ExitButton", new Vector3(-2, 4, 0), menu.ToggleExit);
			menu.MenuScreensParent = UI(menu.MenuParent, "Screens");
			menu.InventoryMenu = InventoryScreen(menu.MenuScreensParent);
			menu.ExitMenu = UI(menu.MenuScreensParent, "ExitMenu");
			menu.ExitMenu.SetActive(false);
			menu.StatsMenuPrefab = Resources.Load<GameObject>(StatsMenuPrefab);
			menuObject.SetActive(false);

			TutorialBox(ui);
			return menu;
		}

		/// <summary>The inventory screen, closed: twelve bag cells, three equipped slots, the description labels.</summary>
		public static GameObject InventoryScreen(GameObject parent)
		{
			var go = UI(parent, "InventoryMenu");
			go.SetActive(false);
			Add<InventoryMenuScreen>(go, s =>
			{
				s.NameLabel = Label(go, "NameLabel", new Vector3(3, 1, 0));
				s.DescLabel = Label(go, "DescLabel", new Vector3(3, 0, 0));
				s.EquipLabel = Label(go, "EquipLabel", new Vector3(3, -1, 0));
				s.NextPageButton = Button(go, "NextPage", new Vector3(1, -3, 0), s.NextInventoryPage);
				s.PreviousPageButton = Button(go, "PreviousPage", new Vector3(-1, -3, 0), s.PreviousInventoryPage);
				for (int i = 0; i < 12; i++)
				{
					var cell = UI(go, "Cell" + i, new Vector3(-6 + i % 4, 2 - i / 4, 0));
					s.InventorySlots.Add(Slot(cell, "Slot", false));
				}
				for (int i = 0; i < 3; i++)
					s.EquippedSlots.Add(Slot(UI(go, "Equipped" + i, new Vector3(-6 + i, -2, 0)), "Slot", true));
			});
			return go;
		}

		static InventoryItemSlot Slot(GameObject cell, string name, bool equipped)
		{
			var go = UI(cell, name);
			Box(go, 0.8f);
			Add<InventoryItemDragDrop>(go);
			return Add<InventoryItemSlot>(go, s =>
			{
				s.IsEquippedSlot = equipped;
				s.IconSprite = Add<UISprite>(UI(go, "Icon"));
				s.CountLabel = Label(go, "Count");
			});
		}

		/// <summary>The stats menu prefab, saved inactive: the base and the name of the selected character.</summary>
		static GameObject StatsMenu()
		{
			var go = new GameObject("StatsMenu");
			go.layer = UILayer;
			var name = new GameObject("Name");
			name.layer = UILayer;
			name.transform.SetParent(go.transform, false);
			var label = name.AddComponent<UILabel>();
			var sub = name.AddComponent<StatsSubMenuName>();
			sub.Label = label;
			go.AddComponent<StatsMenuBase>().SubMenus = new List<StatsMenuBase.StatsSubMenu> { sub };
			go.SetActive(false);
			return go;
		}

		/// <summary>The tutorial box (active: its Start hides it) and the scene's tutorial entries: "Adventure", one page.</summary>
		public static TutorialBox TutorialBox(GameObject ui)
		{
			Add<TutorialEntryDatabase>(Root("TutorialEntryDatabase"), d =>
			{
				d.LocalizationPrefix = "TUTORIAL_";
				d.Entries.Add(new TutorialEntryDatabase.TutorialEntry { ID = "Adventure", Pages = { new TutorialEntryDatabase.TutorialPage { LocalizationIndex = 0 } } });
			});
			var go = UI(ui, "TutorialBox", new Vector3(0, 0, 0));
			var box = Add<TutorialBox>(go);
			box.Panel = Add<UIPanel>(go);
			box.Label = Label(go, "Label");
			box.PageLabel = Label(go, "PageLabel", new Vector3(0, -2, 0));
			box.Image = Add<UITexture>(UI(go, "Image"));
			box.PrevButton = Button(go, "PrevButton", new Vector3(-3, -3, 0), box.PreviousPage).gameObject;
			box.NextButton = Button(go, "NextButton", new Vector3(3, -3, 0), box.NextPage).gameObject;
			return box;
		}
	}

	/// <summary>The game's one named quest item database, the prefab "_NamedQuestItems": its fields come from the
	/// data file Resources/_NamedQuestItems.json, the rows of every scene's items. (Registered after the job
	/// classes that sort before it, so this one is the database every scene loads.)</summary>
	public static class NamedQuestItemScenes
	{
		public static void Register()
		{
			EngineHost.RegisterPrefab("_NamedQuestItems", () =>
			{
				var go = new GameObject("_NamedQuestItems");
				var data = Resources.Load<TextAsset>("_NamedQuestItems");
				JsonUtility.FromJsonOverwrite(data.text, go.AddComponent<NamedQuestItemDatabase>());
				return go;
			});
		}
	}
}
