// Scenes of the turn-based combat: "CombatTest", an adventure-mode fight of Nate and Mya against a wolf, started by a
// button of the interface (ExecuteComicEventOnClick → StartChallengeEvent). The pieces are public so other jobs
// (progression, quests, barricades, audio, negotiate) build their fights from them:
//   CombatScenes.Managers()        the singletons a fight dereferences (sounds, abilities, camera, level script...)
//   CombatScenes.Party(...)        the PlayerTeam with Nate, Tlob and Mya
//   CombatScenes.Gui(ui)           ChallengeGUI (its QTEHandler prefab), ActionWheel, damage texts, cleared/defeat screens
//   CombatScenes.Challenge(...)    an UpdatedCombatChallenge with its camera; Entity(...) adds a fighter to it
//   CombatScenes.StartButton(...)  the interface button that starts a challenge
//   CombatScenes.GameMenu(...)     the game menu with its camera, and the store canvas (the defeat screen's buttons use them)
//   CombatScenes.BuildCombatScene(wolfStrength) all of them together, as "CombatTest".
// Layout: the fight stands around (50, 0, 0), seen by the challenge camera (depth 2) at z = -10; the NGUI interface
// is AdventureScenes' UI root (UI layer, its UI camera depth 10). The action wheel sits under a "Wheel" object scaled
// to NGUI's pixel units (0.02 world units a pixel). The uGUI QTE canvas is a prefab the ChallengeGUI instantiates.
using System.Collections.Generic;
using SolnoVik.V3.Gameplay.CombatChallenge.EntityImplementations;
using UnityEngine;
using UnityEngine.UI;
using static Play.SceneKit;

namespace Play
{
	public static class CombatScenes
	{
		public const string Scene = "CombatTest";
		/// <summary>The same fight with a wolf of strength 200, and the game menu: it ends on the defeat screen.</summary>
		public const string StrongWolfScene = "CombatTestStrongWolf";
		public const string QTEHandlerPrefab = "Play/QTEHandler";
		public const string EffectPrefab = "Play/Effect";
		public const string DamageTextPrefab = "Play/DamageText";
		public const string EndurancePointPrefab = "Play/EndurancePoint";
		public static readonly Vector3 FightCentre = new Vector3(50, 0, 0);

		public static void Register()
		{
			SceneKit.Register(Scene, () => BuildCombatScene(4));
			SceneKit.Register(StrongWolfScene, () => { BuildCombatScene(200); GameMenu(); });
			EngineHost.RegisterPrefab(QTEHandlerPrefab, QTEHandlerCanvas);
			EngineHost.RegisterPrefab(EffectPrefab, () => new GameObject("Effect"));
			EngineHost.RegisterPrefab(DamageTextPrefab, DamageText);
			EngineHost.RegisterPrefab(EndurancePointPrefab, () => { var go = new GameObject("EndurancePoint"); go.AddComponent<UISprite>(); return go; });
			EngineHost.RegisterPrefab("Prefabs/Effects/ParticleFill", () => { var go = new GameObject("ParticleFill"); go.AddComponent<ParticleSystem>(); return go; });
		}

		// ---------------------------------------------------------------- the scene

		/// <summary>"CombatTest": Nate (level 1) and Mya against a wolf (HP 20, Def 2, Spd 3, 25 XP, 8 gems), the
		/// StartCombat button starts it.</summary>
		public static UpdatedCombatChallenge BuildCombatScene(int wolfStrength) => BuildCombatScene<LevelScript>(wolfStrength);

		/// <summary>The same with a level script of the given kind (a chapter scene's loads the save as it starts).</summary>
		public static UpdatedCombatChallenge BuildCombatScene<TLevel>(int wolfStrength) where TLevel : LevelScript
		{
			var ui = Managers<TLevel>();
			Party(inParty: new[] { "Nate", "Tlob", "Mya" });
			Gui(ui);
			var challenge = Challenge("CombatChallenge", FightCentre, minGems: 8, maxGems: 8);
			Entity<UpdatedCombatChallengeEntity_Nate>(challenge, "Nate", new Vector3(-2, 0, 0));
			Entity<UpdatedCombatChallengeEntity_Mya>(challenge, "Mya", new Vector3(-4, 0, 0));
			var wolf = Entity<UpdatedCombatChallengeEntity_Wolf>(challenge, "Wolf", new Vector3(3, 0, 0), onPlayerTeam: false);
			Stats(wolf, strength: wolfStrength, defense: 2, speed: 3, hp: 20, xp: 25);
			wolf.type = UpdatedCombatChallengeEntity.Type.Animal;
			StartButton(ui, challenge);
			return challenge;
		}

