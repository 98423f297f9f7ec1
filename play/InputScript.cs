// The input script the engine loop plays frame by frame: waits, taps on objects, keys, swipes, drags.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;

namespace Play
{
	public class InputScript
	{
		/// <summary>
		/// Whole lines, split into words, kept in file order; the first word selects the command.
		/// </summary>
		readonly List<string[]> commands = new List<string[]>();
		/// <summary>
		/// `pref` lines are held apart so ApplyPrefs can set them before any scene loads, wherever
		/// they appear in the file.
		/// </summary>
		readonly List<string[]> prefs = new List<string[]>();

		public static InputScript Parse(IEnumerable<string> lines)
		{
			var script = new InputScript();
			foreach (var raw in lines)
			{
				// Everything from the first '#' is a comment, and lines left blank after trimming
				// are skipped.
				int hash = raw.IndexOf('#');
				var line = (hash >= 0 ? raw.Substring(0, hash) : raw).Trim();
				if (line.Length == 0) continue;
				// A null separator splits on any whitespace, and runs of spaces give no empty
				// words.
				var words = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
				(words[0] == "pref" ? script.prefs : script.commands).Add(words);
			}
			return script;
		}

		/// <summary>`pref KEY VALUE` lines set PlayerPrefs before the first scene loads.</summary>
		public void ApplyPrefs()
		{
			foreach (var p in prefs)
			{
				// Words from the third on are rejoined, so a value may contain spaces. Int is
				// tried before float, so "3" is stored as an int, "0.5" as a float, and anything
				// else as a string.
				string value = string.Join(" ", p.Skip(2));
				if (int.TryParse(value, out int i)) PlayerPrefs.SetInt(p[1], i);
				else if (float.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out float f)) PlayerPrefs.SetFloat(p[1], f);
				else PlayerPrefs.SetString(p[1], value);
			}
			PlayerPrefs.Save();
		}

		public void Play()
		{
			// One frame runs before the first command.
			EngineHost.Step();
			foreach (var c in commands)
			{
				EngineHost.Log("> " + string.Join(" ", c));
				Run(c);
			}
			// After the last command, half a second more runs so its effects can play out.
			EngineHost.Run(0.5f);
		}

		static void Run(string[] c)
		{
			switch (c[0])
			{
				case "wait": EngineHost.Run(Float(c[1])); break;
				// Steps exactly N frames; zero or a negative count steps none.
				case "frames": for (int i = int.Parse(c[1]); i > 0; i--) EngineHost.Step(); break;
				case "click": Click(ScreenPointOf(Find(c[1]))); break;
				// With two numbers it taps those screen coordinates; otherwise it taps the screen
				// centre.
				case "tap": Click(c.Length > 2 ? new Vector3(Float(c[1]), Float(c[2]), 0) : new Vector3(Screen.width / 2f, Screen.height / 2f, 0)); break;
				// Key names are matched ignoring case.
				case "key": Key((KeyCode)Enum.Parse(typeof(KeyCode), c[1], true)); break;
				case "drag": Drag(ScreenPointOf(Find(c[1])), ScreenPointOf(Find(c[2]))); break;
				case "swipe": Swipe(c[1]); break;
				case "scene": EngineHost.LoadScene(c[1]); break;
				case "push": Pushwoosh.Instance.ReceivePushForHost(c[1]); break;
				default: throw new ArgumentException("unknown input command: " + c[0]);
			}
		}

		static float Float(string s) => float.Parse(s, CultureInfo.InvariantCulture);

		/// <summary>The active object whose hierarchy path ends with the given path.</summary>
		public static GameObject Find(string path)
		{
			// A "/" is prefixed to both sides so only whole names match. "/UI Root/Menu/Button"
			// ends with "/Button" but not with "/yButton". `g &&` skips destroyed objects. If
			// several objects match, the first in AllGameObjects wins.
			var found = EngineHost.AllGameObjects.FirstOrDefault(g => g && g.activeInHierarchy && ("/" + PathOf(g.transform)).EndsWith("/" + path));
			if (found == null) throw new ArgumentException("no active object at " + path);
			return found;
		}

		public static string PathOf(Transform t) => t.parent == null ? t.name : PathOf(t.parent) + "/" + t.name;

		/// <summary>Where the object shows on the screen: its collider's centre through the camera that draws its layer.</summary>
		public static Vector3 ScreenPointOf(GameObject go)
		{
			var collider = go.GetComponent<Collider>();
			Vector3 world = collider != null ? collider.bounds.center : go.transform.position;
			// Of the cameras whose culling mask includes the object's layer, the one with the
			// highest depth is used. On the UI layer (5, mask bit 32) that is the depth-10 UI
			// camera.
			var camera = Camera.allCameras.Where(cam => (cam.cullingMask & (1 << go.layer)) != 0)
				.OrderByDescending(cam => cam.depth).FirstOrDefault();
			if (camera == null) throw new ArgumentException("no camera shows " + go.name);
			return camera.WorldToScreenPoint(world);
		}

		static void Click(Vector3 point)
		{
			// Move, press and release fall in three separate frames.
			EngineHost.SetMousePosition(point);
			EngineHost.Step();
			EngineHost.SetMouseButton(0, true);
			EngineHost.Step();
			EngineHost.SetMouseButton(0, false);
			EngineHost.Step();
		}

		static void Key(KeyCode key)
		{
			EngineHost.SetKey(key, true);
			EngineHost.Step();
			EngineHost.SetKey(key, false);
			EngineHost.Step();
		}

		static void Drag(Vector3 from, Vector3 to)
		{
			EngineHost.SetMousePosition(from);
			EngineHost.SetMouseButton(0, true);
			EngineHost.Step();
			// Ten frames move a tenth of the way each, so the release comes at the destination.
			for (int i = 1; i <= 10; i++)
			{
				EngineHost.SetMousePosition(Vector3.Lerp(from, to, i / 10f));
				EngineHost.Step();
			}
			EngineHost.SetMouseButton(0, false);
			EngineHost.Step();
		}

		static void Swipe(string direction)
		{
			var centre = new Vector2(Screen.width / 2f, Screen.height / 2f);
			var delta = direction switch
			{
				"left" => new Vector2(-Screen.width * 0.3f, 0),
				"right" => new Vector2(Screen.width * 0.3f, 0),
				"up" => new Vector2(0, Screen.height * 0.3f),
				"down" => new Vector2(0, -Screen.height * 0.3f),
				_ => throw new ArgumentException("swipe left|right|up|down"),
			};
			// The swipe is centred on the screen. At width 1000 a left swipe has delta -300, so it
			// starts at x 650 and ends at x 350.
			var start = centre - delta / 2;
			const int steps = 5;
			for (int i = 0; i <= steps; i++)
			{
				// Six frames: Began, four Moved, then Ended.
				var phase = i == 0 ? TouchPhase.Began : i == steps ? TouchPhase.Ended : TouchPhase.Moved;
				var touch = new Touch { fingerId = 0, phase = phase, position = start + delta * i / steps, deltaPosition = i == 0 ? Vector2.zero : delta / steps, deltaTime = EngineHost.FrameStep, tapCount = 1 };
				EngineHost.SetTouches(touch);
				EngineHost.Step();
			}
			// Clearing the touches leaves the next frame with no finger down.
			EngineHost.SetTouches();
			EngineHost.Step();
		}
	}
}
