/*
 * Each press of the space key switches the skinned mesh's first material between mat1 and mat2.
 * The first press sets mat2.
 */
using UnityEngine;

public class MaterialSwapper : MonoBehaviour {

	public SkinnedMeshRenderer renderer;
	public Material mat1;
	public Material mat2;

	private bool swap;

	void Start() {
	}
	

	void Update() {
		if (Input.GetKeyDown(KeyCode.Space))
		{
			print("swapping materials");

			if (swap) {
				// Edits a copy of the array, so the change only takes effect when the array is
				// assigned back.
				Material[] mats = renderer.materials;
				mats[0] = mat1;
				renderer.materials = mats;
				swap = false;
		    } else {
				Material[] mats = renderer.materials;
				mats[0] = mat2;
				renderer.materials = mats;
				swap = true;
			}
		}



	}
}