		// ---------------------------------------------------------------- the managers

		/// <summary>The singletons a fight dereferences: localization, inventory, observer, sounds (UI, TEXT, MUSIC,
		/// BATTLEOVER), the comic camera, the abilities, the input handler, the level script with its overlays, the
		/// adventure camera and GUI lock, the effects; and AdventureScenes' UI root with the dialog, info and
		/// negotiate boxes; the party starts with the given spirit. Returns the UI root.</summary>
		public static GameObject Managers(int spirit = 0) => Managers<LevelScript>(spirit);

		static GameObject Managers<TLevel>(int spirit = 0) where TLevel : LevelScript
		{
			Play.Managers.Localization();
			Add<PlayerInventory>(Root("PlayerInventory"), i => i.CurrentSpirit = spirit);
			Add<ChallengeObserver>(Root("ChallengeObserver"));
			Sounds();
			var comic = AdventureScenes.ComicCamera();
			Add<ComicInputHandler>(Root("ComicInputHandler"), h => h.ComicCamera = comic.gameObject);
			Abilities();
			var effect = Resources.Load<GameObject>(EffectPrefab);
			Add<EffectsManager>(Root("EffectsManager"), e =>
			{
				e.DefaultPlayerCasterEffectPrefab = effect;
				e.DefaultEnemyCasterEffectPrefab = effect;
			});

			var level = Root("LevelScript");
			Add<TLevel>(level, l =>
			{
				l.AdventureCombatLoseOverlay = Overlay(level, "AdventureCombatLoseOverlay");
				l.AdventureModeChallengeBlackout = Overlay(level, "AdventureModeChallengeBlackout");
				l.AdventureModeChallengeBorder = Inactive(level, "AdventureModeChallengeBorder");
			});

			// the adventure camera the GUI places its bars through, and the lock the bars follow
			var advCam = Root("AdvCam", FightCentre + new Vector3(0, 1, -10));
			Add<Camera>(advCam, c => c.enabled = false);
			var guiLock = Root("Adventure GUILock", FightCentre);
			Add<CameraLockObject>(guiLock, l =>
			{
				l.HealthLock = Child(guiLock, "HealthLock", new Vector3(-4, 3, 0));
				l.EnemyHealthLock = Child(guiLock, "EnemyHealthLock", new Vector3(4, 3, 0));
			});

			var ui = AdventureScenes.UIRoot();
			AdventureScenes.Dialog(ui);
			AdventureScenes.InfoBox(ui);
			AdventureScenes.TutorialBox(ui);
			NegotiateBox(ui);
			return ui;
		}

		static GameObject Overlay(GameObject parent, string name)
		{
			var go = Child(parent, name);
			Add<MeshRenderer>(go).material = new Material(Shader.Find("Standard"));
			Inactive(go, "Black Box");
			return go;
		}

		/// <summary>The sound managers the fight plays through, with the clips it names (blank).</summary>
		public static SoundManager Sounds()
		{
			var go = Root("SoundManager");
			var sounds = Add<SoundManager>(go, s =>
			{
				foreach (var name in new[] { "choosemenu1", "selectattack", "selectdefend", "selectspells", "woodblock", "final_normal_choice",
					"choice_wrong", "get_item", "text_loop", "LAPP2_Victory_intro", "LAPP2_Victory_loop part", "LAPP2_Lose Battle", "Adventure" })
					s.Clips.Add(new AudioClip(name, 2f));
			});
			foreach (var name in new[] { "UI", "TEXT", "BATTLEOVER" })
			{
				var child = Child(go, name);
				Add<AudioSource>(child);
				Add<SoundClipManager>(child);
			}
			var music = Child(go, "MUSIC");
			var main = Add<AudioSource>(music);
			main.clip = sounds.Clips.Find(c => c.name == "Adventure");
			var second = Add<AudioSource>(music);
			Add<MultiTrackSoundClipMananger>(music, m => { m.ActiveSource = main; m.SecondSource = second; });
			return sounds;
		}

