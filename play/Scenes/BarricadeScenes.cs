// Scenes of the barricade job: chapter four's night, where a tap on a barricade spot opens the barricade
// panel (mode, size, sentries, paid in scrap) and Done saves the barricade and the night's progress; and the
// day, where the saved barricade holds the enemies off for as many rounds as its size while its sentries fire,
// before the fight goes on as the combat job's (CombatScenes' managers, interface and fighters).
using System.Collections.Generic;
using System.Linq;
using SolnoVik.V3.Gameplay.CombatChallenge.EntityImplementations;
using UnityEngine;
using static Play.SceneKit;

namespace Play
{
	/// <summary>
	/// Each builder creates every object its scene needs, from scratch, through SceneKit's helpers.
	/// Both scenes call Handler, so the night's barricade spot and the day's barricade fighter
	/// carry the same BarricadeId.
	/// </summary>
	public static class BarricadeScenes
	{
		public const string NightScene = "Ch4_AdvMode_night";
		public const string DayScene = "Ch4_AdvMode_day_only4build_do_not_edit";
		public const string BarricadeId = "BARRICADE_ROOM1_001";

		public static void Register()
		{
			// Pairs each scene name with the builder that constructs it.
			SceneKit.Register(NightScene, BuildNight);
			SceneKit.Register(DayScene, BuildDay);
		}

		public static void BuildNight()
		{
			// Base returns the UI root and hands back the comic and the entry. The comic goes to
			// the input handler, and the entry becomes the parent of the room below.
			var ui = AdventureScenes.Base(out var comic, out var entry);
			AdventureScenes.InputHandler(comic, entry);
			Add<LevelScript_Chapter4_AdventureMode_Night>(Root("LevelScript"));
			AdventureScenes.Menu(ui);
			Add<SceneSaveState>(Root("SceneSaveState"));
			// The panel is built inactive, under the adventure UI root, before the room and its
			// spot exist.
			BarricadePanel(ui);

			// Room "1" is placed at x = 100, clear of the combat fight centre at x = 50.
			var room = AdventureScenes.Room("1", entry, new Vector3(100, 0, 0), true);
			var spot = AdventureScenes.Trigger(room, "BarricadeSpot", new Vector3(0, -1, 0));
			// The trigger action and the BarricadeHandler sit on the same spot object. Handler's
			// hidden placeholders become children of that spot.
			Add<TriggerActionBarricade>(spot.gameObject);
			Handler(spot.gameObject);
		}

		/// <summary>The day: Nate and Mya behind the barricade of room one (its sentries the barricade's attack) against
		/// two wolves; the StartCombat button starts the fight.</summary>
		public static void BuildDay()
		{
			var ui = CombatScenes.Managers();
			// All three heroes are set up in the team, but only Nate and Mya get fighters below.
			CombatScenes.Party(new[] { "Nate", "Tlob", "Mya" });
			CombatScenes.Gui(ui);
			// First finds the first object carrying AbilityData and adds a "SENTRY" child with a
			// SentryGunAbility and no targets. If no such object exists, Linq's First throws.
			Add<SentryGunAbility>(Child(EngineHost.AllGameObjects.First(g => g.GetComponent<AbilityData>() != null), "SENTRY"), a => { a.ID = "SENTRY"; a.TargetCount = 0; });

			// This calls this class's Challenge, not CombatScenes', so the fight gets the chapter
			// four type with its pre-fight camera. The gem reward is fixed at 8, since min and max
			// are both 8.
			var challenge = Challenge("CombatChallenge", CombatScenes.FightCentre, 8, 8);
			CombatScenes.Entity<UpdatedCombatChallengeEntity_Nate>(challenge, "Nate", new Vector3(-2, 0, 0));
			CombatScenes.Entity<UpdatedCombatChallengeEntity_Mya>(challenge, "Mya", new Vector3(-4, 0, 0));
			// The barricade stands at x = 0, between the party at -2 and -4 and the wolves at 3
			// and 5.
			var barricade = CombatScenes.Entity<UpdatedCombatChallengeEntity_Barricade>(challenge, "Barricade", new Vector3(0, 0, 0));
			barricade.AttackSkill = "SENTRY";
			// Endurance is left at Stats' default of 2.
			CombatScenes.Stats(barricade, strength: 0, defense: 0, speed: 1, hp: 100, xp: 0);
			// Entity gives a DefaultCombatAI only to enemies. The barricade is on the player team,
			// so its AI, with empty skill lists, is added here.
			barricade.CombatChallengeAI = Add<DefaultCombatAI>(barricade.gameObject, ai => { ai.SkillData = new List<DefaultCombatAI.AISkillData>(); ai.SpecialSkillData = new List<DefaultCombatAI.AISkillData>(); });
			Handler(barricade.gameObject);
			for (int i = 0; i < 2; i++)
			{
				// For i = 0 the wolf is "Wolf1" at (3, 0, 0); for i = 1 it is "Wolf2" at (5, 0,
				// 0).
				var wolf = CombatScenes.Entity<UpdatedCombatChallengeEntity_Wolf>(challenge, "Wolf" + (i + 1), new Vector3(3 + 2 * i, 0, 0), onPlayerTeam: false);
				CombatScenes.Stats(wolf, strength: 4, defense: 2, speed: 3, hp: 20, xp: 25);
				wolf.type = UpdatedCombatChallengeEntity.Type.Animal;
			}
			CombatScenes.StartButton(ui, challenge);
		}

