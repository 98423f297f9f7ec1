// Scenes of the inventory job: the game menu's inventory screen (bag cells, quick slots, party portraits)
// and the stats screen's equipment tab, over Nate's party; the item database and the sound volumes the
// potions read.
using System.Collections.Generic;
using UnityEngine;
using static Play.SceneKit;

namespace Play
{
	public static class InventoryScenes
	{
		public static void Register()
		{
			SceneKit.Register("Inventory", BuildInventory);
			SceneKit.Register(FightScene, BuildFightAndInventory);
			EngineHost.RegisterPrefab("_ItemDatabase", ItemDatabase);
			EngineHost.RegisterPrefab("_AudioInfoDatabase", AudioInfoDatabase);
		}

		public static void BuildInventory()
		{
			ProgressionScenes.UICamera();
			Add<LocalizationData>(Root("LocalizationData"));
			ProgressionScenes.NateParty();
			Add<LevelScript_Chapter2_Scene4>(Root("LevelScript"));
			Add<PlayerInventory>(Root("PlayerInventory"), i => i.questItems = new List<NamedQuestItem>());
			Sounds();
			var ui = Root("UI");
			InfoBox(ui);
			ItemSelectedObjects(ui);
			StoreScenes.StoreUI();
			ProgressionScenes.GameMenu(InventoryScreen);
		}

		/// <summary>The combat job's fight against a wolf strong enough to hurt (strength 36) and worth 10 XP (no
		/// level-up, which would heal), in a scene that also holds the store canvas (it loads the saved inventory)
		/// and the game menu with the inventory screen.</summary>
		public const string FightScene = "CombatTest_Inventory";

		public static void BuildFightAndInventory()
		{
			CombatScenes.BuildCombatScene(36).GetComponentInChildren<SolnoVik.V3.Gameplay.CombatChallenge.EntityImplementations.UpdatedCombatChallengeEntity_Wolf>(true).enemyExpGiven = 10;
			ItemSelectedObjects(Root("MenuUI"));
			CombatScenes.GameMenu(InventoryScreen);
		}

		/// <summary>The sound managers the menus play through ("UI", "SPELL"), with blank clips.</summary>
		public static SoundManager Sounds()
		{
			var go = Root("SoundManager");
			var sounds = Add<SoundManager>(go, s =>
			{
				s.managers = new List<SoundClipManager>();
				s.Clips = new List<AudioClip> { new AudioClip("inventory_item_equip", 0.3f), new AudioClip("potion", 0.5f) };
			});
			foreach (var name in new[] { "UI", "SPELL" })
			{
				var child = Child(go, name);
				Add<AudioSource>(child);
				Add<SoundClipManager>(child);
			}
			return sounds;
		}

		public static InfoBox InfoBox(GameObject parent)
		{
			var go = Child(parent, "InfoBox", new Vector3(0, 250, 0));
			return Add<InfoBox>(go, b =>
			{
				b.Panel = Add<UIPanel>(go);
				b.Label = Add<UILabel>(Child(go, "Label"));
			});
		}

		/// <summary>The selected piece's name and description, and the glow put on its slot.</summary>
		public static ItemSelectedObjects ItemSelectedObjects(GameObject parent)
		{
			var go = Child(parent, "ItemSelectedObjects", new Vector3(300, -280, 0));
			return Add<ItemSelectedObjects>(go, o =>
			{
				o.Name = Add<UILabel>(Child(go, "Name"));
				o.Description = Add<UILabel>(Child(go, "Description", new Vector3(0, -30, 0)));
				o.SelectedItemGlow = Add<UISprite>(Inactive(go, "SelectedItemGlow"));
			});
		}

