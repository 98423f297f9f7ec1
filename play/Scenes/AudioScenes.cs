// Scenes of the audio job: "ShabbaTest" (the scene the audio nodes' RuntimeManager loads) holds the three
// layers: the SoundManager with its clips and child managers (MUSIC crossfades between two sources), a UI
// button playing a named clip, two comic panels switching the soundtrack, and the audio node tree that
// Audio_Chapter3_Adv posts its music event to. The tree has no playing leaf (no node of the game takes a
// RuntimePlayer voice), so a NodeListener under each child node logs what the tree hands on. "CombatTestMusic" is
// the combat job's fight with its own soundtrack and a SoundClip asset for hits.
using System.Collections.Generic;
using UnityEngine;
using static Play.SceneKit;

namespace Play
{
	/// <summary>Not a node of the game: logs what its parent node hands on (volume, pitch, pan, delay, runtime name).</summary>
	public class NodeListener : MonoBehaviour, IPlayable
	{
		public void Play(float volume, float pitch, float pan, float delay, RuntimeParameters runtimeParameters) =>
			Debug.Log(string.Format(System.Globalization.CultureInfo.InvariantCulture, "[node] {0} gets volume {1:0.###} pitch {2:0.###} pan {3:0.###} delay {4:0.###} as {5}",
				InputScript.PathOf(transform), volume, pitch, pan, delay, runtimeParameters.runtimeName));

		public void Stop() => Debug.Log("[node] " + InputScript.PathOf(transform) + " stops");
	}

	public static class AudioScenes
	{
		public const string Scene = "ShabbaTest";
		public static readonly string[] ClipNames = { "get_item", "woodblock", "choice_wrong", "potion", "selectattack", "text_loop", "explore_theme", "battle_theme" };
		public static readonly string[] Managers = { "UI", "SPELL", "TEXT", "HIT", "RUNNING", "BATTLEOVER" };

		/// <summary>The combat job's fight with a soundtrack of its own and a hit sound.</summary>
		public const string CombatScene = "CombatTestMusic";

		public static void Register()
		{
			SceneKit.Register(Scene, BuildShabbaTest);
			SceneKit.Register(CombatScene, BuildCombatWithMusic);
			EngineHost.RegisterPrefab("SoundClipPlayer", () =>
			{
				var voice = new GameObject("SoundClipPlayer");
				voice.AddComponent<AudioSource>();
				voice.AddComponent<Prilatix.SoundClip.SoundClipPlayer>();
				return voice;
			});
			EngineHost.RegisterPrefab("SoundClipPlaybackManager", () =>
			{
				var go = new GameObject("SoundClipPlaybackManager");
				go.AddComponent<Prilatix.SoundClip.SoundClipPlaybackManager>().numberOfVoices = 4;
				return go;
			});
			EngineHost.RegisterPrefab("RuntimePlayer", () =>
			{
				var voice = new GameObject("RuntimePlayer");
				voice.AddComponent<RuntimePlayer>().audioSource = voice.AddComponent<AudioSource>();
				return voice;
			});
		}

		public static void BuildShabbaTest()
		{
			Add<UICamera>(Camera().gameObject);
			var sounds = Sounds();
			var wp = Add<ComicWaypoint>(Root("WP_Room_1_01"), w => w.MovementCurve = AnimationCurve.EaseInOut(0, 0, 1, 1));
			var comicCamera = Root("ComicCamera", new Vector3(0, 0, -20));
			Add<Camera>(comicCamera, c => { c.orthographic = true; c.depth = -1; c.cullingMask = 0; });
			Add<ComicCamera>(comicCamera, c =>
			{
				c.ShakeObject = Child(comicCamera, "ShakeObject");
				c.RightBlackPanel = Child(comicCamera, "RightBlackPanel");
				c.LeftBlackPanel = Child(comicCamera, "LeftBlackPanel");
			});
			Add<ComicInputHandler>(Root("ComicInputHandler"), h => { h.ComicCamera = comicCamera; h.CurrentWaypoint = wp; });
			Add<ChallengeObserver>(Root("ChallengeObserver"));
			Add<LevelScript>(Root("LevelScript"));

			// a UI button that plays the woodblock through the UI manager
			var button = Root("WoodblockButton", new Vector3(-3, -2, 0));
			Box(button);
			var managed = Add<UIPlayManagedSound>(button);
			EventDelegate.Add(Add<UIButton>(button).onClick, managed.Play);

			// the comic page: a tap on the first panel crossfades to the battle track, on the second cuts back to exploring
			var page = Root("ComicPage");
			var collection = Add<ComicPanelEventCollection>(page, c => { c.Events = new List<ComicPanelEvent>(); c.Waypoint = wp; });
			Panel(page, "Panel_Battle", new Vector3(-1.5f, 2, 0), s => { s.Clip = Clip(sounds, "battle_theme"); s.Fade = true; s.Volume = 0.3f; });
			Panel(page, "Panel_Explore", new Vector3(1.5f, 2, 0), s => { s.Clip = Clip(sounds, "explore_theme"); s.Fade = false; s.Volume = 0.3f; s.StartTime = 2f; });

			Nodes();
		}

