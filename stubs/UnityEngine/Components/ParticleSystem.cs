// Stand-in for the engine's ParticleSystem (+ EmissionModule), written from the game's callers. No particles:
// plain state; after Play it is playing for its duration (or while loop), advanced by the loop's EngineTick.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class ParticleSystem : Component
	{
		private bool _playing;
		private bool _emissionEnabled = true;

		public float duration { get; set; } = 5f;
		public bool loop { get; set; } = true;
		public Color startColor { get; set; } = Color.white;
		public float time { get; set; }

		public bool enableEmission
		{
			get { return _emissionEnabled; }
			set { _emissionEnabled = value; }
		}

		public EmissionModule emission { get { return new EmissionModule(this); } }

		/// <summary>A view on the system's emission settings, as in the engine (a struct that writes through).</summary>
		public struct EmissionModule
		{
			private readonly ParticleSystem _system;

			internal EmissionModule(ParticleSystem system) { _system = system; }

			public bool enabled
			{
				get { return _system != null && _system._emissionEnabled; }
				set { if (_system != null) _system._emissionEnabled = value; }
			}
		}

		public void Play()
		{
			Play(true);
		}

		public void Play(bool withChildren)
		{
			foreach (ParticleSystem ps in Systems(withChildren))
			{
				if (!ps._playing)
					ps.time = 0f;
				ps._playing = true;
			}
		}

		public void Stop()
		{
			Stop(true);
		}

		public void Stop(bool withChildren)
		{
			foreach (ParticleSystem ps in Systems(withChildren))
			{
				ps._playing = false;
				ps.time = 0f;
			}
		}

		private IEnumerable<ParticleSystem> Systems(bool withChildren)
		{
			if (!withChildren || gameObject == null)
				return new ParticleSystem[] { this };
			List<ParticleSystem> all = new List<ParticleSystem> { this };
			foreach (ParticleSystem ps in GetComponentsInChildren<ParticleSystem>())
				if (ps != this)
					all.Add(ps);
			return all;
		}

		protected internal override void EngineTick()
		{
			if (!_playing)
				return;
			time += Time.deltaTime;
			if (!loop && time >= duration)
			{
				_playing = false;
				time = 0f;
			}
		}
	}
}