		/// <summary>The chapter four challenge, set as CombatScenes.Challenge sets its own, with the camera view of the
		/// barricade rounds.</summary>
		public static UpdatedCombatChallengeCh4 Challenge(string name, Vector3 centre, int minGems, int maxGems)
		{
			var go = Root(name, centre);
			var camera = Child(go, "ChallengeCamera", new Vector3(0, 1, -10));
			// The challenge camera has depth 2, so it draws over the viewport camera at depth 1
			// when both are enabled.
			var cam = Add<Camera>(camera, c => c.depth = 2);
			var viewportCam = Add<Camera>(Child(camera, "ViewportCamera"), c => { c.depth = 1; c.enabled = false; });
			// The pre-fight camera is a child of the challenge root, not of the challenge camera,
			// so it keeps its own offset of (-1, 2, -8) and starts disabled.
			var preFight = Add<Camera>(Child(go, "BarricadePreFightCamera", new Vector3(-1, 2, -8)), c => c.enabled = false);
			return Add<UpdatedCombatChallengeCh4>(go, c =>
			{
				c.Camera = cam;
				c.ViewportCamera = viewportCam;
				c.barricadePreFightCamera = preFight;
				c.CombatChallengeType = UpdatedCombatChallenge.ECombatChallengeType.ADVENTURE;
				c.MinGemReward = minGems;
				c.MaxGemReward = maxGems;
				c.ItemRewardPercent = 0f;
				// Empty lists and an empty handle method mean the outcome panel activates no
				// objects on a win or a flee.
				c.OutcomePanelHandler = new OutcomePanelHandler { HandleMethod = string.Empty, ActivateOnWin = new List<GameObject>(), ActivateOnFlee = new List<GameObject>() };
			});
		}

		/// <summary>A barricade's handler with id BARRICADE_ROOM1_001 and every placeholder (hidden until init shows them).</summary>
		public static BarricadeHandler Handler(GameObject go)
		{
			// P creates each placeholder as an inactive, named child of go.
			GameObject P(string name) => Inactive(go, name);
			return Add<BarricadeHandler>(go, h =>
			{
				h.barricade.id = BarricadeId;
				h.nonePlaceholder = P("None");
				h.sizeSmallPlaceholder = P("SizeSmall");
				h.sizeMediumPlaceholder = P("SizeMedium");
				h.sizeLargePlaceholder = P("SizeLarge");
				h.smallOffensivePlaceholder = P("SmallOffensive");
				h.smallDefensivePlaceholder = P("SmallDefensive");
				h.mediumOffensivePlaceholder = P("MediumOffensive");
				h.mediumDefensivePlaceholder = P("MediumDefensive");
				h.largeOffensivePlaceholder = P("LargeOffensive");
				h.largeDefensivePlaceholder = P("LargeDefensive");
				h.smallOffensiveSentryLeftPlaceholder = P("SmallOffensiveSentryLeft");
				h.smallDefensiveSentryLeftPlaceholder = P("SmallDefensiveSentryLeft");
				h.smallOffensiveSentryRightPlaceholder = P("SmallOffensiveSentryRight");
				h.smallDefensiveSentryRightPlaceholder = P("SmallDefensiveSentryRight");
				h.mediumOffensiveSentryLeftPlaceholder = P("MediumOffensiveSentryLeft");
				h.mediumDefensiveSentryLeftPlaceholder = P("MediumDefensiveSentryLeft");
				h.mediumOffensiveSentryRightPlaceholder = P("MediumOffensiveSentryRight");
				h.mediumDefensiveSentryRightPlaceholder = P("MediumDefensiveSentryRight");
				h.largeOffensiveSentryLeftPlaceholder = P("LargeOffensiveSentryLeft");
				h.largeDefensiveSentryLeftPlaceholder = P("LargeDefensiveSentryLeft");
				h.largeOffensiveSentryRightPlaceholder = P("LargeOffensiveSentryRight");
				h.largeDefensiveSentryRightPlaceholder = P("LargeDefensiveSentryRight");
			});
		}

