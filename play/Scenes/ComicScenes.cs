// Scenes of the comic job, and the pieces every comic chapter scene is made of: the comic camera,
// the level's managers, waypoints chained by Next, and the panel event collections at them.
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using static Play.SceneKit;

namespace Play
{
	public static class ComicScenes
	{
		/// <summary>Waypoints are this far apart, one panel under the other.</summary>
		public const float PanelSpacing = 12f;

		public static void Register()
		{
			SceneKit.Register("Chapter2_Scene3-1", BuildChapter2Scene3_1);
		}

		/// <summary>The smallest chapter scene: a glide to a speech bubble, a choice, and the move to the next scene.</summary>
		public static void BuildChapter2Scene3_1()
		{
			Add<LevelScript_Chapter2_Scene3_1>(Root("LevelScript"));
			var waypoints = Chapter(4);
			Bubble(Collection(waypoints[1]), "Bubble", "The crystals hum in the dark.");
			Choices(Collection(waypoints[2]), ("Warrior", Trait.TraitType.WARRIOR), ("Pacifist", Trait.TraitType.PACIFIST));
			CustomCode(Collection(waypoints[3]), "LoadNextPart");
		}

		/// <summary>What every comic scene holds beside its level script: the party (Nate), the inventory,
		/// the sound manager, the comic camera and the input handler on a chain of waypoints.</summary>
		public static ComicWaypoint[] Chapter(int waypointCount)
		{
			NateTeam();
			Add<PlayerInventory>(Root("PlayerInventory"));
			Sound();
			var waypoints = Waypoints(waypointCount);
			var camera = ComicCamera(waypoints[0]);
			var input = Root("ComicInputHandler");
			Add<ComicInputHandler>(input, h =>
			{
				h.ComicCamera = camera.gameObject;
				h.CurrentWaypoint = waypoints[0];
				var set = new WaypointSet();
				SetField(set, "_topWP", waypoints[0]);
				SetField(set, "_botWP", waypoints[waypoints.Length - 1]);
				SetField(h, "_waypointSets", new[] { set });
			});
			return waypoints;
		}

		/// <summary>The party of a chapter two scene: Nate with his WARRIOR and PACIFIST traits at 0.</summary>
		public static PlayerTeam NateTeam()
		{
			var go = Root("PlayerTeam");
			var team = Add<PlayerTeam>(go);
			Managers.Hero(go, "Nate", false);
			return team;
		}

		/// <summary>The sound manager with its "TEXT" manager (speech bubbles type through it) and the typing clip.</summary>
		public static SoundManager Sound()
		{
			var go = Root("SoundManager");
			var text = Child(go, "TEXT");
			Add<AudioSource>(text);
			Add<SoundClipManager>(text);
			return Add<SoundManager>(go, s => s.Clips.Add(new AudioClip("text_loop", 0.1f)));
		}

		/// <summary>Waypoints one panel under the other, each moving to the next over one second.</summary>
		public static ComicWaypoint[] Waypoints(int count)
		{
			var root = Root("Panels");
			var waypoints = new ComicWaypoint[count];
			for (int i = count - 1; i >= 0; i--)
			{
				var panel = Child(root, "Panel_" + (i + 1), new Vector3(0, -PanelSpacing * i, 0));
				int next = i + 1;
				waypoints[i] = Add<ComicWaypoint>(Child(panel, "Waypoint_" + (i + 1)), w =>
				{
					w.MovementCurve = new AnimationCurve(new Keyframe(0, 0), new Keyframe(1, 1));
					if (next < count) w.Next = waypoints[next];
				});
			}
			return waypoints;
		}

		/// <summary>The comic camera over the first waypoint: orthographic (its half height is the offset over a
		/// waypoint), its black side panels, and NGUI's event camera for the buttons in the panels.</summary>
		public static Camera ComicCamera(ComicWaypoint first)
		{
			var cam = Camera();
			cam.orthographic = true;
			var go = cam.gameObject;
			go.transform.position = first.transform.position + Vector3.up * cam.orthographicSize + Vector3.back * 2;
			Add<ComicCamera>(go, c =>
			{
				c.RightBlackPanel = Child(go, "RightBlackPanel");
				c.LeftBlackPanel = Child(go, "LeftBlackPanel");
				c.ShakeObject = go;
			});
			Add<UICamera>(go);
			return cam;
		}

		/// <summary>The event collection of a waypoint, in its panel.</summary>
		public static ComicPanelEventCollection Collection(ComicWaypoint waypoint)
		{
			var go = Child(waypoint.transform.parent.gameObject, "Comic Event - " + waypoint.name);
			return Add<ComicPanelEventCollection>(go, c => c.Waypoint = waypoint);
		}

		/// <summary>A speech bubble that types its text when the camera arrives.</summary>
		public static SpeechBubbleEvent Bubble(ComicPanelEventCollection collection, string name, string text)
		{
			var go = Child(collection.gameObject, name, new Vector3(0, 6, 0));
			Add<UIPanel>(go);
			var label = Add<UILabel>(Child(go, "Label"), l => l.text = text);
			return Add<SpeechBubbleEvent>(go, b => { b.TextLabel = label; b.ExecuteOnArrival = true; });
		}

		/// <summary>A choice shown on arrival: one button a trait, side by side in the panel's view.</summary>
		public static ComicEventChoices Choices(ComicPanelEventCollection collection, params (string name, Trait.TraitType trait)[] buttons)
		{
			var go = Child(collection.gameObject, "Choices");
			var panel = Add<UIPanel>(Child(go, "ChoicePanel"), p => p.alpha = 0);
			var list = new List<ComicChoiceButton>();
			for (int i = 0; i < buttons.Length; i++)
			{
				var button = Child(panel.gameObject, buttons[i].name, new Vector3(-3 + 6f * i / Mathf.Max(1, buttons.Length - 1), PanelSpacing / 2 - 1, 0));
				Box(button, 1.5f);
				var trait = buttons[i].trait;
				list.Add(Add<ComicChoiceButton>(button, b => b.GiveTraits = trait));
			}
			return Add<ComicEventChoices>(go, c => { c.Buttons = list; c.PanelsToFade.Add(panel); c.ExecuteOnArrival = true; });
		}

		/// <summary>A tap at the waypoint sends the method name to the level script.</summary>
		public static CustomCodeEvent CustomCode(ComicPanelEventCollection collection, string method)
		{
			return Add<CustomCodeEvent>(Child(collection.gameObject, "Custom Code - " + method), e => e.MethodName = method);
		}

		/// <summary>Sets a private serialized field, as the scene file does.</summary>
		public static void SetField(object target, string field, object value)
		{
			var type = target.GetType();
			FieldInfo info = null;
			for (; info == null && type != null; type = type.BaseType)
				info = type.GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			info.SetValue(target, value);
		}
	}
}
