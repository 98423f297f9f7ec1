/*
 * Holds extension helpers for Unity objects. The Vector3 helpers return a copy with one or two
 * axes replaced. The public fade methods reuse the GameObject's MaterialAlphaControl or add one,
 * then call its Set with a fade direction and a material index. The private coroutines fade the
 * first renderer found in the object or its children. Fade-in runs until alpha reaches 1. Fade-out
 * runs until alpha reaches 0.01, or until a three-second time limit runs out. In both cases it
 * then sets alpha exactly and calls the finished callback.
 */
using UnityEngine;
using System.Collections;
using System;

public static class Extensions  {

	/// <summary>
	/// Vector3 is a struct, so only the parameter copy changes and the caller's variable stays as
	/// it was. For example, new Vector3(1,2,3).UpdateX(5) returns (5,2,3).
	/// </summary>
	public static Vector3 UpdateX(this Vector3 vector, float x) {
		vector.x = x;
		return vector;
	}

	public static Vector3 UpdateY(this Vector3 vector, float y) {
		vector.y = y;
		return vector;
	}
	
	public static Vector3 UpdateXY(this Vector3 vector, float x, float y) {
		vector.x = x;
		vector.y = y;
		return vector;
	}

    /// <summary>
    /// If no renderer is found, the coroutine stops at once and never calls finished.
    /// </summary>
    static IEnumerator fadeInOverlay(GameObject Overlay, Action finished, float speed = 1f) {
        
        Renderer renderer = Overlay.GetComponentInChildren<Renderer>();
        if (renderer == null) {
            yield break;
        }

        while (true) {
            // Alpha climbs by speed per second. For example, at speed 2 a fade from 0 reaches 1
            // after about half a second.
            renderer.material.color += new Color(0f, 0f, 0f, 1f) * Time.deltaTime * speed;
            if (renderer.material.color.a >= 1f) {

                // Sets alpha to exactly 1 before calling finished, so the callback sees a fully
                // opaque material.
                renderer.material.color = new Color(renderer.material.color.r,
                                                    renderer.material.color.g,
                                                    renderer.material.color.b,
                                                    1f);
                if (finished != null) {
                    finished();
                }
                break;
            }
            yield return new WaitForEndOfFrame();
        }
    }
    

    /// <summary>
    /// Fade in the gameObject's first (index: 0) material.
    /// </summary>
    public static void FadeIn(this GameObject gameObject, Action finished = null, float speed = 1f) {
        // Always works on material index 0, with direction true.
        fadeInHandle(gameObject, 0, finished, speed);
        
    }

    public static void FadeIn(this GameObject gameObject, MonoBehaviour on, Action finished = null, float speed = 1f) {
        // The MonoBehaviour argument is not passed on. This overload works just like the one
        // above.
        fadeInHandle(gameObject, 0, finished, speed);
    }

    public static void FadeOut(this GameObject gameObject, Action finished = null, float speed = 1f, MonoBehaviour from = null) {
        if (from == null) {
            from = InstancedMonoBehaviour<LevelScript>.Instance;
        }
        fadeOutHandle(gameObject, 0, finished, speed);
    }

    public static void FadeOut(this GameObject gameObject, int materialIndex, Action finished = null, float speed = 1f, MonoBehaviour from = null) {
        // The material index is passed through, so the fade can target a material other than the
        // first.
        fadeOutHandle(gameObject, materialIndex, finished, speed);
    }

    /// <summary>
    /// The GetComponent lookup means repeated fades on one object share one MaterialAlphaControl,
    /// and a new one is added only the first time. The only difference from fadeOutHandle is the
    /// third argument passed to Set: true here, false there.
    /// </summary>
    static void fadeInHandle(GameObject obj, int materialIndex, Action finished, float speed) {
        MaterialAlphaControl dualMaterialController = obj.GetComponent<MaterialAlphaControl>();
        if (dualMaterialController) {
        } else {
            dualMaterialController = obj.AddComponent<MaterialAlphaControl>();
            Debug.Log("Creating fader on " + obj.name,obj);
        }
        dualMaterialController.Set(finished, speed, true,materialIndex);
    }