		/// <summary>AbilityData with its effect prefabs and the abilities as children: ATTACK (BaseAttackAbility,
		/// one living enemy), DEFEND and Nate's spell NATE_NEGOTIATE (SPELLS, spirit cost 2).</summary>
		public static AbilityData Abilities()
		{
			var go = Root("AbilityData");
			var effect = Resources.Load<GameObject>(EffectPrefab);
			var data = Add<AbilityData>(go, d =>
			{
				d.HitParticlesWeak = d.HitParticlesNormal = d.HitParticlesHard = effect;
				d.StunnedParticle = d.EnduranceLossParticle = d.CenterSuccessfulStunParticles = effect;
			});
			Add<BaseAttackAbility>(Child(go, "ATTACK"), a =>
			{
				a.ID = "ATTACK";
				a.TargetingType = TargetingType.ENEMY | TargetingType.ALIVE;
				a.TargetCount = 1;
			});
			Add<DefendAbility>(Child(go, "DEFEND"), a =>
			{
				a.ID = "DEFEND";
				a.TargetCount = 0;
			});
			Add<NegotiateAbility>(Child(go, "NATE_NEGOTIATE"), a =>
			{
				a.ID = "NATE_NEGOTIATE";
				a.TargetCount = 0;
				a.SpiritCost = 2;
				a.Group = AbilityGroup.SPELLS;
				a.IconName = "icon_negotiate";
				a.UsedSoundEffects = new Prilatix.SoundClip.SoundClip[1];   // one slot, no clip (missing art)
			});
			return data;
		}

		/// <summary>The PlayerTeam with Nate, Tlob and Mya (those named in the party), Nate knowing NATE_NEGOTIATE.</summary>
		public static PlayerTeam Party(string[] inParty)
		{
			var go = Root("PlayerTeam");
			var team = Add<PlayerTeam>(go);
			foreach (var name in new[] { "Nate", "Tlob", "Mya" })
			{
				var hero = Play.Managers.Hero(go, name, System.Array.IndexOf(inParty, name) < 0);
				if (name == "Nate") hero.AdditionalAbilities.Add("NATE_NEGOTIATE");
			}
			return team;
		}

		// ---------------------------------------------------------------- the interface

		/// <summary>The combat GUI: ChallengeGUI (player turn banner, health and spirit bars, its QTEHandler prefab),
		/// the ActionWheel (defend, spells, attack, items, return, spell buttons), damage texts, the cleared screen
		/// (clicked through) and the defeat screen with its buttons.</summary>
		public static ChallengeGUI Gui(GameObject ui)
		{
			var go = AdventureScenes.UI(ui, "ChallengeGUI");
			var turnPanel = AdventureScenes.UI(go, "PlayerTurnPanel");
			var gui = Add<ChallengeGUI>(go, g =>
			{
				g.QTEHandler = Resources.Load<GameObject>(QTEHandlerPrefab).GetComponent<QTEHandler>();
				g.PlayerTurnPanel = Add<UIPanel>(turnPanel);
				Add<UISprite>(AdventureScenes.UI(turnPanel, "Border"));
				AdventureScenes.Label(turnPanel, "Label").text = "Player Turn";
				g.SpiritBarAnchor = Anchored(go, "SpiritBar", out var spirit);
				g.SpiritBar = Add<ChallengeGUISpiritBar>(spirit, s =>
				{
					s.Bar = Add<UISprite>(AdventureScenes.UI(spirit, "Bar"));
					s.TextLabel = AdventureScenes.Label(spirit, "Spirit");
				});
				g.FriendlyHealthbarAnchor = Anchored(go, "PlayerHealthBars", out var players);
				g.PlayerHealthBars = new List<ChallengeGUIHealthBar> { HealthBar(players, "Bar1", 0), HealthBar(players, "Bar2", -1) };
				g.EnemyHealthbarAnchor = Anchored(go, "EnemyHealthBar", out var enemy);
				g.EnemyHealthbar = HealthBar(enemy, "Bar", 0);
				g.EndurancePointSpritePrefab = Resources.Load<GameObject>(EndurancePointPrefab).GetComponent<UISprite>();
			});

			Wheel(ui);
			Add<DamageTextHandler>(AdventureScenes.UI(ui, "DamageTextHandler"), d => d.DamageTextPrefab = Resources.Load<GameObject>(DamageTextPrefab).GetComponent<DamageText>());
			ClearedScreen(ui);
			DefeatScreen(ui);
			return gui;
		}

