// Scenes of the progression job: the game menu with its stats screen (name, level and portrait,
// attribute stars and derived numbers, traits, spell icons) over Nate's party.
using System.Collections.Generic;
using UnityEngine;
using static Play.SceneKit;

namespace Play
{
	public static class ProgressionScenes
	{
		public const string StatsMenuPrefabPath = "Play/Stats Menu";

		/// <summary>The combat job's fight whose outcome handler has the level script save the game, as a
		/// chapter scene does after its fight (a name of its own, so "CombatTest" runs as that job left it).
		/// Its level script is a chapter scene's, which loads the save as the scene starts.</summary>
		public const string SavedFightScene = CombatScenes.Scene + "_Saved";

		public static void Register()
		{
			SceneKit.Register("StatsMenu", BuildStatsMenu);
			SceneKit.Register(SavedFightScene, () => CombatScenes.BuildCombatScene<LevelScript_Chapter2_Scene4>(4).OutcomePanelHandler.HandleMethod = "DoSceneSave");
			EngineHost.RegisterPrefab(StatsMenuPrefabPath, StatsMenuPrefab);
			EngineHost.RegisterPrefab(EquipmentSlotPrefabPath, EquipmentSlotPrefab);
			EngineHost.RegisterPrefab(EquipmentPanelPrefabPath, EquipmentPanelPrefab);
		}

		public static void BuildStatsMenu()
		{
			UICamera();
			NateParty();
			Add<LevelScript_Chapter2_Scene4>(Root("LevelScript"));
			Add<PlayerInventory>(Root("PlayerInventory"), i => i.questItems = new List<NamedQuestItem>());
			StoreScenes.StoreUI();
			GameMenu();
		}

		/// <summary>The main camera with NGUI's event camera on it: orthographic, one unit a pixel, as NGUI's
		/// interface is laid out (the screen spans x -640..640, y -360..360).</summary>
		public static Camera UICamera()
		{
			var cam = Camera();
			cam.orthographic = true;
			cam.orthographicSize = Screen.height / 2f;
			Add<UICamera>(cam.gameObject);
			return cam;
		}

		/// <summary>The layer of the game menu and its screens (their prefabs too), so a scene with cameras of its
		/// own (a fight) can give the menu a camera that sees only it.</summary>
		public const int MenuLayer = 8;

		public static void SetLayer(Transform t, int layer)
		{
			t.gameObject.layer = layer;
			foreach (Transform child in t) SetLayer(child, layer);
		}

		/// <summary>A flat box (one unit deep) the UI camera's rays hit: a widget's collider.</summary>
		public static BoxCollider Flat(GameObject go, float size)
		{
			var box = Box(go);
			box.size = new Vector3(size, size, 1);
			return box;
		}

		/// <summary>A party member as the scene's inspector holds it (stats object, trait list).</summary>
		public static PlayerCharacter Hero(GameObject team, string name, int level, params Trait[] traits) =>
			Add<PlayerCharacter>(team, c =>
			{
				c.Name = name;
				c.StartingLevel = level;
				c.CombatChallengeData = new CombatChallengeEntityStats();
				c.Traits = new List<Trait>(traits);
			});

		public static Trait Trait(Trait.TraitType type, int value) => new Trait { traitName = type, traitValue = value };

		/// <summary>PlayerTeam with Nate (level 1, Warrior 2, Pacifist 1, a jitte) knowing the crystal wave; the spells he can learn.</summary>
		public static PlayerTeam NateParty()
		{
			var go = Root("PlayerTeam");
			var team = Add<PlayerTeam>(go);
			var nate = Hero(go, "Nate", 1, Trait(global::Trait.TraitType.WARRIOR, 2), Trait(global::Trait.TraitType.PACIFIST, 1));
			nate.WeaponSlotType = EquipmentSlot.JITTE;
			nate.MenuPortrait = "nate";
			nate.AdditionalAbilities.Add("NATE_CRYSTAL_WAVE");
			var abilities = Root("AbilityData");
			Add<AbilityData>(abilities);
			Add<NateCrystalWaveAbility>(Child(abilities, "CrystalWave"), a =>
			{
				a.ID = "NATE_CRYSTAL_WAVE";
				a.Group = AbilityGroup.SPELLS;
				a.IconName = "icon_crystal_wave";
			});
			Add<NegotiateAbility>(Child(abilities, "Negotiate"), a =>
			{
				a.ID = "NATE_NEGOTIATE";
				a.Group = AbilityGroup.SPELLS;
				a.IconName = "icon_negotiate";
			});
			return team;
		}

		/// <summary>A button the scene wires to a method, as NGUI's UIButton.onClick in the inspector.</summary>
		public static UIButton Button(GameObject parent, string name, Vector3 position, EventDelegate.Callback onClick)
		{
			var go = Child(parent, name, position);
			Flat(go, 60);
			Add<UISprite>(go);
			var button = Add<UIButton>(go);
			button.onClick.Add(new EventDelegate(onClick));
			return button;
		}

