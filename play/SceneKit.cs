// What the scene builders share: objects are made inactive, given their inspector values, and
// activated together at the end of the build, as a loaded scene wakes its objects.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Play
{
	public static class SceneKit
	{
		static List<GameObject> roots = new List<GameObject>();

		/// <summary>Registers a scene builder under the game's scene name.</summary>
		public static void Register(string scene, Action build)
		{
			EngineHost.RegisterScene(scene, () =>
			{
				var made = roots = new List<GameObject>();
				build();
				foreach (var root in made) root.SetActive(true);
			});
		}

		/// <summary>A root object of the scene, inactive until the build ends.</summary>
		public static GameObject Root(string name, Vector3 position = default)
		{
			var go = new GameObject(name);
			go.SetActive(false);
			go.transform.position = position;
			roots.Add(go);
			return go;
		}

		public static GameObject Child(GameObject parent, string name, Vector3 localPosition = default)
		{
			var go = new GameObject(name);
			go.transform.SetParent(parent.transform, false);
			go.transform.localPosition = localPosition;
			return go;
		}

		/// <summary>An object left inactive, as the scene saves it.</summary>
		public static GameObject Inactive(GameObject parent, string name)
		{
			var go = Child(parent, name);
			go.SetActive(false);
			return go;
		}

		public static T Add<T>(GameObject go, Action<T> set = null) where T : Component
		{
			var c = go.AddComponent<T>();
			set?.Invoke(c);
			return c;
		}

		/// <summary>A box the mouse and the cameras' rays can hit.</summary>
		public static BoxCollider Box(GameObject go, float size = 1f)
		{
			var box = go.AddComponent<BoxCollider>();
			box.size = Vector3.one * size;
			return box;
		}

		/// <summary>A blank clip of the given length (missing art).</summary>
		public static AnimationClip Clip(string name, float length)
		{
			var clip = new AnimationClip { name = name };
			clip.length = length;
			return clip;
		}

		/// <summary>A camera at the origin looking down +Z, as the scenes' main camera.</summary>
		public static Camera Camera(string name = "Main Camera", float depth = 0)
		{
			var go = Root(name, new Vector3(0, 0, -10));
			go.tag = "MainCamera";
			var cam = go.AddComponent<Camera>();
			cam.depth = depth;
			return cam;
		}
	}
}
