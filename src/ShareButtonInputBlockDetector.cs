/*
 * Reports whether a pointer is over an EventSystem UI object. Pointer id -1 uses the parameterless
 * overload.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class ShareButtonInputBlockDetector : MonoBehaviour
{
	public bool IsEatingInput(int pointerId)
	{
		if(pointerId == -1)
		{
			return EventSystem.current.IsPointerOverGameObject();
		}
		
		return EventSystem.current.IsPointerOverGameObject(pointerId);
	}
}