		static AnchorLock Anchored(GameObject parent, string name, out GameObject content)
		{
			content = AdventureScenes.UI(parent, name);
			var anchor = Add<UIAnchor>(content);
			return Add<AnchorLock>(content, a => a.Anchor = anchor);
		}

		static ChallengeGUIHealthBar HealthBar(GameObject parent, string name, float y)
		{
			var go = AdventureScenes.UI(parent, name, new Vector3(0, y, 0));
			return Add<ChallengeGUIHealthBar>(go, h =>
			{
				h.Panel = Add<UIPanel>(go);
				h.HealthBar = Add<UISprite>(AdventureScenes.UI(go, "Health"));
				h.Name = AdventureScenes.Label(go, "Name");
				h.CurHealth = AdventureScenes.Label(go, "CurHealth");
				h.MaxHealth = AdventureScenes.Label(go, "MaxHealth");
			});
		}

		/// <summary>An object scaled to NGUI's pixel units (0.02 world units a pixel), for widgets the game places in pixels.</summary>
		static GameObject Pixels(GameObject ui, string name)
		{
			var scale = AdventureScenes.UI(ui, name);
			scale.transform.localScale = Vector3.one * 0.02f;
			return scale;
		}

		/// <summary>The action wheel under "Wheel" (NGUI pixel units): UPPER_0 Defend, UPPER_1 Spells, UPPER_2 Attack,
		/// Items, Return, the signature button and three spell buttons SPELL_0..2, each with a CostLabel.</summary>
		public static ActionWheel Wheel(GameObject ui)
		{
			var go = AdventureScenes.UI(Pixels(ui, "Wheel"), "ActionWheel");
			var anchor = Add<UIAnchor>(go, a => a.runOnlyOnce = false);
			return Add<ActionWheel>(go, w =>
			{
				w.Anchor = anchor;
				w.ActionButtons = new List<ActionWheelButton> { WheelButton(go, "Defend", "UPPER_0"), WheelButton(go, "Spells", "UPPER_1"), WheelButton(go, "Attack", "UPPER_2") };
				w.ItemButton = WheelButton(go, "Items", "ITEMS");
				w.ReturnButton = WheelButton(go, "Return", "RETURN");
				w.ReturnButton.gameObject.SetActive(false);
				w.signatureSpellButton = WheelButton(go, "SignatureSpell", "SPELL_SIG", cost: true);
				w.signatureSpellButton.gameObject.SetActive(false);
				for (int i = 0; i < 3; i++)
				{
					var spell = WheelButton(go, "Spell" + i, "SPELL_" + i, cost: true);
					spell.gameObject.SetActive(false);
					w.SpellButtons.Add(spell);
				}
				w.CloseButton = AdventureScenes.UI(go, "Close");
				w.ButtonGlow = Add<UISprite>(AdventureScenes.UI(go, "ButtonGlow"));
				w.InfoBox = AdventureScenes.UI(go, "InfoBox");
				w.InfoBoxBG = Add<UISprite>(w.InfoBox);
				w.InfoBoxLabel = AdventureScenes.Label(w.InfoBox, "Label");
				w.InfoBox.SetActive(false);
			});
		}

		static ActionWheelButton WheelButton(GameObject wheel, string name, string action, bool cost = false)
		{
			var go = AdventureScenes.UI(wheel, name);
			Box(go, 40f);
			var icon = Add<UISprite>(go);
			if (cost) AdventureScenes.Label(go, "CostLabel");
			return Add<ActionWheelButton>(go, b => { b.Action = action; b.IconSprite = icon; });
		}

