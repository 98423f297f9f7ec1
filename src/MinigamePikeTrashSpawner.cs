using UnityEngine;

public class MinigamePikeTrashSpawner : MonoBehaviour {
  public bool waitForCartguy;

  // Update is called once per frame
  private void Update() {
    if (waitForCartguy) { }
  }

  private void OnGUI() {
    // Draws a fixed debug label in the top-left while the flag is set.
    if (waitForCartguy) {
      GUI.Box(new Rect(10, 10, 150, 25), "Wait for cart guy");
    }
  }
}
