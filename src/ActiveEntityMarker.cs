/*
 * Hides its own GameObject whenever another component calls Disable.
 */
using UnityEngine;




public class ActiveEntityMarker : MonoBehaviour {

	#region Functionality
	
	#region Public
	
	public void Disable() {
		gameObject.SetActive(false);
	}
	
	#endregion
	
	#endregion
	
}