		/// <summary>The cleared screen, hidden: a full-screen collider to click through, the XP and gem labels, one
		/// result bar a hero.</summary>
		public static ChallengeClearedMenuScreen ClearedScreen(GameObject ui)
		{
			var go = AdventureScenes.UI(ui, "ChallengeClearedMenuScreen");
			var box = Add<BoxCollider>(go, b => b.size = new Vector3(20, 12, 1));
			var screen = Add<ChallengeClearedMenuScreen>(go, s =>
			{
				s.Panel = Add<UIPanel>(go);
				s.RewardIconSprite = Add<UISprite>(AdventureScenes.UI(go, "RewardIcon"));
				s.ItemNameLabel = AdventureScenes.Label(go, "ItemName");
				s.ExperiencePointsLabel = AdventureScenes.Label(go, "ExperiencePoints");
				s.GemAmountLabel = AdventureScenes.Label(go, "GemAmount");
				s.NateBar = ResultBar(go, "NateBar");
				s.TlobBar = ResultBar(go, "TlobBar");
				s.MyaBar = ResultBar(go, "MyaBar");
				s.IxvanixBar = ResultBar(go, "IxvanixBar");
			});
			go.SetActive(false);
			return screen;
		}

		static ChallengeClearedPCResultBar ResultBar(GameObject parent, string name)
		{
			var go = AdventureScenes.UI(parent, name);
			go.SetActive(false);
			return Add<ChallengeClearedPCResultBar>(go, b =>
			{
				b.LevelUpLabel = AdventureScenes.Label(go, "LevelUp");
				Add<UICustomLocalizeOnFixed>(b.LevelUpLabel.gameObject);
				b.XPBar = Add<UISprite>(AdventureScenes.UI(go, "XPBar"));
				b.TraitIcon = Add<UISprite>(AdventureScenes.UI(go, "TraitIcon"));
			});
		}

		/// <summary>The defeat screen, hidden, under "Defeat" (NGUI pixel units, as DefeatScreen.Start places it at the
		/// screen's right), with its retry button (its click sound), quest and store buttons one under the other.</summary>
		public static DefeatScreen DefeatScreen(GameObject ui)
		{
			var go = AdventureScenes.UI(Pixels(ui, "Defeat"), "DefeatScreen");
			var screen = Add<DefeatScreen>(go);
			var retry = DefeatButton(go, "RetryMessageButton", -100);
			Add<UIPlayManagedSound>(retry);
			Add<RetryMessageButton>(retry);
			Add<QuestButtonDefeat>(DefeatButton(go, "QuestButtonDefeat", -250));
			Add<StoreButtonDefeat>(DefeatButton(go, "StoreButtonDefeat", -400));
			go.SetActive(false);
			return screen;
		}

		static GameObject DefeatButton(GameObject screen, string name, float y)
		{
			var go = AdventureScenes.UI(screen, name, new Vector3(-150, y, 0));
			Box(go, 100f);
			Add<UISprite>(go);
			Add<UIButton>(go);
			return go;
		}

		/// <summary>The game menu and the store canvas of a fight scene: the menu has its own camera (pixel units, its
		/// own layer) under the fight's interface camera; inventoryScreen builds its inventory screen.</summary>
		public static GameMenu GameMenu(System.Func<GameObject, GameObject> inventoryScreen = null)
		{
			StoreScenes.StoreUI();
			const int menuLayer = ProgressionScenes.MenuLayer;
			var cam = Root("MenuCamera", new Vector3(0, 0, -10));
			Add<Camera>(cam, c => { c.orthographic = true; c.orthographicSize = Screen.height / 2f; c.depth = 5; c.cullingMask = 1 << menuLayer; });
			Add<UICamera>(cam, u => u.eventReceiverMask = 1 << menuLayer);
			return ProgressionScenes.GameMenu(inventoryScreen);
		}

		/// <summary>The box the negotiation lines play in.</summary>
		public static NegotiateSystem NegotiateBox(GameObject ui)
		{
			var go = AdventureScenes.UI(ui, "NegotiateSystem", new Vector3(0, -3, 0));
			return Add<NegotiateSystem>(go, n =>
			{
				n.TextLabel = AdventureScenes.Label(go, "Text");
				n.TextLabel.enabled = false;
				n.TalkerLeft = Add<UI2DSprite>(AdventureScenes.UI(go, "TalkerLeft"));
				n.TalkerLeft.enabled = false;
				n.TalkerRight = Add<UI2DSprite>(AdventureScenes.UI(go, "TalkerRight"));
				n.TalkerRight.enabled = false;
			});
		}

