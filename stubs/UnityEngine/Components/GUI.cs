// Stand-in for the engine's immediate-mode GUI (GUI, GUILayout, GUILayoutOption, GUIStyle, GUIStyleState, GUIText,
// GUIUtility) and Gizmos, written from the game's callers. OnGUI/OnDrawGizmos are never called by the stand-in
// loop, so these draw nothing and buttons are never pressed.
using System;

namespace UnityEngine
{
	public static class GUI
	{
		public static bool Button(Rect position, string text) { return false; }
		public static void Box(Rect position, string text) { }
		public static void Label(Rect position, string text, GUIStyle style) { }
		public static void DrawTexture(Rect position, Texture image) { }
	}

	public sealed class GUILayoutOption
	{
	}

	public static class GUILayout
	{
		public static bool Button(string text, params GUILayoutOption[] options) { return false; }
		public static void Label(string text, params GUILayoutOption[] options) { }
		public static void BeginHorizontal(params GUILayoutOption[] options) { }
		public static void EndHorizontal() { }
		public static void BeginVertical(params GUILayoutOption[] options) { }
		public static void EndVertical() { }
		public static Vector2 BeginScrollView(Vector2 scrollPosition, params GUILayoutOption[] options) { return scrollPosition; }
		public static void EndScrollView() { }
	}

	public class GUIStyleState
	{
		public Color textColor { get; set; } = Color.black;
	}

	public class GUIStyle
	{
		public GUIStyle() { }

		public GUIStyleState normal { get; set; } = new GUIStyleState();
		public int fontSize { get; set; }
		public TextAnchor alignment { get; set; } = TextAnchor.UpperLeft;
	}

	public class GUIUtility
	{
		public static void ScaleAroundPivot(Vector2 scale, Vector2 pivotPoint) { }
	}

	public class GUIText : Behaviour
	{
	}

	public sealed class Gizmos
	{
		public static Color color { get; set; } = Color.white;
		public static void DrawLine(Vector3 from, Vector3 to) { }
	}
}
