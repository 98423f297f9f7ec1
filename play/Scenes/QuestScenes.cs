// Scenes of the side quests job: the quest screen of the chapter selection menu (two quests of chapter 1)
// and the quest scene "Quest_1_0", whose one challenge is the combat job's fight.
using System.Collections.Generic;
using System.Linq;
using SolnoVik.V3.Gameplay.CombatChallenge.EntityImplementations;
using Quest;
using UnityEngine;
using static Play.SceneKit;

namespace Play
{
	public static class QuestScenes
	{
		public static void Register()
		{
			SceneKit.Register("Quest_1_0", BuildQuestFight);
		}

		/// <summary>"Quest_1_0": the combat job's fight (Nate and Mya against the wolf) as a quest challenge, run by the
		/// QuestLevelScript in place of the fight's plain level script.</summary>
		public static void BuildQuestFight()
		{
			var ui = CombatScenes.Managers();
			var level = EngineHost.AllGameObjects.Last(g => g.name == "LevelScript" && g.GetComponent<LevelScript>());
			var plain = level.GetComponent<LevelScript>();
			var overlay = Child(level, "BlackOverlay");
			Add<MeshRenderer>(overlay).material = new Material(Shader.Find("Standard"));
			var quest = Add<QuestLevelScript>(level, q =>
			{
				q.AdventureCombatLoseOverlay = plain.AdventureCombatLoseOverlay;
				q.AdventureModeChallengeBlackout = plain.AdventureModeChallengeBlackout;
				q.AdventureModeChallengeBorder = plain.AdventureModeChallengeBorder;
				q.BlackOverlay = overlay;
			});
			Object.DestroyImmediate(plain);

			CombatScenes.Party(inParty: new[] { "Nate", "Tlob", "Mya" });
			CombatScenes.Gui(ui);
			var challenge = CombatScenes.Challenge("QuestFight", CombatScenes.FightCentre, minGems: 8, maxGems: 8);
			challenge.CombatChallengeType = UpdatedCombatChallenge.ECombatChallengeType.QUEST;
			QuestPanel(challenge);
			CombatScenes.Entity<UpdatedCombatChallengeEntity_Nate>(challenge, "Nate", new Vector3(-2, 0, 0));
			CombatScenes.Entity<UpdatedCombatChallengeEntity_Mya>(challenge, "Mya", new Vector3(-4, 0, 0));
			var wolf = CombatScenes.Entity<UpdatedCombatChallengeEntity_Wolf>(challenge, "Wolf", new Vector3(3, 0, 0), onPlayerTeam: false);
			CombatScenes.Stats(wolf, strength: 4, defense: 2, speed: 3, hp: 20, xp: 25);
			wolf.type = UpdatedCombatChallengeEntity.Type.Animal;
			quest.Challenges = new List<UpdatedCombatChallenge> { challenge };
		}

		/// <summary>A quest fight is seen through a comic panel: the panel fills the comic camera's view, and the
		/// challenge camera's ForceAspectRatioAndLocks turns taps on it into rays through the challenge camera.</summary>
		static void QuestPanel(UpdatedCombatChallenge challenge)
		{
			var comic = EngineHost.AllGameObjects.Last(g => g.GetComponent<ComicCamera>());
			var panel = Root("QuestFightPanel", comic.transform.position + new Vector3(0, 0, 2));
			panel.transform.localScale = new Vector3(10f * Screen.width / Screen.height, 10, 1);
			var box = Box(panel);
			box.size = new Vector3(1, 1, 0.01f);
			Add<ForceAspectRatioAndLocks>(challenge.Camera.gameObject, f =>
			{
				f.ForceAspectTo = panel;
				f.Collider = box;
				f.Challenge = challenge;
				f.HealthLock = Child(panel, "HealthLock", new Vector3(-0.4f, 0.4f, 0));
				f.EnemyHealthLock = Child(panel, "EnemyHealthLock", new Vector3(0.4f, 0.4f, 0));
			});
		}

