/*
 * Chooses orthographic sizes for the adventure and comic cameras, plus a challenge-camera value,
 * from the screen aspect ratio. Awake finds both cameras by object name and runs setupAR, which
 * copies one band's preset fields into currentAspectRatio. Start then applies the comic and
 * adventure sizes. inAdvMode selects which comic preset is used and is read in Awake, so it must
 * be set before then. The challenge value is only handed out through setChallengeCam.
 */
using UnityEngine;

public class CameraManager : MonoBehaviour {
	[System.Serializable]
	public struct CurrentAspectRatioStruct {
		public float comicCam;
		public float	advCam;
		public float challCam;
	}

	public Camera advcam, comicCam;



	public bool inAdvMode = false;
	public CurrentAspectRatioStruct currentAspectRatio;

	//4x3
	public int	ar4x3ChallCam = 0;
	public int	ar3x4ChallCam = 0;

	//16x9
	public float	ar16x9AdvMode	= 2.6f;
	public float	ar16x9ComicMode	= 2.95f;
	public float	ar16x9AdvCam	= 2.6f;
	public int	ar16x9ChallCam	= -12;
	
	//3x2
	public float	ar3x2AdvMode	= 2.9f;
	public float	ar3x2ComicMode	= 3.65f;
	public float	ar3x2AdvCam	= 3.15f;
	public int	ar3x2ChallCam	= -5;

	//16x10
	public float	ar16x10AdvMode	= 2.72f;
	public float	ar16x10ComicMode=3.26f;
	public float	ar16x10AdvCam	= 2.9f;
	public int	ar16x10ChallCam	= -8;

		
	//17x10
	public float	ar17x10AdvMode	= 2.7f;
	public float	ar17x10ComicMode=2.95f;
	public float	ar17x10AdvCam	= 2.75f;
	public int	ar17x10ChallCam = -10;


	/// <summary>
	/// These 4:3 values are the fallback for every ratio that matches no band in setupAR, not only
	/// 4:3.
	/// </summary>
	public float	ar4x3AdvMode	= 3.2f;
	public float	ar4x3ComicMode	= 4.12f;
	public float	ar4x3AdvCam	= 3.5f;

	public float	ar3x4AdvMode	= 5.63f;
	public float	ar3x4ComicMode	= 5.63f;
	public float	ar3x4AdvCam	= 5.63f;






	// Use this for initialization
	void Awake () {
		GameObject foundObject = GameObject.Find ("AdvCam");
		if (foundObject) {
			advcam = foundObject.GetComponent<Camera> ();
		}
		GameObject foundComicCamObject = GameObject.Find ("Comic Camera");
		if (foundComicCamObject) {
			// The comic camera may sit on a child of the named object.
			comicCam = foundComicCamObject.GetComponentInChildren<Camera> ();
		}
		// A missing camera is only logged; Start and setChallengeCam check each reference before
		// using it.
		if (advcam == null || comicCam == null) {
			Debug.Log ("ERROR! Failed to find advcam or comicCam");
		}
		
			setupAR ();
	}	
	void Start () {
		if (comicCam) {
					comicCam.orthographicSize = currentAspectRatio.comicCam;
		}

		if (advcam) {
			advcam.orthographicSize = currentAspectRatio.advCam;
		}

	}
	
	// Update is called once per frame
	void Update () {
		


	}
	public void setComicCam(){


	}


	/// <summary>
	/// Returns 0 when the adventure camera was not found, even though a challenge value was chosen.
	/// </summary>
	public float setChallengeCam(){
		if (advcam) {
				return currentAspectRatio.challCam;
		} else {
				Debug.Log ("Could not find ADVCAM!");
		}
		
		return 0;
	}
	public void setAdvCam(){


	}

	void setupAR () {
		float crtAR = (float)Screen.width/(float)Screen.height;
		// The 16:9 band is tested first, so exactly 1.7 falls to 17:10 and values just above it go
		// to 16:9. Portrait 3:4 is 0.75, and ratios such as 4:3 at 1.333 reach the final else.
		if (crtAR > 1.7 && crtAR < 1.8) {
				if (inAdvMode) {
						currentAspectRatio.comicCam = ar16x9AdvMode;
				} else {
						currentAspectRatio.comicCam = ar16x9ComicMode;
				}
				currentAspectRatio.advCam = ar16x9AdvCam;
                currentAspectRatio.challCam = ar16x9ChallCam;
		} else if (crtAR >= 1.49f && crtAR <= 1.51f) {
				if (inAdvMode) {
						currentAspectRatio.comicCam = ar3x2AdvMode;
				} else {
						currentAspectRatio.comicCam = ar3x2ComicMode;
				}
				currentAspectRatio.advCam = ar3x2AdvCam;
                currentAspectRatio.challCam = ar3x2ChallCam;
		} else if (crtAR >= 1.59f && crtAR <= 1.61f) {
				if (inAdvMode) {
						currentAspectRatio.comicCam = ar16x10AdvMode;
				} else {
						currentAspectRatio.comicCam = ar16x10ComicMode;
				}
				currentAspectRatio.advCam = ar16x10AdvCam;
                currentAspectRatio.challCam = ar16x10ChallCam;
		} else if (crtAR >= 1.69f && crtAR <= 1.71f) {
				if (inAdvMode) {
						currentAspectRatio.comicCam = ar17x10AdvMode;
				} else {
						currentAspectRatio.comicCam = ar17x10ComicMode;
				}
				currentAspectRatio.advCam = ar17x10AdvCam;
                currentAspectRatio.challCam = ar17x10ChallCam;
		} else if (crtAR >= .749f && crtAR <= .759f) {
				if (inAdvMode) {
						currentAspectRatio.comicCam = ar3x4AdvMode;
				} else {
						currentAspectRatio.comicCam = ar3x4ComicMode;
				}
				currentAspectRatio.advCam = ar3x4AdvCam;
                currentAspectRatio.challCam = ar3x4ChallCam;
		} else 	{  //4x3
				if (inAdvMode) {
						currentAspectRatio.comicCam = ar4x3AdvMode;
				} else {
						currentAspectRatio.comicCam = ar4x3ComicMode;
				}
				currentAspectRatio.advCam = ar4x3AdvCam;
                currentAspectRatio.challCam = ar4x3ChallCam;
		}

	}
}