		/// <summary>The barricade panel, closed: a button for each choice (its standard, highlighted and disabled
		/// looks as children), the cost label and Done.</summary>
		public static BarricadeUI BarricadePanel(GameObject ui)
		{
			var go = AdventureScenes.UI(ui, "BarricadeUI");
			// Each button gets a 0.8 box via Box and an input handler that reports its InputType
			// to the panel.
			GameObject button(string name, BarricadeUIGenericInputHandler.InputType type, float x, float y)
			{
				var b = AdventureScenes.UI(go, name, new Vector3(x, y, 0));
				Box(b, 0.8f);
				Add<BarricadeUIGenericInputHandler>(b, h => h.inputType = type);
				return b;
			}
			// Each look is a child of its button. Only the size and sentry buttons get a Disabled
			// look, and Done gets only Standard.
			GameObject look(GameObject b, string name) => AdventureScenes.UI(b, name);
			var panel = Add<BarricadeUI>(go);
			// Rows from top to bottom: mode at y = 3, size at y = 1, sentries at y = -1, and Clear
			// and Done at y = -3, with the cost label at y = -2 between the last two rows.
			var offensive = button("Offensive", BarricadeUIGenericInputHandler.InputType.OFFENSIVE_SELECTED, -2, 3);
			var defensive = button("Defensive", BarricadeUIGenericInputHandler.InputType.DEFENSIVE_SELECTED, 2, 3);
			var small = button("Small", BarricadeUIGenericInputHandler.InputType.SMALL_SELECTED, -3, 1);
			var medium = button("Medium", BarricadeUIGenericInputHandler.InputType.MEDIUM_SELECTED, 0, 1);
			var large = button("Large", BarricadeUIGenericInputHandler.InputType.LARGE_SELECTED, 3, 1);
			var left = button("SentryLeft", BarricadeUIGenericInputHandler.InputType.SENTRY_LEFT_SELECTED, -2, -1);
			var right = button("SentryRight", BarricadeUIGenericInputHandler.InputType.SENTRY_RIGHT_SELECTED, 2, -1);
			// Clear's object is not kept, so the panel holds no looks for it.
			button("Clear", BarricadeUIGenericInputHandler.InputType.CLEAR_SELECTED, -2, -3);
			var done = button("Done", BarricadeUIGenericInputHandler.InputType.DONE_SELECTED, 2, -3);
			panel.offensiveStandard = look(offensive, "Standard");
			panel.offensiveHighlight = look(offensive, "Highlight");
			panel.defensiveStandard = look(defensive, "Standard");
			panel.defensiveHighlight = look(defensive, "Highlight");
			panel.sizeSmallStandard = look(small, "Standard");
			panel.sizeSmallHighlight = look(small, "Highlight");
			panel.sizeSmallDisabled = look(small, "Disabled");
			panel.sizeMediumStandard = look(medium, "Standard");
			panel.sizeMediumHighlight = look(medium, "Highlight");
			panel.sizeMediumDisabled = look(medium, "Disabled");
			panel.sizeLargeStandard = look(large, "Standard");
			panel.sizeLargeHighlight = look(large, "Highlight");
			panel.sizeLargeDisabled = look(large, "Disabled");
			panel.sentryLeftStandard = look(left, "Standard");
			panel.sentryLeftHighlight = look(left, "Highlight");
			panel.sentryLeftDisabled = look(left, "Disabled");
			panel.sentryRightStandard = look(right, "Standard");
			panel.sentryRightHighlight = look(right, "Highlight");
			panel.sentryRightDisabled = look(right, "Disabled");
			panel.doneButtonStandard = look(done, "Standard");
			panel.CostLabel = AdventureScenes.Label(go, "Cost", new Vector3(0, -2, 0));
			// The panel is deactivated only after all its references are wired, so it starts
			// closed, and the returned component belongs to an inactive object.
			go.SetActive(false);
			return panel;
		}
	}
}
