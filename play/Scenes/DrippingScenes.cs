// The dripping slime ramps minigame of chapter three's adventure mode (the game plays it inside the
// adventure scene; here it is its own room): the start trigger, the handler's start sequence, the bottom
// Nate and Tlob walking to the ramps, three ramps of a ramp Nate walked by taps through the room camera,
// slimes dropping from spawners, and the valve placed at the end.
using System.Collections.Generic;
using UnityEngine;
using static Play.SceneKit;

namespace Play
{
	public static class DrippingScenes
	{
		public const string Scene = "Ch3_DrippingMiniGame";
		public const string Valve = "C3_DrippingMiniGame_Valve";
		const string SlimePrefab = "Play/Ch3_DrippingMiniGame_Slime";
		const string HealPrefab = "Play/Ch3_DrippingMiniGame_HealParticles";
		const string DamageTextPrefab = "Play/Ch3_DrippingMiniGame_DamageText";

		public static void Register()
		{
			SceneKit.Register(Scene, BuildDrippingMiniGame);
			EngineHost.RegisterPrefab(SlimePrefab, Slime);
			EngineHost.RegisterPrefab(HealPrefab, () => new GameObject("HealParticles"));
			EngineHost.RegisterPrefab(DamageTextPrefab, DamageText);
		}

		/// <summary>A slime: falls, slides off the ramp, hurts the ramp Nate on contact. Its body is not kinematic:
		/// the engine sends collision messages only where one body of the pair is not.</summary>
		static GameObject Slime()
		{
			var go = new GameObject("Slime");
			var body = go.AddComponent<Rigidbody>();
			body.useGravity = false;
			go.AddComponent<BoxCollider>().size = Vector3.one * 0.5f;
			var enemy = go.AddComponent<Ch3_DrippingMiniGame_DropEnemy>();
			enemy.Speed = 3f;
			enemy.Damage = 34;
			enemy.TimeToLive = 1f;
			var model = new GameObject("Model");
			model.transform.SetParent(go.transform, false);
			var animation = model.AddComponent<Animation>();
			foreach (var clip in new[] { "Landing", "Gliding", "Falling" })
				animation.AddClip(Clip(clip, 0.5f), clip);
			return go;
		}

		static GameObject DamageText()
		{
			var go = new GameObject("DamageText");
			var text = go.AddComponent<DamageText>();
			text.Anchor = go.AddComponent<UIAnchor>();
			var label = new GameObject("Label");
			label.transform.SetParent(go.transform, false);
			text.Text = label.AddComponent<UILabel>();
			return go;
		}

		/// <summary>The dialog box: its label, background, portraits and speech markers, and the collider a tap hits.</summary>
		public static DialogSystem DialogBox()
		{
			var go = Root("DialogSystem");
			Box(go);
			go.GetComponent<BoxCollider>().enabled = false;
			return Add<DialogSystem>(go, d =>
			{
				d.TextLabel = Add<UILabel>(Child(go, "Text"));
				d.Background = Add<UISprite>(Child(go, "Background"));
				d.TalkerLeft = Add<UI2DSprite>(Child(go, "TalkerLeft"));
				d.TalkerRight = Add<UI2DSprite>(Child(go, "TalkerRight"));
				d.SpeechMarkerLeft = Add<UISprite>(Child(go, "SpeechMarkerLeft"));
				d.SpeechMarkerRight = Add<UISprite>(Child(go, "SpeechMarkerRight"));
			});
		}

		/// <summary>The sound managers by name, with the clips the scene plays.</summary>
		public static SoundManager Sounds(string[] managers, params string[] clips)
		{
			var go = Root("SoundManager");
			var sounds = Add<SoundManager>(go);
			foreach (var name in managers)
			{
				var child = Child(go, name);
				Add<AudioSource>(child);
				Add<SoundClipManager>(child);
			}
			foreach (var clip in clips) sounds.Clips.Add(new AudioClip(clip, 1f));
			return sounds;
		}