		/// <summary>The quest screen of the chapter selection menu, below the chapter books: quest (1,0) with three
		/// star conditions and a gem reward, quest (1,1) needing two stars; the managers it calls (game menu, inventory).</summary>
		public static QuestSelectionScreen QuestScreen(Camera mainCamera)
		{
			Add<Animator>(mainCamera.gameObject);
			Add<PlayerInventory>(Root("PlayerInventory"), i => i.questItems = new List<NamedQuestItem>());
			TutorialScenes.Menu(Root("GUI"));

			var go = Root("QuestSelectionScreen", new Vector3(0, -3, 0));
			var page = Child(go, "QuestPage1");
			QuestBox(page, "Quest1_0", new Vector3(-3, 0, 0), new QuestDefinition.Definition
			{
				Chapter = 1, QuestIndex = 0, QuestScene = "Quest_1_0", PrevStarsRequired = 0,
				StarConditions = new[] { QuestDefinition.Condition.NoCharacterDeaths, QuestDefinition.Condition.NoPotionsUsed, QuestDefinition.Condition.AllEnemiesKilled },
				Reward = QuestRewardType.Gems, GemReward = 10, RewardAdditionalInfo = "25",
			});
			QuestBox(page, "Quest1_1", new Vector3(-1.5f, 0, 0), new QuestDefinition.Definition
			{
				Chapter = 1, QuestIndex = 1, QuestScene = "Quest_1_1", PrevStarsRequired = 2,
				StarConditions = new[] { QuestDefinition.Condition.QuestCompleted, QuestDefinition.Condition.NoItemsUsed, QuestDefinition.Condition.AllEnemiesFled },
				Reward = QuestRewardType.Potion, RewardAdditionalInfo = "HEAL_SMALL",
			});

			var start = Child(go, "StartButton", new Vector3(3, 0, 0));
			var startCollider = Box(start, 0.8f);
			var pressed = Inactive(go, "StartButtonPressed");
			Add<UISprite>(pressed);
			var menuButton = Child(go, "QuestMenuButton", new Vector3(4, 5, 0));
			Add<UIButton>(menuButton);
			var rewardBox = Child(go, "RewardBox", new Vector3(0, 1.5f, 0));
			Add<AudioSource>(rewardBox);
			var curve = AnimationCurve.Linear(0, 0, 1, 1);
			return Add<QuestSelectionScreen>(go, s =>
			{
				s.QuestPages = new[] { Add<UIPanel>(page) };
				s.PanelToHideOnQuestScreen = Add<UIPanel>(Child(go, "ChapterPanel"));
				s.QuestStartButton = startCollider;
				s.QuestStartButtonPressed = pressed;
				s.QuestSelection = Sprite(go, "QuestSelection");
				s.StarSelection = Sprite(go, "StarSelection");
				s.StarGetEffect = Sprite(go, "StarGetEffect");
				for (int i = 0; i < 3; i++) s.Stars[i] = Sprite(go, "Star" + i, new Vector3(-1 + i, -1, 0));
				s.QuestPageForward = Sprite(go, "PageForward", new Vector3(4, -1, 0));
				s.QuestPageBack = Sprite(go, "PageBack", new Vector3(-4, -1, 0));
				s.QuestMenuButton = Add<UISprite>(menuButton);
				s.QuestMenuButtonGlow = Sprite(menuButton, "Glow");
				s.QuestMenuLockedLabelToDisplay = Inactive(go, "QuestMenuLocked");
				s.RewardBox = rewardBox;
				s.RewardBoxSpeedlines = Sprite(rewardBox, "Speedlines");
				s.RewardBoxStars = Sprite(rewardBox, "Stars");
				s.RewardBoxItem = Sprite(rewardBox, "Item");
				s.RewardBoxCurve = s.RewardBoxStarSparkleCurve = s.RewardBoxSpeedlinesCurve = curve;
				s.ItemRewardNameLabel = Add<UILabel>(Child(rewardBox, "ItemRewardName"));
				s.GemsRewardedCountLabel = Add<UILabel>(Child(rewardBox, "GemsRewarded"));
				s.QuestSuccessObject = Inactive(go, "QuestSuccess");
				s.QuestFailedObject = Inactive(go, "QuestFailed");
				s.StarSound = new AudioClip("star", 0.3f);
				s.RewardBoxSoundGetItem = new AudioClip("get_item", 0.3f);
			});
		}

		/// <summary>A quest box: its definition, the box sprite the player taps, its number and padlock.</summary>
		static QuestDefinition QuestBox(GameObject page, string name, Vector3 position, QuestDefinition.Definition definition)
		{
			var go = Child(page, name, position);
			var box = Child(go, "Sprite");
			Add<UISprite>(box);
			Box(box, 0.8f);
			box.tag = "QuestUIButton";
			Add<UILabel>(Child(go, "Label")).text = (definition.QuestIndex + 1).ToString();
			Add<UISprite>(Child(go, "Padlock"));
			return Add<QuestDefinition>(go, q => q.Quest = definition);
		}

		static UISprite Sprite(GameObject parent, string name, Vector3 position = default) => Add<UISprite>(Child(parent, name, position));
	}
}
