/*
 * At start, adds the non-zero offset from the comic camera manager's setChallengeCam, which is
 * read twice, to the assigned camera's field of view.
 */
using UnityEngine;

public class ForceAdventureCameraAspectRatio : MonoBehaviour { 
	public Camera camera;
	
	void Start() {
		if (camera != null && InstancedMonoBehaviour<ComicCamera>.Instance.camManager != null && InstancedMonoBehaviour<ComicCamera>.Instance.camManager.setChallengeCam() != 0f) { camera.fieldOfView += InstancedMonoBehaviour<ComicCamera>.Instance.camManager.setChallengeCam(); }	
	}
		
}
