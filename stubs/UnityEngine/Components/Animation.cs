// Stand-in for the engine's legacy Animation (Animation, AnimationState, AnimationClip, PlayMode, QueueMode,
// TrackedReference) and the Animator, written from the game's callers. Clips advance with the loop's EngineTick.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum PlayMode { StopSameLayer = 0, StopAll = 4 }

	public enum QueueMode { CompleteOthers = 0, PlayNow = 2 }

	/// <summary>Reference-identity base of AnimationState, as in the engine.</summary>
	public class TrackedReference
	{
		public static bool operator ==(TrackedReference x, TrackedReference y)
		{
			return ReferenceEquals(x, y);
		}

		public static bool operator !=(TrackedReference x, TrackedReference y)
		{
			return !ReferenceEquals(x, y);
		}

		public override bool Equals(object o) { return ReferenceEquals(this, o); }
		public override int GetHashCode() { return base.GetHashCode(); }

		public static implicit operator bool(TrackedReference exists) { return !ReferenceEquals(exists, null); }
	}

	/// <summary>A clip asset. Scene builders set its name and length: new AnimationClip { name = "walk", length = 1.5f }.</summary>
	public class AnimationClip : Object
	{
		public AnimationClip() { }

		/// <summary>Length in seconds (settable in the stand-in so scene builders can give it one).</summary>
		public float length { get; set; }
		public float frameRate { get; set; } = 60f;
		public WrapMode wrapMode { get; set; } = WrapMode.Default;
	}

	public sealed class AnimationState : TrackedReference
	{
		private float _speed = 1f;

		internal AnimationState(AnimationClip clip, string name)
		{
			this.clip = clip;
			this.name = name;
			wrapMode = clip != null ? clip.wrapMode : WrapMode.Default;
		}

		public bool enabled { get; set; }
		public float weight { get; set; } = 1f;
		public float time { get; set; }
		public string name { get; set; }
		public AnimationClip clip { get; private set; }
		public WrapMode wrapMode { get; set; }
		public float length { get { return clip != null ? clip.length : 0f; } }

		public float speed
		{
			get { return _speed; }
			set { _speed = value; }
		}

		public float normalizedTime
		{
			get { return length > 0f ? time / length : 0f; }
			set { time = value * length; }
		}

		public float normalizedSpeed
		{
			get { return length > 0f ? _speed / length : 0f; }
			set { _speed = value * length; }
		}

		/// <summary>Advances the state by dt seconds of game time (already scaled by the caller).</summary>
		internal void Advance(float dt, WrapMode fallback)
		{
			if (!enabled)
				return;
			time += dt * _speed;
			WrapMode mode = wrapMode == WrapMode.Default ? fallback : wrapMode;
			float len = length;
			switch (mode)
			{
				case WrapMode.Loop:
				case WrapMode.PingPong:
				case WrapMode.ClampForever:
					return;
				default:
					if ((_speed >= 0f && time >= len) || (_speed < 0f && time <= 0f))
					{
						enabled = false;
						time = 0f;
					}
					return;
			}
		}
	}

	public class Animation : Behaviour, IEnumerable
	{
		private List<AnimationState> _states = new List<AnimationState>();
		private List<string> _queue = new List<string>();
		private AnimationClip _clip;
		private bool _touched;
		private int _ownerId;

		public Animation()
		{
			_ownerId = GetInstanceID();
		}

		// An Instantiate copy starts with fresh states of the same clips (not sharing the original's).
		private void Own()
		{
			if (_ownerId == GetInstanceID())
				return;
			_ownerId = GetInstanceID();
			List<AnimationState> fresh = new List<AnimationState>();
			foreach (AnimationState s in _states)
			{
				AnimationState c = new AnimationState(s.clip, s.name);
				c.wrapMode = s.wrapMode;
				c.speed = s.speed;
				fresh.Add(c);
			}
			_states = fresh;
			_queue = new List<string>();
			_touched = false;
		}

		private List<AnimationState> States
		{
			get
			{
				Own();
				return _states;
			}
		}

		public bool playAutomatically { get; set; } = true;
		public WrapMode wrapMode { get; set; } = WrapMode.Default;

		/// <summary>The default clip; setting it adds a state for it (as a serialized default clip would have).</summary>
		public AnimationClip clip
		{
			get { return _clip; }
			set
			{
				_clip = value;
				if (value != null && this[value.name] == null)
					AddClip(value, value.name);
			}
		}

		/// <summary>Scene builders add clips with this, as the engine's Animation.AddClip.</summary>
		public void AddClip(AnimationClip clip, string newName)
		{
			if (clip == null)
				return;
			AnimationState old = this[newName];
			if (old != null)
				States.Remove(old);
			States.Add(new AnimationState(clip, newName));
			if (_clip == null)
				_clip = clip;
		}

		public AnimationState this[string name]
		{
			get
			{
				foreach (AnimationState s in States)
					if (s.name == name)
						return s;
				return null;
			}
		}

		public IEnumerator GetEnumerator()
		{
			return new List<AnimationState>(States).GetEnumerator();
		}

		public bool isPlaying
		{
			get
			{
				foreach (AnimationState s in States)
					if (s.enabled)
						return true;
				return false;
			}
		}

		public bool IsPlaying(string name)
		{
			AnimationState s = this[name];
			return s != null && s.enabled;
		}

		public bool Play()
		{
			if (_clip == null)
				return false;
			return Play(_clip.name, PlayMode.StopSameLayer);
		}

		public bool Play(string animation)
		{
			return Play(animation, PlayMode.StopSameLayer);
		}

		public bool Play(string animation, PlayMode mode)
		{
			AnimationState state = this[animation];
			_touched = true;
			if (state == null)
			{
				Debug.LogWarning("Animation: clip " + animation + " not found");
				return false;
			}
			_queue.Clear();
			// Everything is on layer 0, so StopSameLayer and StopAll both stop the others.
			foreach (AnimationState s in States)
			{
				if (s != state && s.enabled)
				{
					s.enabled = false;
					s.time = 0f;
				}
			}
			// As in the engine, an already playing state is not rewound.
			state.enabled = true;
			state.weight = 1f;
			return true;
		}

		public void CrossFade(string animation, float fadeLength, PlayMode mode)
		{
			Play(animation, mode);
		}

		public AnimationState PlayQueued(string animation)
		{
			return PlayQueued(animation, QueueMode.CompleteOthers, PlayMode.StopSameLayer);
		}

		public AnimationState PlayQueued(string animation, QueueMode queue)
		{
			return PlayQueued(animation, queue, PlayMode.StopSameLayer);
		}

		public AnimationState PlayQueued(string animation, QueueMode queue, PlayMode mode)
		{
			AnimationState state = this[animation];
			_touched = true;
			if (state == null)
			{
				Debug.LogWarning("Animation: clip " + animation + " not found");
				return null;
			}
			if (queue == QueueMode.PlayNow || !isPlaying)
			{
				List<string> keep = new List<string>(_queue);
				Play(animation, mode);
				state.time = 0f;
				if (queue == QueueMode.PlayNow)
					_queue.AddRange(keep);
				return state;
			}
			_queue.Add(animation);
			return state;
		}

		public AnimationState CrossFadeQueued(string animation, float fadeLength, QueueMode queue, PlayMode mode)
		{
			return PlayQueued(animation, queue, mode);
		}

		public void Stop()
		{
			Own();
			_touched = true;
			_queue.Clear();
			foreach (AnimationState s in States)
			{
				s.enabled = false;
				s.time = 0f;
			}
		}

		public void Rewind()
		{
			foreach (AnimationState s in States)
				s.time = 0f;
		}

		protected internal override void EngineTick()
		{
			Own();
			if (!_touched)
			{
				// playAutomatically: the default clip starts on the first frame the component is live.
				_touched = true;
				if (playAutomatically && _clip != null && !isPlaying)
					Play();
			}
			float dt = Time.deltaTime;
			foreach (AnimationState s in States.ToArray())
				s.Advance(dt, wrapMode);
			if (_queue.Count > 0 && !isPlaying)
			{
				string next = _queue[0];
				_queue.RemoveAt(0);
				List<string> rest = new List<string>(_queue);
				AnimationState s = this[next];
				if (s != null)
				{
					Play(next);
					s.time = 0f;
				}
				_queue.AddRange(rest);
			}
		}
	}

	public struct AnimatorClipInfo
	{
	}

	/// <summary>Plain-state Animator: remembers the played state and the parameters.</summary>
	public class Animator : Behaviour
	{
		private Dictionary<string, object> _parameters = new Dictionary<string, object>();
		private int _ownerId;

		public Animator()
		{
			_ownerId = GetInstanceID();
		}

		// An Instantiate copy gets its own parameters.
		private Dictionary<string, object> Parameters
		{
			get
			{
				if (_ownerId != GetInstanceID())
				{
					_ownerId = GetInstanceID();
					_parameters = new Dictionary<string, object>(_parameters);
				}
				return _parameters;
			}
		}

		public string currentStateName { get; private set; }

		public void Play(string stateName)
		{
			Play(stateName, -1, 0f);
		}

		public void Play(string stateName, int layer, float normalizedTime)
		{
			currentStateName = stateName;
		}

		public void SetBool(string name, bool value) { Parameters[name] = value; }
		public void SetInteger(string name, int value) { Parameters[name] = value; }

	}
}
