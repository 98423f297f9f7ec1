using UnityEngine;

public class FPSCounter : MonoBehaviour
{
    public float updateInterval = 0.5F;

    private float accum = 0; // FPS accumulated over the interval
    private int frames = 0; // Frames drawn over the interval
    private float timeleft; // Left time for current interval

    void Start()
    {
        timeleft = updateInterval;
    }

    void OnGUI()
    {
        // Mean of per-frame FPS samples, e.g. 25 frames at 0.02 s give accum 1250, and 1250 / 25 =
        // 50.
        float fps = accum / frames;
        string format = string.Format("{0:F2} FPS", fps);
        GUILayout.Label(format);
    }

    void Update()
    {
        timeleft -= Time.deltaTime;
        // Scaled by timeScale, so slowed time lowers the reading and a timeScale of 0 adds
        // nothing.
        accum += Time.timeScale / Time.deltaTime;
        ++frames;

        // The average restarts every updateInterval seconds, so the label shows the current
        // interval only.
        if (timeleft <= 0.0)
        {
            timeleft = updateInterval;
            accum = 0;
            frames = 0;
        }
    }
}
