using UnityEngine;

public class DisableAtStart : MonoBehaviour
{


	/// <summary>
	/// Called by Unity.
	/// </summary>
	void Start ()
    {
	
		// Lets a "SetInst" receiver register before the object is deactivated. A missing receiver
		// is not an error.
		gameObject.SendMessage("SetInst", SendMessageOptions.DontRequireReceiver);
		gameObject.SetActive(false);
	}
}
