/*
 * Shows frame time and frame rate in the top-left corner from a frame duration that is smoothed in
 * Update and drawn in OnGUI.
 */
using UnityEngine;

public class FPSDisplay : MonoBehaviour {

    float deltaTime = 0.0f;

    void Update()
    {
        // Moving average that closes 10% of the gap each frame, e.g. 0.02 followed by a 0.03 s
        // frame gives 0.021.
        deltaTime += (Time.deltaTime - deltaTime) * 0.1f;
    }

    void OnGUI()
    {
        int w = Screen.width, h = Screen.height;

        GUIStyle style = new GUIStyle();

        // Label and font height are 2% of screen height with integer division, e.g. 1080 pixels
        // gives 21.
        Rect rect = new Rect(0, 0, w, h * 2 / 100);
        style.alignment = TextAnchor.UpperLeft;
        style.fontSize = h * 2 / 100;
        style.normal.textColor = new Color(0.0f, 0.0f, 0.5f, 1);
        float msec = deltaTime * 1000.0f;
        float fps = 1.0f / deltaTime;
        string text = string.Format("{0:0.0} ms ({1:0.} fps)", msec, fps);
        GUI.Label(rect, text, style);
    }
}
