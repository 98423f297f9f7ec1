/*
 * Draws three stacked buttons, each 80% of the screen wide and 20% tall, that load one of three
 * scenes by name.
 */
using UnityEngine;

public class LevelLoaderUIForMemoryTests : MonoBehaviour {

    void OnGUI()
    {

        float buttonHeight = Screen.height * 0.2f;
        // Step between button tops: one button height plus a 5% gap, so on a 1000-pixel screen the
        // tops sit at 0, 250 and 500.
        float buttonMargin = (Screen.height * 0.05f) + buttonHeight;
        if (GUI.Button(new Rect(0, 0, Screen.width * 0.8f, buttonHeight), "Scene with Disabled Arenas."))
        {

            Application.LoadLevel("FullyLoaded");
        }

        if (GUI.Button(new Rect(0, buttonMargin, Screen.width * 0.8f, Screen.height * 0.2f), "Scene with Room Loaded at runtime."))
        {
            Application.LoadLevel("RuntimeLoading");
        }

        if (GUI.Button(new Rect(0, buttonMargin * 2, Screen.width * 0.8f, Screen.height * 0.2f), "Normal Scene (As Was)"))
        {
            Application.LoadLevel("Preloaded");
        }
        


    }
}
