// The hacking minigame (the circuit keys of chapter 4's night), and what the minigames share: the
// comic camera whose panel passes a tap to the triggers a panel camera shows, and two log probes.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using static Play.SceneKit;

namespace Play
{
	public static class HackingScenes
	{
		public const string Scene = "MinigameHack";

		public static void Register()
		{
			SceneKit.Register(Scene, Build);
		}

		public static void Build()
		{
			Add<LevelScript>(Root("LevelScript"));
			Add<DialogSystem>(Root("DialogSystem"));
			var waypoint = AdventureTap.Comic("Panel_Hacking", out var panel);
			var camera = AdventureTap.PanelCamera("Camera_MiniGame_Hacking", panel, waypoint, new Vector3(110, 0, -20));

			var success = AdventureTap.ReturnTrigger("HackSuccess");
			var failure = AdventureTap.ReturnTrigger("HackFailure");

			var go = Root("MinigameHacking");
			var board = Child(go, "Board");
			var levels = new List<Transform>[4];
			for (int level = 0; level < 4; level++)
			{
				levels[level] = new List<Transform>();
				// The first level has three keys, so a wrong order can be tried there; the others one.
				int count = level == 0 ? 3 : 1;
				for (int k = 0; k < count; k++)
					levels[level].Add(Key(board, "Key" + (level + 1) + "_" + (k + 1), new Vector3(100 + 6 * level + 2 * k - 2 * (count - 1) / 2f, 0, 0)));
			}
			// The exit key rides with the camera, in view on every level.
			Key(camera.gameObject, "Key_Exit", new Vector3(2, -2, 5));

			Transform Spot(string name, Vector3 position) => Child(go, name, position).transform;
			var audio = Add<AudioSource>(go);
			var manager = Add<MinigameHackManager>(go, m =>
			{
				m.allKeys = new List<Transform>();
				m.level1Keys = levels[0];
				m.level2Keys = levels[1];
				m.level3Keys = levels[2];
				m.level4Keys = levels[3];
				m.colourCorrect = Color.green;
				m.colourError = Color.red;
				m.returnTriggerSuccess = success;
				m.returnTriggerFailure = failure;
				m.camStart = Spot("CamStart", new Vector3(110, 0, -20));
				m.camLevel1 = Spot("CamLevel1", new Vector3(100, 0, -8));
				m.camBTweenLevel1and2 = Spot("CamBetween1and2", new Vector3(103, 0, -12));
				m.camLevel2 = Spot("CamLevel2", new Vector3(106, 0, -8));
				m.camBTweenLevel2and3 = Spot("CamBetween2and3", new Vector3(109, 0, -12));
				m.camLevel3 = Spot("CamLevel3", new Vector3(112, 0, -8));
				m.camBTweenLevel3and4 = Spot("CamBetween3and4", new Vector3(115, 0, -12));
				m.camLevel4 = Spot("CamLevel4", new Vector3(118, 0, -8));
				m.powerPath1 = Spot("PowerPath1", Vector3.zero);
				m.powerPath2 = Spot("PowerPath2", Vector3.zero);
				m.powerPath3 = Spot("PowerPath3", Vector3.zero);
				m.powerPath4 = Spot("PowerPath4", Vector3.zero);
				m.powerCord0to1 = Spot("PowerCord0to1", Vector3.zero);
				m.powerCord1to2 = Spot("PowerCord1to2", Vector3.zero);
				m.powerCord2to3 = Spot("PowerCord2to3", Vector3.zero);
				m.powerCord3to4 = Spot("PowerCord3to4", Vector3.zero);
				m.powerCord4to5 = Spot("PowerCord4to5", Vector3.zero);
				m.minigameCamera = camera;
				m.UsedAudioSource = audio;
				m.ClickSounds = new[] { new AudioClip("click", 0.2f) };
				m.SuccessSound = new AudioClip("success", 2f);
				m.FailureSound = new AudioClip("failure", 1f);
			});

			var spots = new[] { manager.camStart, manager.camLevel1, manager.camLevel2, manager.camLevel3, manager.camLevel4 };
			Watch.Add("hack", () =>
			{
				var lit = new List<string>();
				foreach (var key in manager.allKeys)
				{
					var bulb = key.GetComponentsInChildren<ParticleSystem>(true)[0];
					if (bulb.gameObject.activeSelf) lit.Add(key.name + (bulb.startColor == Color.red ? "(error)" : ""));
				}
				string at = "moving";
				foreach (var spot in spots)
					if ((camera.transform.position - spot.position).magnitude < 0.01f) at = spot.name;
				return "lit [" + string.Join(" ", lit) + "] camera " + at;
			});
		}

