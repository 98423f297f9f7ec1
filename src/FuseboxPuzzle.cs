/*
 * Three-button light puzzle in which each button toggles one or two lights; it completes once all
 * three lights are on, and the screen then turns green.
 */
using UnityEngine;




public class FuseboxPuzzle : MonoBehaviour {
	
	public FuseBoxPuzzleLight Light01;
	public FuseBoxPuzzleLight Light02;
	public FuseBoxPuzzleLight Light03;
	
	public Renderer ComputerScreen;
	
	public bool Completed { get; set; }
	
	void Start() {
		Reset();
	}
	
	public void Button01() {
		
		if (Completed) return;
		
		Light01.Toggle();
		ValidateFinish();
	}
	
	public void Button02() {
		
		if (Completed) return;
		
		Light01.Toggle();
		Light02.Toggle();
		ValidateFinish();
	}
	
	public void Button03() {
		
		if (Completed) return;
		
		Light02.Toggle();
		Light03.Toggle();
		ValidateFinish();
	}
	
	/// <summary>
	/// The flags are preset to the opposite of the wanted state because Toggle flips them, so the
	/// lights end off, on, off. From there, pressing Button02 and then Button03 gives on, off, off
	/// and then on, on, on.
	/// </summary>
	public void Reset() {
		Light01.Enabled = true;
		Light02.Enabled = false;
		Light03.Enabled = true;
		
		Light01.Toggle();
		Light02.Toggle();
		Light03.Toggle();
		ValidateFinish();
	}
	
	public void ValidateFinish() {
		// Completed is only ever set to true, here, so the buttons stop responding after success,
		// and Reset does not clear it.
		if (Light01.Enabled && Light02.Enabled && Light03.Enabled) {
			Completed = true;
			if (ComputerScreen) {
				ComputerScreen.material.color = Color.green;
			}
		} else {
			if (ComputerScreen) {
				ComputerScreen.material.color = Color.red;
			}
		}
	}
}
