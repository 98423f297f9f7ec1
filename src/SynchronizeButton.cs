/*
 * Hides its own GameObject on the first Update after it becomes active.
 */
using UnityEngine;

public class SynchronizeButton : MonoBehaviour
{
	
	void Update()
	{	
		gameObject.SetActive(false);
	}
}
