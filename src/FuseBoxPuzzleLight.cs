/*
 * One puzzle lamp: Toggle flips Enabled, showing the green object when it is on and the red one
 * when it is off.
 */
using UnityEngine;




public class FuseBoxPuzzleLight : MonoBehaviour {
	
	public bool Enabled = false;
	public bool Finished = false;
	
	public GameObject LightRed;
	public GameObject LightGreen;
	
	#region Functionality
	
	#region Public
	
	public void Toggle() {
		Enabled = !Enabled;
		
		if (Enabled) {
			LightRed.SetActive(false);
			LightGreen.SetActive(true);
		}
		
		if (!Enabled) {
			LightRed.SetActive(true);
			LightGreen.SetActive(false);
		}
		
	}
	
	#endregion
	
	#endregion
	
}