		/// <summary>The interface button that starts the challenge (ExecuteComicEventOnClick → StartChallengeEvent).</summary>
		public static GameObject StartButton(GameObject ui, Challenge challenge, string name = "StartCombat")
		{
			var go = AdventureScenes.UI(ui, name, new Vector3(0, -4, 0));
			Box(go);
			Add<UISprite>(go);
			var start = Add<StartChallengeEvent>(go, e => { e.Challenge = challenge; e.Instant = true; e.Blocks = false; e.PartOfCollection = false; });
			Add<ExecuteComicEventOnClick>(go, e => e.Events = new List<ComicPanelEvent> { start });
			return go;
		}

		// ---------------------------------------------------------------- the challenge and its fighters

		/// <summary>An ADVENTURE challenge at centre with its camera (and the viewport camera under it); the gems
		/// between min and max; no soundtrack of its own.</summary>
		public static UpdatedCombatChallenge Challenge(string name, Vector3 centre, int minGems, int maxGems)
		{
			var go = Root(name, centre);
			var camera = Child(go, "ChallengeCamera", new Vector3(0, 1, -10));
			var cam = Add<Camera>(camera, c => c.depth = 2);
			var viewport = Child(camera, "ViewportCamera");
			var viewportCam = Add<Camera>(viewport, c => { c.depth = 1; c.enabled = false; });
			return Add<UpdatedCombatChallenge>(go, c =>
			{
				c.Camera = cam;
				c.ViewportCamera = viewportCam;
				c.CombatChallengeType = UpdatedCombatChallenge.ECombatChallengeType.ADVENTURE;
				c.MinGemReward = minGems;
				c.MaxGemReward = maxGems;
				c.ItemRewardPercent = 0f;
				c.OutcomePanelHandler = new OutcomePanelHandler { HandleMethod = string.Empty, ActivateOnWin = new List<GameObject>(), ActivateOnFlee = new List<GameObject>() };
			});
		}

