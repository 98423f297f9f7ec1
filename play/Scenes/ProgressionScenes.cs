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

		public static void Register()
		{
			SceneKit.Register("StatsMenu", BuildStatsMenu);
			EngineHost.RegisterPrefab(StatsMenuPrefabPath, StatsMenuPrefab);
		}

		public static void BuildStatsMenu()
		{
			UICamera();
			NateParty();
			Add<LevelScript_Chapter2_Scene4>(Root("LevelScript"));
			Add<PlayerInventory>(Root("PlayerInventory"), i => i.questItems = new List<NamedQuestItem>());
			ClosedStore();
			GameMenu();
		}

		/// <summary>The main camera with NGUI's event camera on it.</summary>
		public static Camera UICamera()
		{
			var cam = Camera();
			Add<UICamera>(cam.gameObject);
			return cam;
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

		/// <summary>PlayerTeam with Nate (level 1, Warrior 2, Pacifist 1, a jitte) and his crystal wave spell.</summary>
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
			return team;
		}

		/// <summary>The store canvas with what closing it touches; both stores closed.</summary>
		public static StoreUIState ClosedStore()
		{
			var go = Root("StoreUI");
			Add<UnityEngine.UI.CanvasScaler>(go);
			return Add<StoreUIState>(go, s =>
			{
				var gems = Inactive(go, "GemStoreUI");
				s.GemStoreUI = Add<GemStoreUI>(gems, g => g.ConfirmPurchasePopup = Add<ConfirmPurchaseScreen>(Inactive(gems, "ConfirmPurchase")));
				var items = Inactive(go, "ItemStoreUI");
				s.ItemStoreUI = Add<ItemStoreUI>(items, i =>
				{
					i.BuyButton = Child(items, "BuyButton");
					Add<UnityEngine.UI.Button>(i.BuyButton);
					i.BuyButtonPressed = Inactive(items, "BuyButtonPressed");
					i.InsufficientGemsPopup = Inactive(items, "InsufficientGemsPopup");
				});
			});
		}

		/// <summary>A button the scene wires to a method, as NGUI's UIButton.onClick in the inspector.</summary>
		public static UIButton Button(GameObject parent, string name, Vector3 position, EventDelegate.Callback onClick)
		{
			var go = Child(parent, name, position);
			Box(go);
			Add<UISprite>(go);
			var button = Add<UIButton>(go);
			button.onClick.Add(new EventDelegate(onClick));
			return button;
		}

		/// <summary>The menu bar: a menu button shows the strip of screen buttons (stats, inventory, store).</summary>
		public static GameMenu GameMenu(GameObject inventoryMenu = null, GameObject storeUIPrefab = null)
		{
			var go = Root("GameMenu");
			var menu = Add<GameMenu>(go);
			var parent = Child(go, "MenuParent");
			var buttons = Child(parent, "Buttons");
			menu.MenuParent = parent;
			menu.ButtonsParent = buttons;
			menu.MenuScreensParent = Child(go, "Screens");
			menu.InventoryMenu = inventoryMenu ?? Inactive(menu.MenuScreensParent, "InventoryMenu");
			menu.ExitMenu = Inactive(menu.MenuScreensParent, "ExitMenu");
			menu.StoreUI = storeUIPrefab;
			menu.StatsMenuPrefab = Resources.Load<GameObject>(StatsMenuPrefabPath);
			Button(parent, "MenuButton", new Vector3(-4, 3, 0), menu.ToggleMenuButtons);
			Button(buttons, "StatsButton", new Vector3(-2.5f, 3, 0), menu.ToggleStats);
			Button(buttons, "InventoryButton", new Vector3(-1, 3, 0), menu.ToggleInventory);
			Button(buttons, "StoreButton", new Vector3(0.5f, 3, 0), menu.ToggleStore);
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

			Add<StatsMenuBase>(go, b =>
			{
				b.SubMenus = subMenus;
				b.TooltipBG = Add<UISprite>(Child(go, "TooltipBG"));
				b.TooltipText = Add<UILabel>(Child(b.TooltipBG.gameObject, "TooltipText"));
			});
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
