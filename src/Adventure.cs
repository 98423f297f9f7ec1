/*
 * Lets a scene object fade a full-screen overlay in or out and be looked up by name. Awake fills
 * in the camera if none was assigned. FadeInOverlay and FadeOutOverlay each start a coroutine that
 * changes the overlay material's alpha once per frame until it reaches its limit.
 * GetAdventureByName finds a scene object by name and returns its Adventure component, if it has
 * one.
 */
using UnityEngine;
using System.Collections;

public class Adventure : MonoBehaviour {

    public Camera Camera;
    public GameObject Overlay;

	// Use this for initialization
    void Awake()
    {
        // An unassigned camera is taken from the first ExplorationCamera found on this object or
        // its children.
        if (Camera == null)
        {
            Camera = GetComponentInChildren<ExplorationCamera>().GetComponent<Camera>();
        }
    }

    public void FadeInOverlay()
    {
        StartCoroutine(fadeInOverlay());
    }

    IEnumerator fadeInOverlay()
    {
        while (true)
        {
            if (Overlay != null)
            {
                // Alpha rises by one per second of frame time, starting from whatever alpha the
                // material already has. For example, at 60 frames per second it rises by about
                // 0.0167 per frame, so going from 0 to 1 takes about 60 frames.
                Overlay.GetComponent<Renderer>().material.color += new Color(0f, 0f, 0f, 1f) * Time.deltaTime;
                if (Overlay.GetComponent<Renderer>().material.color.a >= 1f)
                {
                    // Sets alpha to exactly 1, since the last step usually overshoots it. The
                    // colour channels are kept.
                    Overlay.GetComponent<Renderer>().material.color = new Color(Overlay.GetComponent<Renderer>().material.color.r,
                                                                                Overlay.GetComponent<Renderer>().material.color.g,
                                                                                Overlay.GetComponent<Renderer>().material.color.b,
                                                                                1f);
                    break;
                }
            }
            else
            {
                // The fade ends on the first frame if no overlay is set, and it changes nothing.
                Debug.LogError("No overlay for " + name);
                break;
            }

            yield return new WaitForEndOfFrame();
        }
    }

    IEnumerator fadeOutOverlay()
    {
        while (true)
        {
            if (Overlay != null)
            {
                Overlay.GetComponent<Renderer>().material.color -= new Color(0f, 0f, 0f, 1f) * Time.deltaTime;
                // The fade ends once alpha is at or below 0.01 rather than exactly 0, because
                // frame-sized steps seldom land on zero. Alpha is then set to exactly 0.
                if (Overlay.GetComponent<Renderer>().material.color.a <= 0.01f)
                {
                    Overlay.GetComponent<Renderer>().material.color = new Color(Overlay.GetComponent<Renderer>().material.color.r,
                                                                                Overlay.GetComponent<Renderer>().material.color.g,
                                                                                Overlay.GetComponent<Renderer>().material.color.b, 
                                                                                0f);
                    break;
                }
            }
            else
            {
                Debug.LogError("No overlay for " + name);
                break;
            }

            yield return new WaitForEndOfFrame();
        }   
    } 

    public void FadeOutOverlay()
    {
        StartCoroutine(fadeOutOverlay());
    }

    /// <summary>
    /// find an adventure in a scene
    /// </summary>
    public static Adventure GetAdventureByName(string name)
    {
        // Stays null if no object has that name or the object has no Adventure component.
        Adventure adventure = null;
        GameObject go = GameObject.Find(name);

        if (go != null)
        {
            adventure = go.GetComponent<Adventure>();
        }

        return adventure;
    }
}
