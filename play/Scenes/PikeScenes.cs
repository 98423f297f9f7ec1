// The scrap-hooking minigame of chapter 4's night: once the cart worker has fished and walked out,
// Nate takes his hook to the river and hooks the trash that drifts by.
using System.Collections.Generic;
using UnityEngine;
using static Play.SceneKit;

namespace Play
{
	public static class PikeScenes
	{
		/// <summary>
		/// The name the scene is registered under in Register.
		/// </summary>
		public const string Scene = "MinigamePike";
		const string TrashPrefab = "Minigames/PikeTrash";

		public static void Register()
		{
			SceneKit.Register(Scene, Build);
			EngineHost.RegisterPrefab(TrashPrefab, Trash);
		}

		/// <summary>A piece of trash: it drifts to the target; the hook catches what is tagged "Finish".</summary>
		static GameObject Trash()
		{
			var go = new GameObject("Trash");
			go.tag = "Finish";
			// Kinematic with no gravity, the trash moves only as its behaviour moves it. The
			// Rigidbody also lets Unity report its trigger contacts with the hook zone and the
			// target.
			Add<Rigidbody>(go, r => { r.isKinematic = true; r.useGravity = false; });
			Box(go, 0.5f);
			Add<MinigamePikeTrashBehaviour>(go);
			return go;
		}