		/// <summary>The menu bar: a menu button shows the strip of screen buttons (stats, inventory, store).</summary>
		public static GameMenu GameMenu(System.Func<GameObject, GameObject> inventoryScreen = null, GameObject storeUIPrefab = null)
		{
			var go = Root("GameMenu");
			var menu = Add<GameMenu>(go);
			var parent = Child(go, "MenuParent");
			var buttons = Child(parent, "Buttons");
			menu.MenuParent = parent;
			menu.ButtonsParent = buttons;
			menu.MenuScreensParent = Child(go, "Screens");
			menu.InventoryMenu = inventoryScreen != null ? inventoryScreen(menu.MenuScreensParent) : Inactive(menu.MenuScreensParent, "InventoryMenu");
			menu.ExitMenu = Inactive(menu.MenuScreensParent, "ExitMenu");
			menu.StoreUI = storeUIPrefab;
			menu.StatsMenuPrefab = Resources.Load<GameObject>(StatsMenuPrefabPath);
			Button(parent, "MenuButton", new Vector3(-600, 320, 0), menu.ToggleMenuButtons);
			Button(buttons, "StatsButton", new Vector3(-520, 320, 0), menu.ToggleStats);
			Button(buttons, "InventoryButton", new Vector3(-440, 320, 0), menu.ToggleInventory);
			Button(buttons, "StoreButton", new Vector3(-360, 320, 0), menu.ToggleStore);
			SetLayer(go.transform, MenuLayer);
			return menu;
		}

		/// <summary>The stats screen prefab, saved inactive: GameMenu instantiates it and ToggleStats opens it.</summary>
		public static GameObject StatsMenuPrefab()
		{
			var go = new GameObject("Stats Menu");
			go.SetActive(false);
			var subMenus = new List<StatsMenuBase.StatsSubMenu>();

			var name = Child(go, "Name");
			subMenus.Add(Add<StatsSubMenuName>(name, n => n.Label = Add<UILabel>(Child(name, "Label"))));

			var icon = Child(go, "Icon");
			subMenus.Add(Add<StatsSubMenuIcon>(icon, i =>
			{
				i.PortraitIcon = Add<UITexture>(Child(icon, "Portrait"));
				i.HeroLevelText = Add<UILabel>(Child(icon, "Level"));
			}));

			var attributes = Child(go, "Attributes");
			subMenus.Add(Add<StatsSubMenuAttributes>(attributes, a =>
			{
				a.Strength = Stars(attributes, "Strength");
				a.Speed = Stars(attributes, "Speed");
				a.Intellect = Stars(attributes, "Intellect");
				a.Resistance = Stars(attributes, "Resistance");
				a.DamageLabel = Add<UILabel>(Child(attributes, "Damage"));
				a.CritLabel = Add<UILabel>(Child(attributes, "Crit"));
				a.EvadeLabel = Add<UILabel>(Child(attributes, "Evade"));
				a.ArmorLabel = Add<UILabel>(Child(attributes, "Armor"));
				a.EnduranceLabel = Add<UILabel>(Child(attributes, "Endurance"));
			}));

			var traits = Child(go, "Traits");
			subMenus.Add(Add<StatsSubMenuTraits>(traits, t =>
			{
				t.LeftTrait = Add<UISprite>(Child(traits, "LeftTrait"));
				t.LeftTraitValue = Add<UILabel>(Child(traits, "LeftTraitValue"));
				t.RightTrait = Add<UISprite>(Child(traits, "RightTrait"));
				t.RightTraitValue = Add<UILabel>(Child(traits, "RightTraitValue"));
			}));

			var skills = Child(go, "Skills");
			subMenus.Add(Add<StatsMenuSkillsTab>(skills, s =>
			{
				s.Icons = new List<StatsMenuSkillsIcon>();
				for (int i = 0; i < 4; i++)
				{
					var slot = Child(skills, "Spell" + i);
					s.Icons.Add(Add<StatsMenuSkillsIcon>(slot, ic => ic.Icon = Add<UISprite>(slot)));
				}
			}));

			var equipment = Child(go, "Equipment", new Vector3(200, 0, 0));
			subMenus.Add(EquipmentTab(equipment));

			var tabs = Child(go, "Tabs");
			subMenus.Add(Add<StatsSubMenuTabs>(tabs, t =>
			{
				t.SkillsTab = skills;
				t.EquipmentTab = equipment;
				t.Mover = Add<UIScrollView>(tabs);
				Button(tabs, "SkillsTabButton", new Vector3(-100, -230, 0), t.SwitchToSkills);
				Button(tabs, "EquipmentTabButton", new Vector3(0, -230, 0), t.SwitchToEquipment);
			}));

			Add<AudioSource>(go);
			Add<StatsMenuBase>(go, b =>
			{
				b.equipSound = new AudioClip("equip", 0.5f);
				b.SubMenus = subMenus;
				b.TooltipBG = Add<UISprite>(Child(go, "TooltipBG"));
				b.TooltipText = Add<UILabel>(Child(b.TooltipBG.gameObject, "TooltipText"));
			});
			SetLayer(go.transform, MenuLayer);
			return go;
		}