		/// <summary>A key: a trigger that tells the manager it was pressed, with its bulb (a particle system, on in the scene).</summary>
		public static Transform Key(GameObject parent, string name, Vector3 localPosition)
		{
			var key = Child(parent, name, localPosition);
			Box(key);
			AdventureTap.Trigger(key);
			Add<MinigameHackInput>(key);
			Add<ParticleSystem>(Child(key, "Bulb"));
			return key.transform;
		}
	}

	/// <summary>
	/// The adventure's tap path, as small as a minigame needs: the comic camera looks at one panel (a
	/// collider filling its view) from one waypoint; a panel camera (Chapter2ExplorationCamera) turns a
	/// tap on that panel into a ray of its own and triggers the TriggerBase it hits.
	/// </summary>
	public static class AdventureTap
	{
		public static ComicWaypoint Comic(string panelName, out Collider panelCollider)
		{
			Add<ChallengeObserver>(Root("ChallengeObserver"));
			var waypoint = ComicAt("Waypoint_" + panelName);

			var panel = Root(panelName);
			panel.transform.localScale = new Vector3(10f * Screen.width / Screen.height, 10, 1);
			panelCollider = Box(panel);
			((BoxCollider)panelCollider).size = new Vector3(1, 1, 0.01f);
			return waypoint;
		}

		/// <summary>The comic camera over one waypoint and the input handler that turns taps into panel events.</summary>
		public static ComicWaypoint ComicAt(string waypointName)
		{
			// The handler puts the comic camera one orthographic size above the waypoint: at z -2, in front of the panel.
			var waypoint = Add<ComicWaypoint>(Child(Root("Waypoints"), waypointName, new Vector3(0, -5, 0)), w => w.BackupNextWaypoints = new List<ComicWaypoint>());

			var cameraGo = Root("Comic Camera", new Vector3(0, 0, -2));
			cameraGo.tag = "MainCamera";
			Add<Camera>(cameraGo, c => { c.orthographic = true; c.orthographicSize = 5; });
			Add<ComicCamera>(cameraGo, c =>
			{
				c.RightBlackPanel = Child(cameraGo, "RightBlackPanel");
				c.LeftBlackPanel = Child(cameraGo, "LeftBlackPanel");
			});

			Add<ComicInputHandler>(Root("Comic Input Handler"), h =>
			{
				h.ComicCamera = cameraGo;
				h.CurrentWaypoint = waypoint;
				h.EventCollection = new List<ComicPanelEventCollection>();
				typeof(ComicInputHandler).GetField("_waypointSets", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(h, new WaypointSet[0]);
			});
			return waypoint;
		}

		/// <summary>The camera drawing a panel, its input live at the waypoint.</summary>
		public static Camera PanelCamera(string name, Collider panel, ComicWaypoint waypoint, Vector3 position)
		{
			var go = Root(name, position);
			var camera = Add<Camera>(go, c => c.depth = 1);
			Add<Chapter2ExplorationCamera>(go, e =>
			{
				e.CameraCollider = panel;
				e.InputActiveAtWaypoints.Add(waypoint);
				e.RenderActiveAtWaypoints.Add(waypoint);
			});
			return camera;
		}

		/// <summary>A trigger as the scene saves it: no name, no lock.</summary>
		public static TriggerBase Trigger(GameObject go) => Add<TriggerBase>(go, t => t.TriggerName = string.Empty);

		/// <summary>A bare trigger the minigame fires when it ends; the probe only logs that it fired.</summary>
		public static TriggerBase ReturnTrigger(string name)
		{
			var go = Root(name);
			Add<TriggerLog>(go);
			return Trigger(go);
		}
	}

	/// <summary>Probe (not of the game): logs when the trigger it sits on fires.</summary>
	public class TriggerLog : GenericTriggerAction
	{
		public override void DoAction(TriggerBase b) => Debug.Log("[trigger] " + b.name + " fired at " + Time.time.ToString("0.00") + " s");
	}

	/// <summary>Probe (not of the game): logs a state line each time it changes, with the time.</summary>
	public class Watch : MonoBehaviour
	{
		public Func<string> Read;
		string last;

		public static void Add(string name, Func<string> read) => SceneKit.Add<Watch>(Root("Watch_" + name), w => w.Read = read);

		void LateUpdate()
		{
			string now = Read();
			if (now != last) Debug.Log("[" + name + " " + Time.time.ToString("0.00") + " s] " + now);
			last = now;
		}
	}
}
