// Stand-in for the engine's NavMeshAgent (UnityEngine namespace, as in the game's engine version), written from the
// game's callers. No navmesh: the agent walks in a straight line to its destination at speed in EngineTick.
using System;

namespace UnityEngine
{
	public class NavMeshAgent : Behaviour
	{
		private Vector3 _destination;
		private bool _hasPath;
		private int _lastTickFrame = -1;

		// The engine re-creates the agent when it is enabled again, which clears Stop(). The stand-in sees this as
		// a frame without a tick (disabled or inactive) since the last one.
		private void CheckReenabled()
		{
			if (_lastTickFrame >= 0 && _lastTickFrame < Time.frameCount - 1)
			{
				isStopped = false;
				_lastTickFrame = Time.frameCount - 1;
			}
		}

		public float speed { get; set; } = 3.5f;
		public float stoppingDistance { get; set; }
		public bool updateRotation { get; set; } = true;
		public bool isStopped { get; set; }
		public Vector3 velocity { get; private set; }

		public bool SetDestination(Vector3 target)
		{
			CheckReenabled();
			_destination = target;
			_hasPath = true;
			return true;
		}

		public void Stop()
		{
			isStopped = true;
			velocity = new Vector3(0f, 0f, 0f);
		}

		protected internal override void EngineTick()
		{
			CheckReenabled();
			_lastTickFrame = Time.frameCount;
			velocity = new Vector3(0f, 0f, 0f);
			if (!_hasPath || isStopped)
				return;
			Vector3 pos = transform.position;
			Vector3 to = _destination - pos;
			float dist = to.magnitude;
			if (dist <= stoppingDistance || dist < 0.0001f)
			{
				if (stoppingDistance <= 0f)
					_hasPath = false;
				return;
			}
			float dt = Time.deltaTime;
			float step = Mathf.Min(speed * dt, dist - stoppingDistance);
			Vector3 dir = to / dist;
			transform.position = pos + dir * step;
			if (dt > 0f)
				velocity = dir * (step / dt);
			if (updateRotation)
				transform.rotation = Quaternion.LookRotation(new Vector3(dir.x, 0f, dir.z).sqrMagnitude > 0f ? new Vector3(dir.x, 0f, dir.z) : dir);
			if (Vector3.Distance(transform.position, _destination) < 0.0001f)
				_hasPath = false;
		}
	}
}
