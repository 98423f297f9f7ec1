// The fishing minigame of chapter 4's night: Nate fishes scrap next to the sleeping guard, timing
// clicks on a moving marker.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using static Play.SceneKit;

namespace Play
{
	/// <summary>
	/// Builds the fishing minigame room and registers its build under the scene name.
	/// </summary>
	public static class FishingScenes
	{
		public const string Scene = "MinigameFish";

		public static void Register()
		{
			SceneKit.Register(Scene, Build);
		}

		/// <summary>
		/// Lays out the shared scene objects first (camera, level script, dialog system, tutorial
		/// box, scrap counter), then the minigame root whose children the manager is wired to.
		/// </summary>
		public static void Build()
		{
			Camera();
			Add<LevelScript>(Root("LevelScript"));
			Add<DialogSystem>(Root("DialogSystem"));
			TutorialBox();
			ScrapCounter();

			var go = Root("MinigameFishing");
			var audio = Add<AudioSource>(go);
			var nate = Animated(go, "Nate", new Vector3(0, 0, 0), ("Fishing idle", 1f), ("Fishing (throw)", 1f), ("Fishing (retreave line)", 1f));
			var guard = Animated(go, "Guard", new Vector3(-5, 0, 0), ("ss_Sleeping", 2f), ("ss_Wakeup", 1f), ("b_idle (battle)", 1f));
			var parrot = Animated(go, "Parrot", new Vector3(6, 5, 0), ("flying", 0.5f), ("land", 0.5f), ("idle", 1f), ("screek", 0.5f));
			var cork = Child(go, "Cork");
			Add<Rigidbody>(cork);
			Add<MeshRenderer>(cork).material = Blank();
			var plusOne = Inactive(go, "PlusOne");
			Add<MeshRenderer>(plusOne).material = Blank();
			var scrapList = new List<GameObject>();
			// Seven scrap pieces start hidden, 0.3 apart along x: Scrap1 sits at x 5 and Scrap7 at
			// x 6.8.
			for (int i = 0; i < 7; i++)
			{
				var scrap = Inactive(go, "Scrap" + (i + 1));
				scrap.transform.position = new Vector3(5 + 0.3f * i, -0.5f, 0);
				Add<MeshRenderer>(scrap).material = Blank();
				scrapList.Add(scrap);
			}

			var ui = Child(go, "MinigameUI");
			var horizontal = Child(ui, "HorizontalBoard");
			var vertical = Child(ui, "VerticalBoard");

			// The parrot's Animation is read straight off the parrot object because Animated puts
			// the component on that object itself, not on a child.
			var manager = Add<MinigameFishManager>(go, m =>
			{
				m.UsedAudioSource = audio;
				m.ThrowingOutSound = new AudioClip("throwing out", 0.5f);
				m.ReelingInSound = new AudioClip("reeling in", 0.5f);
				m.ParotSqueakSound = new AudioClip("parrot squeak", 0.5f);
				m.GuardSnoringSound = new AudioClip("guard snoring", 3f);
				m.HuhSound = new AudioClip("huh", 0.5f);
				// The Zzz particles hang under the guard, so they move with him.
				m.ZzzParticleSystem = Child(guard, "Zzz");
				Add<ParticleSystem>(m.ZzzParticleSystem);
				m.horizontalBoard = horizontal;
				m.verticalBoard = vertical;
				// The game starts on the horizontal board, and the watch below reads this
				// orientation to pick which marker to report.
				m.orientation = MinigameFishManager.minigameOrient.horizontal;
				m.HorizontalBall = Ball(horizontal, "HorizontalBall");
				m.VerticalBall = Ball(vertical, "VerticalBall");
				m.guardObject = guard;
				m.parrotObject = parrot;
				m.parrotAnim = parrot.GetComponent<Animation>();
				m.parrotSpeed = 4;
				m.parrotWaypoint = Child(go, "ParrotWaypoint", new Vector3(4, 3.5f, 0)).transform;
				m.parrotStartPosition = Child(go, "ParrotStart", new Vector3(6, 5, 0)).transform;
				m.nateObject = nate;
				m.corkObject = cork;
				m.corkSpeed = 1;
				m.guardTarget = Child(go, "GuardTarget", new Vector3(-4, 0, 0)).transform;
				m.scrapTarget = Child(go, "ScrapTarget", new Vector3(5, 0, 0)).transform;
				m.parrotTarget = Child(go, "ParrotTarget", new Vector3(4, 3, 0)).transform;
				m.fishingRodTip = Child(nate, "RodTip", new Vector3(1, 1, 0)).transform;
				m.scrapList = scrapList;
				m.plusOne = plusOne;
				// The intro and won/lost return triggers are fetched by name rather than built
				// here.
				m.IntroDialog = AdventureTap.ReturnTrigger("IntroDialog");
				m.IntroFirstTimeDialog = AdventureTap.ReturnTrigger("IntroFirstTimeDialog");
				m.returnTriggerWon = AdventureTap.ReturnTrigger("FishWon");
				m.returnTriggerLost = AdventureTap.ReturnTrigger("FishLost");
				// The minigame camera is created inactive, and only its transform goes to the
				// manager.
				var cam = Inactive(go, "MinigameCamera");
				Add<Camera>(cam);
				m.cam = cam.transform;
			});

			// The zone the live marker is in (the manager's own bounds), and the game's public state.
			Watch.Add("fish", () =>
			{
				// A destroyed Unity object tests false, so this check also catches a manager
				// removed with its scene.
				if (!manager) return "the minigame is gone";
				// The horizontal x value picks the zone: at 90 it is Bird, at -90 Guard, at 0 Cog.
				// On the vertical board, a y of 1.5 or more is Rod and anything lower is Failure.
				string zone = manager.orientation == MinigameFishManager.minigameOrient.horizontal
					? (manager.HorizontalBall.rectTransform.anchoredPosition.x >= 84 ? "Bird" : manager.HorizontalBall.rectTransform.anchoredPosition.x <= -84 ? "Guard" : "Cog")
					: (manager.VerticalBall.rectTransform.anchoredPosition.y >= 1.5f ? "Rod" : "Failure");
				// The cork's MeshRenderer, added above, is the Renderer read here. It counts as at
				// the scrap when it is closer than 0.5 units to the scrap target.
				string at = !manager.corkObject.GetComponent<Renderer>().enabled ? "hidden" : (manager.corkObject.transform.position - manager.scrapTarget.position).magnitude < 0.5f ? "at the scrap" : "flying";
				return manager.gameState + " " + manager.orientation + " marker in " + zone + ", cork " + at + ", level " + manager.horiLevelNumber + ", awareness " + manager.guardAwareness;
			});
		}

