// Stand-in for the engine's audio (AudioClip, AudioSource, AudioSettings, UnityEngine.Audio.AudioMixer/Group),
// written from the game's callers. No sound is made: sources keep time and log each play as "[audio] ...".
using System;
using System.Collections.Generic;
using UnityEngine.Audio;

namespace UnityEngine
{
	/// <summary>A sound asset. Scene builders make a blank one with new AudioClip("name", seconds).</summary>
	public class AudioClip : Object
	{
		public AudioClip() { }

		/// <summary>Stand-in hook: a silent clip of the given length in seconds.</summary>
		public AudioClip(string name, float length)
		{
			this.name = name;
			this.length = length;
		}

		/// <summary>Length in seconds (settable in the stand-in).</summary>
		public float length { get; set; }
	}

	public sealed class AudioSettings
	{
		/// <summary>Seconds of unscaled loop time since the engine started, as the audio clock.</summary>
		public static double dspTime { get { return Time.unscaledTime; } }
		public static int outputSampleRate { get { return 44100; } }
	}

	public class AudioSource : Behaviour
	{
		private bool _playing;
		private bool _paused;
		private double _scheduledStart = double.NegativeInfinity;
		private double _scheduledEnd = double.PositiveInfinity;
		private List<float> _oneShots = new List<float>();
		private int _ownerId;

		public AudioSource()
		{
			_ownerId = GetInstanceID();
		}

		// An Instantiate copy starts silent, with its own one-shot list.
		private void Own()
		{
			if (_ownerId == GetInstanceID())
				return;
			_ownerId = GetInstanceID();
			_oneShots = new List<float>();
			_playing = false;
			_paused = false;
			time = 0f;
		}

		private List<float> _oneShotsLeft
		{
			get
			{
				Own();
				return _oneShots;
			}
		}

		public AudioClip clip { get; set; }
		public float volume { get; set; } = 1f;
		public float pitch { get; set; } = 1f;
		public float panStereo { get; set; }
		public bool loop { get; set; }
		public float time { get; set; }
		public AudioMixerGroup outputAudioMixerGroup { get; set; }

		/// <summary>True while the clip plays (for its length / pitch, forever while looping) or a one-shot sounds.</summary>
		public bool isPlaying
		{
			get { return _oneShotsLeft.Count > 0 || (_playing && !_paused); }
		}

		private void LogPlay(AudioClip c)
		{
			Debug.Log("[audio] " + (gameObject != null ? gameObject.name : "?") + " plays " + (c != null ? c.name : "null"));
		}

		public void Play()
		{
			_scheduledStart = double.NegativeInfinity;
			_scheduledEnd = double.PositiveInfinity;
			StartClip();
		}

		private void StartClip()
		{
			Own();
			if (clip == null)
				return;
			LogPlay(clip);
			time = 0f;
			_playing = true;
			_paused = false;
		}

		public void PlayScheduled(double time)
		{
			_scheduledEnd = double.PositiveInfinity;
			StartClip();
			_scheduledStart = time;
		}

		public void SetScheduledEndTime(double time)
		{
			_scheduledEnd = time;
		}

		public void PlayOneShot(AudioClip clip)
		{
			PlayOneShot(clip, 1f);
		}

		public void PlayOneShot(AudioClip clip, float volumeScale)
		{
			if (clip == null)
				return;
			LogPlay(clip);
			float p = Mathf.Abs(pitch) < 0.0001f ? 0.0001f : Mathf.Abs(pitch);
			_oneShotsLeft.Add(clip.length / p);
		}

		public void Stop()
		{
			_playing = false;
			_paused = false;
			time = 0f;
			_oneShotsLeft.Clear();
			_scheduledStart = double.NegativeInfinity;
			_scheduledEnd = double.PositiveInfinity;
		}

		public static void PlayClipAtPoint(AudioClip clip, Vector3 position)
		{
			if (clip == null)
				return;
			GameObject go = new GameObject("One shot audio");
			go.transform.position = position;
			AudioSource source = go.AddComponent<AudioSource>();
			source.clip = clip;
			source.Play();
			Object.Destroy(go, clip.length * (Time.timeScale < 0.01f ? 0.01f : Time.timeScale));
		}

		protected internal override void EngineTick()
		{
			// Audio runs on unscaled time, as in the engine.
			float dt = Time.unscaledDeltaTime;
			List<float> shots = _oneShotsLeft;
			for (int i = shots.Count - 1; i >= 0; i--)
			{
				shots[i] -= dt;
				if (shots[i] <= 0f)
					shots.RemoveAt(i);
			}
			if (!_playing || _paused)
				return;
			double now = AudioSettings.dspTime;
			if (now >= _scheduledEnd)
			{
				Stop();
				return;
			}
			if (now < _scheduledStart)
				return;
			if (clip == null)
			{
				_playing = false;
				return;
			}
			time += dt * pitch;
			float len = clip.length;
			if (loop)
			{
				if (len > 0f)
				{
					while (time >= len) time -= len;
					while (time < 0f) time += len;
				}
			}
			else if (time >= len || time < 0f)
			{
				_playing = false;
				time = 0f;
			}
		}
	}
}

namespace UnityEngine.Audio
{
	/// <summary>A mixer asset holding groups by path ("Master/Music"). Builders add groups with CreateGroup.</summary>
	public class AudioMixer : Object
	{
		private readonly List<AudioMixerGroup> _groups = new List<AudioMixerGroup>();

		/// <summary>The groups whose path contains subPath, and their sub-groups.</summary>
		public AudioMixerGroup[] FindMatchingGroups(string subPath)
		{
			List<AudioMixerGroup> found = new List<AudioMixerGroup>();
			foreach (AudioMixerGroup g in _groups)
				if (subPath == null || g.path.Contains(subPath))
					found.Add(g);
			return found.ToArray();
		}
	}

	public class AudioMixerGroup : Object
	{
		public AudioMixer audioMixer { get; internal set; }
		internal string path = "";
	}
}