		public static void Build()
		{
			Add<LevelScript>(Root("LevelScript"));
			Add<DialogSystem>(Root("DialogSystem"));
			Add<SoundManager>(Root("SoundManager"), s => { s.managers = new List<SoundClipManager>(); s.Clips = new List<AudioClip>(); });
			Managers.Party();
			Add<PlayerInventory>(Root("PlayerInventory"), p => p.questItems = new List<NamedQuestItem>());
			Add<TutorialEntryDatabase>(Root("TutorialEntryDatabase"));
			// Empty arrays, not null ones: this scene saves no objects, trigger trees or
			// animations.
			Add<SceneSaveState>(Root("SceneSaveState"), s =>
			{
				s.GameObjectsToSaveState = new GameObject[0];
				s.TriggerTreesToSaveState = new TriggerBase[0];
				s.AnimationsToSaveState = new Animation[0];
			});
			FishingScenes.ScrapCounter();
			var waypoint = AdventureTap.Comic("Panel_Mine", out var panel);
			// The camera sits at x 104, over the hook zone and fishing spot, 10 units back on z.
			AdventureTap.PanelCamera("Camera_Mine", panel, waypoint, new Vector3(104, 0, -10));

			var river = Root("River");
			var nate = Child(river, "Nate", new Vector3(101, 0, 0));
			Animated(nate, ("Idle", 1f, true), ("Run", 0.5f, true), ("Hook (idle)", 1f, true), ("Hook (throw)", 1f, false), ("Hook(hit)", 0.6f, false), ("Hook(miss)", 0.6f, false));
			var hook = Inactive(nate, "Hook");
			var hookStatic = Child(river, "StaticHook", new Vector3(103, -0.5f, 0));
			// Trash spawns at x 110 and drifts to the target at x 96, both at y -2. On the way it
			// crosses the hook zone centred at x 104.
			var spawner = Child(river, "TrashSpawner", new Vector3(110, -2, 0));
			Add<MinigamePikeTrashSpawner>(spawner);
			var target = Child(river, "TrashTarget", new Vector3(96, -2, 0));
			// A trigger only, so trash passes into it instead of colliding with it.
			Box(target).isTrigger = true;
			var hint = Inactive(river, "PikeHint");
			Add<ParticleSystem>(hint);

			var cartGuy = Child(river, "CartGuy", new Vector3(98, 0, 0));
			Animated(cartGuy, ("Cartguy fishing", 1f, false), ("Cartguy walking out", 2f, false), ("Cartguy walking in", 6f, false), ("fishing idle", 1f, false));
			var cart = Child(river, "StaticCart");

			// The manager sits on the hook's catch zone in the water.
			var zone = Child(river, "PikeHook", new Vector3(104, -2, 0));
			// The catch zone is a box of 3, much larger than the trash's 0.5.
			Box(zone, 3f).isTrigger = true;
			Add<Rigidbody>(zone, r => { r.isKinematic = true; r.useGravity = false; });
			var audio = Add<AudioSource>(zone);
			var manager = Add<MinigamePikeGameManager>(zone, m =>
			{
				m.maxScrap = 1;
				m.UsedAudioSource = audio;
				m.HitSounds = new[] { new AudioClip("hook hit", 0.5f) };
				m.MissSounds = new[] { new AudioClip("hook miss", 0.5f) };
				m.projectile = new[] { Resources.Load<Rigidbody>(TrashPrefab) };
				m.trashSpawner = spawner.transform;
				m.targetForTrash = target.transform;
				// With min and max both 3, the spawn rate never varies.
				m.spawnRateMin = 3;
				m.spawnRateMax = 3;
				m.returnTrigger = AdventureTap.ReturnTrigger("PikeReturn");
				m.nate = nate.transform;
				m.hook = hook.transform;
				m.hookStatic = hookStatic.transform;
				m.fishingSpot = Child(river, "FishingSpot", new Vector3(104, 0, 0)).transform;
				m.fishingSpotMoveSpeed = 3;
				m.pikeHintParticleSystem = hint;
			});
			// The manager and the cart script refer to each other. The cart script is built once
			// the manager exists, and is then stored back on the manager.
			manager.fishermanScript = Add<ControlMineCart>(cartGuy, c =>
			{
				c.minecartOut = Inactive(river, "MinecartOut");
				c.minecartIn = Inactive(river, "MinecartIn");
				c.staticCart = cart.transform;
				c.hook = Child(cartGuy, "HandHook");
				c.manager = manager;
			});

			// The scene's triggers: a tap on Nate sends him to the river, a tap on the water throws.
			SendMessageTrigger(river, "NateTrigger", new Vector3(101, 1, -1), zone, "hitNate");
			SendMessageTrigger(river, "RiverTrigger", new Vector3(107, 1, -1), zone, "hitFishing");

			// Watch line: it counts each spawner child whose collider's bounding box overlaps the
			// zone's bounding box. These are axis-aligned boxes, so the overlap is approximate.
			// Trash outside the spawner, or inactive, is not counted.
			var reach = zone.GetComponent<Collider>();
			Watch.Add("pike", () =>
			{
				int inReach = 0;
				foreach (var trash in spawner.GetComponentsInChildren<MinigamePikeTrashBehaviour>())
					if (trash.GetComponent<Collider>().bounds.Intersects(reach.bounds)) inReach++;
				return manager.gState + " " + manager.nState + ", trash in reach " + inReach + ", scrap " + InstancedMonoBehaviour<Scrap>.Instance.scrapAmount + ", cart guy " + manager.fishermanScript.state;
			});
		}

		/// <summary>
		/// Builds a tappable box at the position; when tapped, it sends the message to the target.
		/// </summary>
		static void SendMessageTrigger(GameObject parent, string name, Vector3 position, GameObject target, string message)
		{
			var go = Child(parent, name, position);
			Box(go);
			AdventureTap.Trigger(go);
			Add<TriggerActionSendMessage>(go, a => { a.Target = target; a.Message = message; });
		}

		/// <summary>
		/// Adds each clip under its name, so the names are the keys that playback looks up. The
		/// length is the clip's length. Only clips marked loop get WrapMode.Loop; the others keep
		/// their default wrap.
		/// </summary>
		static void Animated(GameObject go, params (string name, float length, bool loop)[] clips)
		{
			var animation = Add<Animation>(go);
			foreach (var (name, length, loop) in clips)
			{
				var clip = Clip(name, length);
				if (loop) clip.wrapMode = WrapMode.Loop;
				animation.AddClip(clip, name);
			}
		}
	}
}