		/// <summary>CombatScenes' fight: the challenge crossfades to its own track "LAPP2_Battle" (and back after the
		/// cleared screen); a hit plays the SoundClip asset "GenericGettingHit" (one-shot SFX) on a pooled voice.</summary>
		public static void BuildCombatWithMusic()
		{
			var challenge = CombatScenes.BuildCombatScene(4);
			challenge.ChallengeSoundtrack = new AudioClip("LAPP2_Battle", 60f);
			var hit = ScriptableObject.CreateInstance<Prilatix.SoundClip.SoundClip>();
			hit.name = "GenericGettingHit";
			hit.triggerMode = Prilatix.SoundClip.SoundClipTriggerMode.SFX;
			hit.clipSettings = new Prilatix.SoundClip.ClipSettings { volume = 0.8f };
			hit.sClips.Add(new AudioClip("hit_generic", 0.5f));
			foreach (var go in EngineHost.AllGameObjects)
			{
				var abilities = go ? go.GetComponent<AbilityData>() : null;
				if (abilities == null) continue;
				abilities.GenericGettingHitSound = hit;
				abilities.GenericGettingCritcallyHitSound = hit;
			}
		}

		static AudioClip Clip(SoundManager sounds, string name) => sounds.Clips.Find(c => c.name == name);

		static void Panel(GameObject page, string name, Vector3 position, System.Action<SwitchSoundtrack> set)
		{
			var panel = Child(page, name, position);
			Box(panel, 2f);
			var switchEvent = Add<SwitchSoundtrack>(Child(panel, "SwitchSoundtrack"), set);
			Add<ExecuteComicEventOnClick>(panel, e => e.Events = new List<ComicPanelEvent> { switchEvent });
		}

		/// <summary>The SoundManager: the clips the code names, a manager for each sound kind, and MUSIC with two
		/// sources (ActiveSource set in the inspector, as MultiTrackSoundClipMananger's own Start never fetches it),
		/// the exploring track playing.</summary>
		public static SoundManager Sounds()
		{
			var go = Root("SoundManager");
			var sounds = Add<SoundManager>(go, s =>
			{
				s.managers = new List<SoundClipManager>();
				s.Clips = new List<AudioClip>();
				foreach (var name in ClipNames) s.Clips.Add(new AudioClip(name, name.EndsWith("_theme") ? 60f : 1f));
			});
			foreach (var name in Managers)
			{
				var child = Child(go, name);
				Add<AudioSource>(child);
				Add<SoundClipManager>(child);
			}
			var music = Child(go, "MUSIC");
			var main = Add<AudioSource>(music, a => { a.clip = sounds.Clips.Find(c => c.name == "explore_theme"); a.volume = 0.3f; a.loop = true; });
			var second = Add<AudioSource>(music, a => a.loop = true);
			Add<MultiTrackSoundClipMananger>(music, m => { m.ActiveSource = main; m.SecondSource = second; });
			return sounds;
		}

		/// <summary>The node layer: Audio_Chapter3_Adv, the RuntimeManager with a few voices, and an EventNode
		/// "StartCaveMusic" whose Play action plays the MultiNode "CaveMusic" with two child nodes.</summary>
		public static void Nodes()
		{
			Add<RuntimeManager>(Root("RuntimeManager"), r => r.numberOfVoices = 4);
			Add<Audio_Chapter3_Adv>(Root("Audio_Chapter3_Adv"));

			var tree = Root("AudioNodes");
			var cave = Node<MultiNode>(tree, "CaveMusic", 0.5f, 1.2f, 0.1f, 0.25f);
			var drums = Node<MultiNode>(cave.gameObject, "Drums", 0.8f, 1f, -0.3f, 0f);
			Add<NodeListener>(Child(drums.gameObject, "Listener"));
			var melody = Node<MultiNode>(cave.gameObject, "Melody", 0.6f, 0.5f, 0.2f, 0.5f);
			Add<NodeListener>(Child(melody.gameObject, "Listener"));
			Add<EventNode>(Child(tree, "StartCaveMusic"), e =>
			{
				e.name = "StartCaveMusic";
				e.uniqueID = AUDIO_Chp3_AdvMode.MUSIC.StartCaveMusic;
				e.eventAction.Add(new EventAction { actionType = EventAction.ActionType.Play, uniqueAudioNodeID = cave.uniqueID });
			});
		}

		static T Node<T>(GameObject parent, string name, float volume, float pitch, float pan, float delay) where T : AudioNode
		{
			var go = Child(parent, name);
			return Add<T>(go, n =>
			{
				n.name = name;
				n.uniqueID = name.GetHashCode();
				n.nodevolume = volume;
				n.nodePitch = pitch;
				n.nodePan = pan;
				n.nodeDelay = delay;
			});
		}
	}
}