		/// <summary>A fighter of the challenge: a box to tap, a centre, a hidden stun effect and target indicator, a
		/// model with the Idle/Attack1/Death... clips; player fighters get their stats from the team, an enemy gets
		/// a DefaultCombatAI (see Stats).</summary>
		public static T Entity<T>(UpdatedCombatChallenge challenge, string name, Vector3 localPosition, bool onPlayerTeam = true) where T : UpdatedCombatChallengeEntity
		{
			var go = Child(challenge.gameObject, name, localPosition);
			Box(go, 1.5f);
			var model = Child(go, "Model");
			var animation = Add<Animation>(model);
			foreach (var (clip, length) in new[] { ("Idle", 1f), ("Attack1", 1f), ("Death", 1f), ("Run", 1f), ("LightHit", 0.5f), ("stunned", 1f) })
				animation.AddClip(Clip(clip, length), clip);
			var entity = Add<T>(go, e =>
			{
				e.Name = name;
				e.NameLocalizationId = string.Empty;
				e.OnPlayerTeam = onPlayerTeam;
				e.Center = Child(go, "Center", new Vector3(0, 0.5f, 0));
				e.StunEffect = Inactive(go, "StunEffect");
				e.TargetIndicator = Child(go, "TargetIndicator");
				e.EntityStats.CriticalStrikeChance = 0f;
				e.EntityStats.EvadeChance = 0f;
			});
			// the model's Animation, as the inspector sets the private field
			typeof(UpdatedCombatChallengeEntity).GetField("animation", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(entity, animation);
			if (!onPlayerTeam)
				entity.CombatChallengeAI = Add<DefaultCombatAI>(go, ai => { ai.SkillData = new List<DefaultCombatAI.AISkillData>(); ai.SpecialSkillData = new List<DefaultCombatAI.AISkillData>(); });
			return entity;
		}

		/// <summary>An enemy's inspector stats.</summary>
		public static void Stats(UpdatedCombatChallengeEntity e, int strength, int defense, int speed, int hp, int xp, int endurance = 2)
		{
			e.EntityStats.Strength = strength;
			e.EntityStats.Defense = defense;
			e.EntityStats.Speed = speed;
			e.EntityStats.Endurance = e.EntityStats.CurrentEndurance = endurance;
			e.MaxHealth = hp;
			e.HealthInPercent = 1f;
			e.enemyExpGiven = xp;
		}

		// ---------------------------------------------------------------- prefabs and data

		/// <summary>The QTE canvas the ChallengeGUI instantiates: timer, info text, backgrounds, tutorial windows and
		/// fingers, and one object a QTE skill (inactive until used). It lies on the UI layer in the UI camera's view,
		/// in front of the NGUI widgets.</summary>
		static GameObject QTEHandlerCanvas()
		{
			var go = new GameObject("QTEHandler", typeof(RectTransform));
			go.layer = AdventureScenes.UILayer;
			go.transform.position = new Vector3(0, 100, -1);
			var h = go.AddComponent<QTEHandler>();
			h.TimerText = Graphic<Text>(go, "TimerText");
			h.TimerDial = Graphic<Image>(go, "TimerDial");
			h.InfoText = Graphic<Text>(go, "InfoText");
			h.Background = Graphic<Image>(go, "Background");
			h.Background.gameObject.SetActive(false);
			h.TutoBackground = Graphic<Image>(go, "TutoBackground");
			h.TutoBackground.gameObject.SetActive(false);
			h.TutorialPropsParent = Rect(go, "TutorialProps");
			h.BottomWindow = TutorialWindow(go, "BottomWindow");
			h.TopWindow = TutorialWindow(go, "TopWindow");
			h.TutorialWindow = h.BottomWindow;
			h.HoldFinger = Graphic<Image>(go, "HoldFinger");
			h.HoldFinger2 = Graphic<Image>(go, "HoldFinger2");
			h.TapFinger = Finger(go, "TapFinger");
			h.TapFinger2 = Finger(go, "TapFinger2");
			h.SpreadFingers = Rect(go, "SpreadFingers").AddComponent<SpreadFingers>();
			var skills = Rect(go, "Skills");
			h.QTESkillsParent = skills;
			h.TapCircle = TapCircle(skills, "TapCircle");
			h.HitWeakSpot = TapCircle(skills, "HitWeakSpot");
			h.Rush = TapCircle(skills, "Rush");
			h.Silence = TapCircle(skills, "Silence");
			h.Taunt = Skill<QTESpreadToScale>(skills, "Taunt");
			h.Protect = Skill<QTESpreadToScale>(skills, "Protect");
			h.Cleave = Skill<QTESlider>(skills, "Cleave");
			h.Cheer = Skill<QTECheer>(skills, "Cheer");
			h.MyaCleave = Skill<QTESlider>(skills, "MyaCleave");
			h.ShieldBash = Skill<QTEMultipleTap>(skills, "ShieldBash");
			h.Burst = Skill<QTEMultipleTap>(skills, "Burst");
			h.DrainLife = Skill<QTEMultipleTap>(skills, "DrainLife");
			h.CrystalWave = Skill<QTETimerBar>(skills, "CrystalWave");
			h.CrystalBarrier = Skill<QTETimerBar>(skills, "CrystalBarrier");
			h.Smash = Skill<QTETimerBar>(skills, "Smash");
			h.Daze = Skill<QTETimerBar>(skills, "Daze");
			h.ActiveDisarm = Skill<QTEClockTap>(skills, "ActiveDisarm");
			h.CounterDisarm = Skill<QTEClockTap>(skills, "CounterDisarm");
			h.SmokeBomb = Skill<QTEClockTap>(skills, "SmokeBomb");
			h.Negotiate = Options(skills, "Negotiate");
			h.Empathy = Options(skills, "Empathy");
			h.Forgive = Skill<QTEForgive>(skills, "Forgive");
			h.Heal = Skill<QTEDotClicking>(skills, "Heal");
			h.MagicShield = Skill<QTEPatternTracing>(skills, "MagicShield");
			h.Charm = Skill<QTEPatternTracing>(skills, "Charm");
			h.Steal = Skill<QTESteal>(skills, "Steal");
			h.Thorns = Skill<QTEThorns>(skills, "Thorns");
			return go;
		}

		static GameObject Rect(GameObject parent, string name)
		{
			var go = new GameObject(name, typeof(RectTransform));
			go.layer = AdventureScenes.UILayer;
			go.transform.SetParent(parent.transform, false);
			return go;
		}

		static T Graphic<T>(GameObject parent, string name) where T : Component => Rect(parent, name).AddComponent<T>();

		static QTETutorialWindow TutorialWindow(GameObject parent, string name)
		{
			var go = Rect(parent, name);
			var w = go.AddComponent<QTETutorialWindow>();
			w.ContinueButton = Graphic<Button>(go, "ContinueButton");
			w.TutorialTitle = Graphic<Text>(go, "Title");
			w.ButtonText = Graphic<Text>(go, "ButtonText");
			w.TextLabel = Graphic<Text>(go, "Text");
			w.BackgroundPlane = Graphic<Image>(go, "BackgroundPlane");
			w.TextBox = Rect(go, "TextBox");
			go.SetActive(false);
			return w;
		}

		static TapFinger Finger(GameObject parent, string name)
		{
			var go = Rect(parent, name);
			var f = go.AddComponent<TapFinger>();
			f.Finger = Graphic<Image>(go, "Finger");
			f.TapText = Graphic<Text>(go, "TapText");
			f.Pows = new[] { Graphic<Image>(go, "Pow") };
			return f;
		}

		static T Skill<T>(GameObject parent, string name) where T : QTESkill
		{
			var go = Rect(parent, name);
			go.SetActive(false);
			var skill = go.AddComponent<T>();
			skill.UsedSoundClips = new Prilatix.SoundClip.SoundClip[0];
			return skill;
		}

		/// <summary>The tap circle: a yellow ring and a white ring shrinking through it (aligned between 1.2 and 2).</summary>
		static QTETapCircle TapCircle(GameObject parent, string name)
		{
			var c = Skill<QTETapCircle>(parent, name);
			c.YellowRing = Graphic<Image>(c.gameObject, "YellowRing");
			c.WhiteRing = Graphic<Image>(c.gameObject, "WhiteRing");
			c.StartScaleForMiddleSuccess = 2.5f;
			return c;
		}

		/// <summary>Three answer buttons (boxes standing for their rects, side by side) with their texts and arrows,
		/// and the three portraits.</summary>
		static QTEOptions Options(GameObject parent, string name)
		{
			var o = Skill<QTEOptions>(parent, name);
			o.OptionDataKey = name;
			o.Options = new Button[3];
			o.Texts = new Text[3];
			o.Arrows = new Image[3];
			for (int i = 0; i < 3; i++)
			{
				var option = Rect(o.gameObject, "Option" + i);
				option.transform.localPosition = new Vector3(-3 + 3 * i, -1, 0);
				option.AddComponent<BoxCollider>().size = new Vector3(2.5f, 1, 1);
				option.AddComponent<Image>();
				o.Options[i] = option.AddComponent<Button>();
				o.Options[i].image = option.GetComponent<Image>();
				o.Texts[i] = Graphic<Text>(option, "Text");
				o.Arrows[i] = Graphic<Image>(option, "Arrow");
			}
			o.InfoTextLocation = Rect(o.gameObject, "InfoTextLocation");
			o.PortraitStart = Graphic<Image>(o.gameObject, "PortraitStart").gameObject;
			o.PortraitSuccess = Graphic<Image>(o.gameObject, "PortraitSuccess").gameObject;
			o.PortraitFailure = Graphic<Image>(o.gameObject, "PortraitFailure").gameObject;
			return o;
		}

		static GameObject DamageText()
		{
			var go = new GameObject("DamageText");
			go.AddComponent<UIAnchor>();
			var text = go.AddComponent<DamageText>();
			text.Anchor = go.GetComponent<UIAnchor>();
			var label = new GameObject("Text");
			label.transform.SetParent(go.transform, false);
			text.Text = label.AddComponent<UILabel>();
			return go;
		}
	}
}
