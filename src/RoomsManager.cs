/*
 * Draws loadingImage in the GUI pass while displayLoading is on, scaled to sizePercentage of its
 * pixel size and placed from the bottom-right screen corner by xPos and yPos.
 */
using UnityEngine;

public class RoomsManager : MonoBehaviour {

	public Texture2D loadingImage;
	public bool displayLoading = false;
	public Chapter2ExplorationCamera CurrentRoom = null;

	public float xPos = -10;
	public float yPos = -10;
	public float sizePercentage = 60.0f;
	private float xSize = 10;
	private float ySize = 10;

	public string roomPrefix = "Ch4NightRoom_";
	
	void OnGUI(){
		if (loadingImage && displayLoading) {
			// A 200 by 100 image at 60 percent draws as 120 by 60; with xPos -10 its right edge
			// sits 10 pixels inside the screen's right edge.
			xSize = loadingImage.width * sizePercentage * 0.01f;
			ySize = loadingImage.height * sizePercentage * 0.01f;
			GUI.DrawTexture(new Rect(Screen.width + xPos - xSize, Screen.height + yPos - ySize, xSize, ySize), loadingImage);
		}
	}

	public void ShouldDisplayLoading(bool shouldDisplay) {
		// Sets the flag read by OnGUI and logs each call.
		Debug.Log("Display Loading: " + shouldDisplay);
		displayLoading = shouldDisplay;
	}
}
