// Stand-in for the engine's UnityEngine.EventSystems (UIBehaviour, EventSystem), written from the game's callers.
// There is no UI pointer input in the stand-in: the pointer is never over a UI object.
using System;

namespace UnityEngine.EventSystems
{
	public abstract class UIBehaviour : MonoBehaviour
	{
	}

	public class EventSystem : UIBehaviour
	{
		/// <summary>The last EventSystem created.</summary>
		public static EventSystem current { get; set; }

		public EventSystem()
		{
			current = this;
		}

		public bool IsPointerOverGameObject()
		{
			return false;
		}

		public bool IsPointerOverGameObject(int pointerId)
		{
			return false;
		}
	}
}