		/// <summary>A trigger no tap reaches, that shows a one-line dialog when the game triggers it.</summary>
		static TriggerBase Dialog(GameObject parent, string name, string text)
		{
			var go = Child(parent, name);
			var trigger = Add<TriggerBase>(go);
			Add<TriggerActionDisplayDialog>(go, a => a.DialogEntries.Add(new TriggerActionDisplayDialog.DialogEntry { Text = text, SpeakerIcon = "" }));
			return trigger;
		}

		static Animation Model(GameObject parent, params string[] clips)
		{
			var animation = Add<Animation>(Child(parent, "Model"));
			foreach (var clip in clips) animation.AddClip(Clip(clip, 0.5f), clip);
			return animation;
		}

		/// <summary>A body the physics step moves by script (a NavMeshAgent or the ramp controller).</summary>
		static void Body(GameObject go, float size)
		{
			Box(go, size);
			Add<Rigidbody>(go, b => { b.useGravity = false; b.isKinematic = true; });
		}

		public static void BuildDrippingMiniGame()
		{
			var centre = new Vector3(200, 0, 0);
			var room = FuseboxScenes.AdventureRoom(out var wp1, centre);
			room.transform.position = centre + new Vector3(0, 0, -14);
			var roomCamera = room.GetComponent<Camera>();
			Add<GetCurrentRoomCamera>(room.gameObject);
			Add<LevelScript_Chapter3_AdventureMode>(Root("LevelScript"));
			Sounds(new[] { "SPELL", "TEXT", "UI" }, "tlob_Heal", "text_loop", "adv_mode_panel_slide_forward", "adv_mode_panel_slide_back");
			Add<DamageTextHandler>(Root("DamageTextHandler"), h => h.DamageTextPrefab = Resources.Load<GameObject>(DamageTextPrefab).GetComponent<DamageText>());

			// the health bar
			var bar = Root("HealthBar");
			Add<MiniGameHealthBar>(bar, h =>
			{
				h.Panel = Add<UIPanel>(bar);
				h.HealthBar = Add<UISprite>(Child(bar, "Bar"));
				h.Name = Add<UILabel>(Child(bar, "Name"));
				h.CurHealth = Add<UILabel>(Child(bar, "CurHealth"));
				h.MaxHealth = Add<UILabel>(Child(bar, "MaxHealth"));
			});

			// the cameras the sequence tweens: 16_01 is the room camera (its tweens keep it in place), 16_03 shows the fake ramp
			var tweenGo = Root("CameraTween");
			var cam2 = Add<Camera>(Child(tweenGo, "Camera_16_02", centre + new Vector3(10, 0, -14)), c => { c.enabled = false; c.depth = -5; });
			var cam3 = Add<Camera>(Child(tweenGo, "Camera_16_03", centre + new Vector3(-10, 0, -14)), c => { c.enabled = false; c.depth = -5; });
			Add<Ch3_DrippingMiniGame_CameraTween>(tweenGo, t =>
			{
				t.Camera_16_01 = roomCamera;
				t.Camera_16_02 = cam2;
				t.Camera_16_03 = cam3;
				t.Cam01_TweenTo = room.transform.localPosition;
				t.Cam03_TweenTo = cam3.transform.localPosition;
				t.Cam01_ZoomedOut = room.transform.localPosition + new Vector3(0, 0, -4);
			});

			var level = Root("Room_16", centre);
			var dialogs = Root("Dialogs");

			// three ramps, one above the other; each has its waypoint on the room camera (ramp 0's is the base), its
			// controller (the tap surface), the walk surface, the ramp Nate and spawners; each end moves to the next waypoint
			var waypoints = new List<ComicWaypoint> { wp1 };
			for (int i = 1; i < 3; i++)
			{
				var wp = Add<ComicWaypoint>(Child(wp1.transform.parent.gameObject, "wp_Ramp" + i, wp1.transform.localPosition));
				room.RenderActiveAtWaypoints.Add(wp);
				room.InputActiveAtWaypoints.Add(wp);
				waypoints.Add(wp);
			}
			var ramps = new List<RampLevel>();
			var final = Inactive(level, "ValvePlaced");
			Ch3_DrippingMiniGame_GameCompleted completed = null;
			for (int i = 0; i < 3; i++)
			{
				var ramp = Child(level, "Ramp" + i, new Vector3(0, -4 + 3 * i, 0));
				var walk = Child(ramp, "WalkCollider", new Vector3(0, -0.25f, 0));
				Box(walk).size = new Vector3(10, 0.5f, 2);
				var nate = Child(ramp, "Nate_Ramp", new Vector3(-4, 0.5f, 0));
				Body(nate, 0.8f);
				var nateModel = Model(nate, "Run", "Idle", "LightHit");
				Add<UpdatedCombatChallengeEntity_Nate>(nate);
				nate.SetActive(i == 0);
				var controller = Child(ramp, "Controller", new Vector3(0, 1.25f, 0.1f));
				Box(controller).size = new Vector3(10, 2.5f, 0.2f);
				var cc = Add<Ch3_DrippingMiniGame_CharController>(controller, c =>
				{
					c.MovingEntity = nate;
					c.PlayAnimationOn = nateModel;
					c.AnimationName = "Run";
					c.EndAnimation = "Idle";
					c.Speed = 6f;
					c.AbleToWalk = false;
				});
				Add<Ch3_DrippingMiniGame_WalkColliders>(controller, w =>
				{
					w.CameraCollider = room.CameraCollider;
					w.CurrentCamera = roomCamera;
					w.ThisWaypoint = waypoints[i];
				});
				var spawners = new List<Ch3_DrippingMiniGame_SpawnHandler>();
				// the drops are staggered: the second spawner starts late
				foreach (var (x, delay) in new[] { (-1f, 0.5f), (2f, 20f) })
				{
					spawners.Add(Add<Ch3_DrippingMiniGame_SpawnHandler>(Child(ramp, "Spawner", new Vector3(x, 2f, 0)), s =>
					{
						s.ObjectToSpawn = Resources.Load<GameObject>(SlimePrefab);
						s.RateOfSpawn = 3f;
						s.SecondsBeforeStart = delay;
					}));
				}
				var oldObject = Child(ramp, "OldRamp");
				var level_ = new RampLevel { CharController = cc, NateObject = nate, SpawnHandlers = spawners, OldObjects = new List<GameObject> { oldObject } };
				var end = Child(ramp, i < 2 ? "NextWaypoint" : "GameCompleted", new Vector3(4, 1, 0));
				Box(end).size = new Vector3(1, 2, 3);
				end.GetComponent<BoxCollider>().isTrigger = true;
				Add<TriggerBase>(end);
				level_.NextWaypointTrigger = Add<Ch3_DrippingMiniGame_NextWaypoint>(end, n => n.CC = cc);
				if (i < 2)
					Add<TriggerActionMoveAndOpenRooms>(end, m => m.Waypoint = waypoints[i + 1]);
				else
				{
					// a tap on the end sends PlaceValve
					Add<TriggerActionSendMessage>(end, a => { a.Target = end; a.Message = "PlaceValve"; });
					completed = Add<Ch3_DrippingMiniGame_GameCompleted>(end, g => { g.CC = cc; g.ActivateWhenComplete.Add(final); });
				}
				ramps.Add(level_);
			}

			// the valve lies on the top ramp
			var valve = FuseboxScenes.Trigger(ramps[2].NateObject.transform.parent.gameObject, "Valve", new Vector3(1, 2.5f, -0.5f));
			valve.OneTimeUse = true;

			// the bottom Nate and Tlob walk to the ramps
			var bottom = Child(level, "Bottom", new Vector3(0, -6, 0));
			var handlerGo = Root("Ch3_DrippingMiniGame_GameHandler");
			var nateBottom = Walker(bottom, "Nate", new Vector3(0, 0, 0), new Vector3(-2, 0, 0), new Vector3(-4, 1, 0));
			var tlobBottom = Walker(bottom, "Tlob", new Vector3(1.5f, 0, 0), new Vector3(-1, 0, 0));
			Add<UpdatedCombatChallengeEntity>(tlobBottom);

			var handler = Add<Ch3_DrippingMiniGame_GameHandler>(handlerGo, h =>
			{
				h.Ramps = ramps;
				h.NateBottomObj = nateBottom;
				h.TlobBottomObj = tlobBottom;
				h.BaseWaypoint = wp1;
				h.HealParticles = Resources.Load<GameObject>(HealPrefab);
				h.HealthBar = bar.GetComponent<MiniGameHealthBar>();
				h.StartDialog1 = Dialog(dialogs, "StartDialog1", "Slime drips from the ceiling. Get Nate up the ramps!");
				h.StartDialog2 = Dialog(dialogs, "StartDialog2", "Tap where Nate should walk, and keep clear of the drops.");
				h.StartDialog3 = Dialog(dialogs, "StartDialog3", "We have the valve. Up we go!");
				h.StartDialog3Valve = Dialog(dialogs, "StartDialog3Valve", "The valve is up on the top ramp. Bring it to the pipe.");
				h.ValveTrigger = Add<TriggerBase>(Child(dialogs, "ValveTrigger"));
				h.ValveDialog = Dialog(dialogs, "ValveDialog", "A valve!");
				h.ReviveDialog = Dialog(dialogs, "ReviveDialog", "Nate! Hold on, I'll heal you!");
				h.WellDoneDialog = Dialog(dialogs, "WellDoneDialog", "Well done! The slime stops dripping.");
			});
			// the handler's own trigger moves the view back to the base waypoint on a restart
			Add<TriggerBase>(handlerGo);
			Add<TriggerActionMoveAndOpenRooms>(handlerGo);

			// picking up the valve gives the quest item and tells the handler
			Add<TriggerActionMessageGiveItem>(valve.gameObject, g =>
			{
				g.MessageDelay = 0;
				g.Items.Add(new TriggerActionMessageGiveItem.GiveItemData { Type = TriggerActionMessageGiveItem.ItemType.NAMED_QUEST_ITEM, CustomItem = Valve, Count = 1 });
			});
			Add<TriggerActionSendMessage>(valve.gameObject, a => { a.Target = handlerGo; a.Message = "PickupValve"; });

			// the scene's trigger that starts it all
			var start = FuseboxScenes.Trigger(bottom, "StartMiniGame", new Vector3(4, 0, 0));
			start.OneTimeUse = true;
			Add<TriggerActionSendMessage>(start.gameObject, a => { a.Target = handlerGo; a.Message = "DisplayStartDialog"; });

			// the current ramp and where its Nate stands (or that he walks)
			Watch.Add("ramps", () =>
			{
				var ramp = ramps[handler.CurrentRamp];
				return "ramp " + handler.CurrentRamp + ", Nate " + (!ramp.NateObject.activeSelf ? "hidden" : ramp.CharController.Running ? "walking" : "at x " + ramp.NateObject.transform.position.x.ToString("0.0"));
			});
		}

		/// <summary>A bottom character: a NavMeshAgent walking its waypoint triggers.</summary>
		static GameObject Walker(GameObject parent, string name, Vector3 at, params Vector3[] path)
		{
			var go = Child(parent, name, at);
			Body(go, 0.8f);
			var animation = Model(go, "Run", "Idle", "SpellCure");
			Add<NavMeshAgent>(go, a => { a.enabled = false; a.speed = 3f; });
			var waypoints = new List<Transform>();
			for (int i = 0; i < path.Length; i++)
			{
				var wp = Child(parent, name + "_Waypoint" + i, path[i]);
				Box(wp, 0.3f).isTrigger = true;
				waypoints.Add(wp.transform);
			}
			Add<Ch3_DrippingMiniGame_MoveToWaypoint>(go, m =>
			{
				m.waypoints = waypoints.ToArray();
				m.PlayAnimationOn = animation;
				m.AnimationName = "Run";
				m.EndAnimation = "Idle";
			});
			return go;
		}
	}
}