		/// <summary>The inventory screen, closed: twelve bag cells (three rows of four), the three quick slots,
		/// Nate's portrait with his health, the name and description labels, the page buttons.</summary>
		public static GameObject InventoryScreen(GameObject parent)
		{
			var go = Inactive(parent, "InventoryMenu");
			Add<InventoryMenuScreen>(go, s =>
			{
				s.InventorySlots = new List<InventoryItemSlot>();
				s.EquippedSlots = new List<InventoryItemSlot>();
				s.PartySlots = new List<InventoryPartyIcon>();
				s.NameLabel = Add<UILabel>(Child(go, "NameLabel", new Vector3(300, 100, 0)));
				s.DescLabel = Add<UILabel>(Child(go, "DescLabel", new Vector3(300, 50, 0)));
				s.EquipLabel = Add<UILabel>(Child(go, "EquipLabel", new Vector3(300, 0, 0)));
				s.NextPageButton = ProgressionScenes.Button(go, "NextPage", new Vector3(0, -250, 0), s.NextInventoryPage);
				s.PreviousPageButton = ProgressionScenes.Button(go, "PreviousPage", new Vector3(-300, -250, 0), s.PreviousInventoryPage);
				for (int i = 0; i < 12; i++)
				{
					var cell = Child(go, "Cell" + i, new Vector3(-450 + 100 * (i % 4), 150 - 100 * (i / 4), 0));
					s.InventorySlots.Add(Slot(cell, false, 0));
				}
				for (int i = 0; i < 3; i++)
					s.EquippedSlots.Add(Slot(Child(go, "Equipped" + i, new Vector3(-450 + 100 * i, -150, 0)), true, i));
				var portrait = Child(go, "NatePortrait", new Vector3(-50, 150, 0));
				ProgressionScenes.Flat(portrait, 120);
				s.PartySlots.Add(Add<InventoryPartyIcon>(portrait, p =>
				{
					p.CharacterName = "Nate";
					p.HealthLabel = Add<UILabel>(Child(portrait, "Health", new Vector3(0, -70, 0)));
				}));
			});
			return go;
		}

		/// <summary>A slot: a box that can be dragged (a copy is dragged), its icon sprite and its count.</summary>
		static InventoryItemSlot Slot(GameObject cell, bool equipped, int index)
		{
			var go = Child(cell, "Slot");
			ProgressionScenes.Flat(go, 90);
			Add<UISprite>(go);
			Add<InventoryItemDragDrop>(go, d => d.cloneOnDrag = true);
			return Add<InventoryItemSlot>(go, s =>
			{
				s.IsEquippedSlot = equipped;
				s.Index = index;
				s.IconSprite = Add<UISprite>(Child(go, "Icon"));
				s.CountLabel = Add<UILabel>(Child(go, "Count", new Vector3(30, -30, 0)));
			});
		}

		/// <summary>The equipment database: src/Resources/_ItemDatabase.json read into the prefab's ItemDatabase.</summary>
		static GameObject ItemDatabase()
		{
			var go = new GameObject("_ItemDatabase");
			JsonUtility.FromJsonOverwrite(Resources.Load<TextAsset>("_ItemDatabase").text, go.AddComponent<ItemDatabase>());
			return go;
		}

		/// <summary>The sound volumes of the items and screens used here.</summary>
		static GameObject AudioInfoDatabase()
		{
			var go = new GameObject("_AudioInfoDatabase");
			var db = go.AddComponent<AudioInfoDatabase>();
			db.GeneralData = new List<AudioInfo>();
			db.ChallengeData = new List<AudioInfo>();
			// the combat job's sounds (CombatScenes)
			foreach (var id in new[] { "ACTION_WHEEL_CHOOSE", "ACTION_WHEEL_ATTACK", "ACTION_WHEEL_DEFEND", "ACTION_WHEEL_SPELLS", "TARGET_ADDED", "SELECTED_NEW_ACTIVE_ENTITY" })
				db.ChallengeData.Add(new AudioInfo { ID = id, Volume = 1f });
			foreach (var id in new[] { "CHALLENGE_CLEARED_SCREEN_CLICK", "CHALLENGE_CLEARED_SCREEN_GET_ITEM", "CHALLENGE_RETRY_CLICKED" })
				db.GeneralData.Add(new AudioInfo { ID = id, Volume = 1f });
			db.ItemData = new List<AudioInfo>
			{
				new AudioInfo { ID = "HEALING_POTION_USED_INVENTORY", Volume = 0.5f },
			};
			return go;
		}
	}
}