    static void fadeOutHandle(GameObject obj, int materialIndex, Action finished, float speed) {
        MaterialAlphaControl fader = obj.GetComponent<MaterialAlphaControl>();
        if (fader) {
        } else {
            fader = obj.AddComponent<MaterialAlphaControl>();
            Debug.Log("Creating fader on " + obj.name, obj);
        }
        fader.Set(finished, speed, false,materialIndex);
    }


    /// <summary>
    /// Gives up after a fixed time limit, so a fade that would never reach 0.01 still ends and
    /// still calls finished.
    /// </summary>
    static IEnumerator fadeOutOverlay(GameObject Overlay, Action finished, float speed = 1f) {
        Renderer renderer = Overlay.GetComponentInChildren<Renderer>();
        if (renderer == null) {
            yield break;
        } 

        float totalTimeSpent = 0f;
        // overall it looks better to hide the scene while the level is revealing itself.
        // this could have an action applied to it.
        while (true) {
            // The timer is scaled by speed. For example, at speed 0.5 the 3-unit limit is reached
            // after about 6 real seconds, and at speed 2 after about 1.5.
            totalTimeSpent += Time.deltaTime * speed;
            renderer.material.color -= new Color(0f, 0f, 0f, 1f) * Time.deltaTime * speed;
            // The fade stops at 0.01 rather than exactly 0, because frame-sized steps rarely land
            // on zero. Alpha is then set to 0.
            if (renderer.material.color.a <= 0.01f) {
                renderer.material.color = new Color(renderer.material.color.r,
                                                    renderer.material.color.g,
                                                    renderer.material.color.b,
                                                    0f);
                if (finished != null) {
                    finished();
                }
                break;
            } else if (totalTimeSpent > 3f) { // this is usually a sign of having forgotten to setup the transitions. health system changing, for example. 
                Debug.LogWarning("Late exit fade");
                renderer.material.color = new Color(renderer.material.color.r,
                                                    renderer.material.color.g,
                                                    renderer.material.color.b,
                                                    0f);
                if (finished != null) {
                    finished();
                }
                break;
            }
            yield return new WaitForEndOfFrame();
        }
    }

    /// <summary>
    /// Same as the overload above, but it works on renderer.materials[materialIndex]. The index
    /// must be within that array, or the first access throws.
    /// </summary>
    static IEnumerator fadeOutOverlay(GameObject Overlay, int materialIndex, Action finished, float speed = 1f) {
        Renderer renderer = Overlay.GetComponentInChildren<Renderer>();
        if (renderer == null) {
            yield break;
        }

        float totalTimeSpent = 0f;
        // overall it looks better to hide the scene while the level is revealing itself.
        // this could have an action applied to it.
        while (true) {
            totalTimeSpent += Time.deltaTime * speed;
            // Unity's renderer.materials gives this renderer its own material instances, so the
            // colour change does not alter the shared asset.
            renderer.materials[materialIndex].color -= new Color(0f, 0f, 0f, 1f) * Time.deltaTime * speed;
            if (renderer.materials[materialIndex].color.a <= 0.01f) {
                renderer.materials[materialIndex].color = new Color(renderer.materials[materialIndex].color.r,
                                                    renderer.materials[materialIndex].color.g,
                                                    renderer.materials[materialIndex].color.b,
                                                    0f);
                if (finished != null) {
                    finished();
                }
                break;
            } else if (totalTimeSpent > 3f) { // this is usually a sign of having forgotten to setup the transitions. health system changing, for example. 
                Debug.LogWarning("Late exit fade");
                renderer.materials[materialIndex].color = new Color(renderer.materials[materialIndex].color.r,
                                                    renderer.materials[materialIndex].color.g,
                                                    renderer.materials[materialIndex].color.b,
                                                    0f);
                if (finished != null) {
                    finished();
                }
                break;
            }
            yield return new WaitForEndOfFrame();
        }
    }
} // class::Extensions
