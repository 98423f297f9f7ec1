// Scenes of the fuse box and valve puzzles: a chapter three adventure room whose triggers (tapped through
// the comic camera, the room's panel and the room camera) send Button01..03 to the fuse box puzzle and
// count the two valves; an exit trigger sends LoadPart4 to the level script, which clears the puzzles.
using System.Collections.Generic;
using UnityEngine;
using static Play.SceneKit;

namespace Play
{
	public static class FuseboxScenes
	{
		public const string Scene = "FuseboxPuzzle";

		public static void Register()
		{
			SceneKit.Register(Scene, BuildFuseboxPuzzle);
		}

		/// <summary>What a chapter three adventure room needs to be tapped: the comic camera at waypoint wp1,
		/// the room's panel filling the comic camera's view, the room camera (Chapter2ExplorationCamera, set at
		/// roomCentre looking +Z) and the managers the triggers ask for. Returns the room camera.</summary>
		public static Chapter2ExplorationCamera AdventureRoom(out ComicWaypoint wp1, Vector3 roomCentre)
		{
			Managers.Localization();
			Managers.Party();
			Add<PlayerInventory>(Root("PlayerInventory"));
			Add<ChallengeObserver>(Root("ChallengeObserver"));
			DrippingScenes.DialogBox();

			// the comic camera sits orthographic half a screen above the waypoint (ComicInputHandler's offset)
			var comicCamera = Camera("ComicCamera");
			comicCamera.orthographic = true;
			comicCamera.orthographicSize = 5f;
			comicCamera.transform.position = new Vector3(0, 0, -2);
			var comic = Add<ComicCamera>(comicCamera.gameObject, c =>
			{
				c.RightBlackPanel = Child(comicCamera.gameObject, "RightBlackPanel");
				c.LeftBlackPanel = Child(comicCamera.gameObject, "LeftBlackPanel");
				c.ShakeObject = comicCamera.gameObject;
			});

			var waypoints = Root("Waypoints");
			var wp = Add<ComicWaypoint>(Child(waypoints, "wp1", new Vector3(0, -5, 0)));
			wp.MovementCurve = AnimationCurve.Linear(0, 0, 1, 1);
			wp1 = wp;
			Add<ComicInputHandler>(Root("ComicInputHandler"), h =>
			{
				h.ComicCamera = comicCamera.gameObject;
				h.CurrentWaypoint = wp;
			});

			// the panel the room renders on, filling the comic camera's view
			var panel = Root("Panel_Room_1", new Vector3(0, 0, 0));
			panel.transform.localScale = new Vector3(10f * Screen.width / Screen.height, 10f, 0.1f);
			var panelCollider = Box(panel);

			var roomCamera = Root("Camera_Room_1", roomCentre + new Vector3(0, 0, -10));
			var cam = Add<Camera>(roomCamera, c => c.depth = 1);
			return Add<Chapter2ExplorationCamera>(roomCamera, e =>
			{
				e.CameraCollider = panelCollider;
				e.RenderActiveAtWaypoints.Add(wp);
				e.InputActiveAtWaypoints.Add(wp);
			});
		}

		/// <summary>A trigger in the room: a box the room camera's ray hits.</summary>
		public static TriggerBase Trigger(GameObject parent, string name, Vector3 position)
		{
			var go = Child(parent, name, position);
			Box(go);
			return Add<TriggerBase>(go);
		}

		public static void BuildFuseboxPuzzle()
		{
			var centre = new Vector3(100, 0, 0);
			AdventureRoom(out _, centre);
			var level = Root("LevelScript");
			Add<LevelScript_Chapter3_AdventureMode>(level);
			Add<SceneSaveState>(Root("SceneSaveState"));
			Add<TutorialEntryDatabase>(Root("TutorialEntryDatabase"));

			var room = Root("Room_1", centre);
			var box = Child(room, "FuseboxPuzzle", new Vector3(0, 3, 0));
			var screen = Child(box, "ComputerScreen");
			var screenRenderer = Add<MeshRenderer>(screen);
			screenRenderer.material = new Material(Shader.Find("Standard"));
			var puzzle = Add<FuseboxPuzzle>(box, p =>
			{
				p.Light01 = Light(box, "Light01");
				p.Light02 = Light(box, "Light02");
				p.Light03 = Light(box, "Light03");
				p.ComputerScreen = screenRenderer;
			});
			for (int i = 1; i <= 3; i++)
			{
				var button = Trigger(room, "Button0" + i, new Vector3(-3 + 2 * (i - 1), 1, 0));
				Add<TriggerActionSendMessage>(button.gameObject, a => { a.Target = box; a.Message = "Button0" + i; });
			}

			// the two valves: at two, the slime flow stops and the final objects show
			var final = Inactive(room, "ValvesFinalActive");
			var flow = Child(room, "SlimeFlow");
			foreach (var (name, x) in new[] { ("A", -2f), ("B", 2f) })
			{
				var valve = Trigger(room, "Valve" + name, new Vector3(x, -2, 0));
				Add<TriggerActionValvesConditions>(valve.gameObject, v =>
				{
					v.ValveName = name;
					v.FinalActive = final;
					v.DesactivedIfTwoValves = new List<GameObject> { flow };
				});
			}

			// the way out of the adventure part: the level script's LoadPart4
			var exit = Trigger(room, "ExitToPart4", new Vector3(4, -4, 0));
			Add<TriggerActionSendMessage>(exit.gameObject, a => { a.Target = level; a.Message = "LoadPart4"; });

			// the lights (on or off), the screen's colour, and the game's puzzle and valve state
			Watch.Add("fusebox", () =>
			{
				var color = screenRenderer.material.color;
				string lights = "";
				foreach (var light in new[] { puzzle.Light01, puzzle.Light02, puzzle.Light03 }) lights += light.Enabled ? " on" : " off";
				return "lights" + lights + ", screen " + (color == Color.red ? "red" : color == Color.green ? "green" : color.ToString()) + ", Completed " + puzzle.Completed + ", ValvesUsed " + TriggerActionValvesConditions.ValvesUsed;
			});
		}

		static FuseBoxPuzzleLight Light(GameObject box, string name)
		{
			var go = Child(box, name);
			return Add<FuseBoxPuzzleLight>(go, l =>
			{
				l.LightRed = Child(go, "Red");
				l.LightGreen = Child(go, "Green");
			});
		}
	}
}
