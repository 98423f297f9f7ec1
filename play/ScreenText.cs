// The screen as text: each active label with its path, then the scene's name.
using System.Linq;
using System.Text;
using UnityEngine;

namespace Play
{
	public static class ScreenText
	{
		public static string Dump()
		{
			var sb = new StringBuilder("--- screen ---\n");
			// Unity's bool conversion drops destroyed objects, and activeInHierarchy skips objects
			// under an inactive parent.
			foreach (var go in EngineHost.AllGameObjects.Where(g => g && g.activeInHierarchy))
			{
				// For each object, enabled NGUI labels with text come first, then enabled uGUI
				// texts; empty texts are left out.
				foreach (var label in go.GetComponents<UILabel>().Where(l => l.enabled && !string.IsNullOrEmpty(l.text)))
					sb.Append("label ").Append(InputScript.PathOf(go.transform)).Append(": ").Append(label.text).Append('\n');
				foreach (var text in go.GetComponents<UnityEngine.UI.Text>().Where(t => t.enabled && !string.IsNullOrEmpty(t.text)))
					sb.Append("text ").Append(InputScript.PathOf(go.transform)).Append(": ").Append(text.text).Append('\n');
			}
			// The scene name always ends the dump, even when no label was written.
			sb.Append("scene: ").Append(Application.loadedLevelName);
			return sb.ToString();
		}
	}
}
