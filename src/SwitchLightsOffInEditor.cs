/*
 * Finds every active Light on each enable, in edit mode too, forces them on when playing, and
 * offers buttons that switch them all.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

[ExecuteInEditMode]
public class SwitchLightsOffInEditor : MonoBehaviour {
    [SerializeField]
    public List<Light> lights;



	// Use this for initialization
	void OnEnable () {
        // Only lights found at enable are in the list, so lights added later are missed until the
        // component is re-enabled.
        lights = FindObjectsOfType<Light>().ToList();
        if (Application.isPlaying)
        {
            foreach (Light l in lights) l.enabled = true;
        }
	}
	
    [Renronex.DebugButton]
    void LightsON()
    {
        foreach (Light l in lights) l.enabled = true;
    }

    [Renronex.DebugButton]
    void LightsOFF()
    {
        foreach (Light l in lights) l.enabled = false;
    }
}
