// Stand-in helper, not an engine type: clears the static state of the engine components (Social platform,
// EventSystem.current, RenderTexture.active, Gizmos.color) so EngineHost.Reset can give a fresh engine.
using System;

namespace UnityEngine
{
	internal static class ComponentsReset
	{
		internal static void Reset()
		{
			Social.Active = null;
			UnityEngine.EventSystems.EventSystem.current = null;
			RenderTexture.active = null;
			Gizmos.color = Color.white;
		}
	}
}
