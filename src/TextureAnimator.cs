/*
 * Scrolls a material's main texture across a sprite-sheet grid each frame, with rowNumber and
 * colNumber shifting the starting cell.
 */
using UnityEngine;

public class TextureAnimator : MonoBehaviour {
  public int colCount = 4;
  public int rowCount = 4;
  public int totalCells = 4;
  public int fps = 10;
  public bool PlayOnce;
  public bool Stopped;
  private Vector2 offset;

  public int rowNumber;
  public int colNumber;

  private void Update() {
    SetSpriteAnimation(colCount, rowCount, rowNumber, colNumber, totalCells, fps);
  }

  private void SetSpriteAnimation(int colCount, int rowCount, int rowNumber, int colNumber, int totalCells, int fps) {
    if (Stopped) {
      return;
    }

    // Example: fps 10, a 4×4 grid, totalCells 4 and time 0.73 s give index 7 % 4 = 3, so u is 3, v
    // is 0 and the offset is (0.75, 0.75).
    var index = (int) (Time.time * fps);
    index = index % totalCells;

    var size = new Vector2(1.0f / colCount, 1.0f / rowCount);

    var uIndex = index % colCount;
    var vIndex = index / colCount;

    var offset = new Vector2((uIndex + colNumber) * size.x, (1.0f - size.y) - (vIndex + rowNumber) * size.y);

    GetComponent<Renderer>().material.SetTextureOffset("_MainTex", offset);
    GetComponent<Renderer>().material.SetTextureScale("_MainTex", size);

    // PlayOnce stops on the last cell. The cell comes from Time.time, not from when playing began.
    if (index % totalCells == totalCells - 1) {
      if (PlayOnce) {
        Stopped = true;
        return;
      }
    }
  }
}