		/// <summary>
		/// Each call makes a new material, so no two objects share one.
		/// </summary>
		static Material Blank() => new Material(Shader.Find("Unlit/Transparent"));

		/// <summary>
		/// Each clip is added under its own name with the given length, so the manager can play it
		/// by that name.
		/// </summary>
		static GameObject Animated(GameObject parent, string name, Vector3 position, params (string name, float length)[] clips)
		{
			var go = Child(parent, name, position);
			var animation = Add<Animation>(go);
			foreach (var (clip, length) in clips)
				animation.AddClip(Clip(clip, length), clip);
			return go;
		}

		/// <summary>
		/// The watch reads this image's anchored position to find the marker's zone.
		/// </summary>
		static Image Ball(GameObject board, string name)
		{
			var go = Child(board, name);
			go.AddComponent<RectTransform>();
			return Add<Image>(go);
		}

		/// <summary>The tutorial box, closed.</summary>
		public static TutorialBox TutorialBox()
		{
			var go = Root("TutorialBox");
			// The panel sits on the box's own object.
			return Add<TutorialBox>(go, t => t.Panel = Add<UIPanel>(go));
		}

		/// <summary>The scrap counter; its label shows once scrap is first set.</summary>
		public static Scrap ScrapCounter()
		{
			var go = Root("Scrap");
			var gui = Inactive(go, "ScrapAmount");
			return Add<Scrap>(go, s =>
			{
				s.ScrapAmountGUIElement = gui;
				s.ScrapLabel = Add<UILabel>(Child(gui, "ScrapLabel"));
			});
		}
	}
}