		/// <summary>The equipment tab: the selected hero's six typed slots and the pages of unequipped pieces.</summary>
		static StatsSubMenuEquipment EquipmentTab(GameObject go)
		{
			return Add<StatsSubMenuEquipment>(go, e =>
			{
				e.EquipmentPanelPrefab = Resources.Load<GameObject>(EquipmentPanelPrefabPath).GetComponent<EquipmentSlotsPanel>();
				e.EquipmentInventorySlotsParent = Child(go, "Slots", new Vector3(150, 100, 0)).transform;
				e.PreviousPanelSprite = Button(go, "PreviousPanel", new Vector3(0, -200, 0), e.EquipmentPanelPrevious).GetComponent<UISprite>();
				e.NextPanelSprite = Button(go, "NextPanel", new Vector3(300, -200, 0), e.EquipmentPanelNext).GetComponent<UISprite>();
				e.WeaponSlot = EquipSlot(go, "WeaponSlot", new Vector3(-150, 150, 0), EquipmentSlot.JITTE, PlayerEquipSlot.WEAPON);
				e.ArmorSlot = EquipSlot(go, "ArmorSlot", new Vector3(-150, 40, 0), EquipmentSlot.ARMOR, PlayerEquipSlot.ARMOR);
				e.HeadSlot = EquipSlot(go, "HeadSlot", new Vector3(-150, -70, 0), EquipmentSlot.HELMET, PlayerEquipSlot.HELMET);
				e.AccSlot0 = EquipSlot(go, "AccSlot0", new Vector3(-260, 150, 0), EquipmentSlot.ACCESSORY, PlayerEquipSlot.ACCESSORY0);
				e.AccSlot1 = EquipSlot(go, "AccSlot1", new Vector3(-260, 40, 0), EquipmentSlot.ACCESSORY, PlayerEquipSlot.ACCESSORY1);
				e.AccSlot2 = EquipSlot(go, "AccSlot2", new Vector3(-260, -70, 0), EquipmentSlot.ACCESSORY, PlayerEquipSlot.ACCESSORY2);
			});
		}

		static EquipmentItemSlot EquipSlot(GameObject parent, string name, Vector3 position, EquipmentSlot type, PlayerEquipSlot slot)
		{
			var go = Child(parent, name, position);
			var itemSlot = EquipmentItemSlot(go);
			itemSlot.SlotType = type;
			itemSlot.PlayerEquipmentSlotType = slot;
			return itemSlot;
		}

		/// <summary>A slot: a drop box, its draggable icon (a button selecting the slot), and the level box with its "+n" text.</summary>
		static EquipmentItemSlot EquipmentItemSlot(GameObject go)
		{
			Flat(go, 100);
			var icon = Child(go, "Icon", new Vector3(0, 0, -1));
			Flat(icon, 90);
			var slot = Add<EquipmentItemSlot>(go, s =>
			{
				s.IconSprite = Add<UISprite>(icon);
				s.LevelIndicatorBox = Add<UISprite>(Child(go, "LevelBox"));
				s.LevelIndicatorText = Add<UILabel>(Child(s.LevelIndicatorBox.gameObject, "LevelText"));
			});
			Add<UIButton>(icon).onClick.Add(new EventDelegate(slot.OnClick));
			Add<EquipmentItem>(icon, i => i.ParentSlot = slot);
			return slot;
		}

		public const string EquipmentSlotPrefabPath = "Play/EquipmentItemSlot";
		public const string EquipmentPanelPrefabPath = "Play/EquipmentSlotsPanel";

		static GameObject EquipmentSlotPrefab()
		{
			var go = new GameObject("EquipmentItemSlot");
			EquipmentItemSlot(go);
			SetLayer(go.transform, MenuLayer);
			return go;
		}

		/// <summary>A page of nine inventory slots (general slots, any piece).</summary>
		static GameObject EquipmentPanelPrefab()
		{
			var go = new GameObject("EquipmentSlotsPanel");
			go.AddComponent<EquipmentSlotsPanel>().EquipmentItemSlotPrefab = Resources.Load<GameObject>(EquipmentSlotPrefabPath).GetComponent<EquipmentItemSlot>();
			go.layer = MenuLayer;
			return go;
		}

		/// <summary>An attribute row: three stars of five points, each point with its spike.</summary>
		static UIMenuStarLabel Stars(GameObject parent, string name)
		{
			var go = Child(parent, name);
			return Add<UIMenuStarLabel>(go, s =>
			{
				s.Stars = new List<UISprite>();
				s.StarBackgrounds = new List<UISprite>();
				s.Spikes = new List<UISprite>();
				for (int i = 0; i < 3; i++)
				{
					var background = Child(go, "StarBackground" + i);
					s.StarBackgrounds.Add(Add<UISprite>(background));
					s.Stars.Add(Add<UISprite>(Child(background, "Star")));
					for (int j = 0; j < 5; j++)
						s.Spikes.Add(Add<UISprite>(Child(background, "Spike" + j)));
				}
			});
		}
	}
}
