/*
 * Crops this camera's viewport so that TopLeftLock's position, as seen by another camera, becomes
 * the top-left corner of this camera's view. Each LateUpdate can switch the camera off while no
 * lock is set, then recomputes the crop.
 */
using System;
using UnityEngine;

public class CameraLock : MonoBehaviour
{
    [NonSerialized]
    [HideInInspector]
    public Camera ComicCamera;

    public CameraLockObject TopLeftLock;
    public Camera OverrideCamera;
    public bool DisableCameraIfNoLock;

    //Debugging
    public Vector2 viewPortOffset;

    /// <summary>
    /// An override camera replaces the lookup of the ComicCamera instance, which happens only while
    /// ComicCamera is null.
    /// </summary>
    void Start()
    {
        if (OverrideCamera != null)
        {
            ComicCamera = OverrideCamera;
        }
    }

    void LateUpdate()
    {


        if (TopLeftLock == null && DisableCameraIfNoLock)
        { GetComponent<Camera>().enabled = false; }
        if (TopLeftLock && !GetComponent<Camera>().enabled && DisableCameraIfNoLock)
        { GetComponent<Camera>().enabled = true; }

        UpdateCameraLock();
    }

    private void UpdateCameraLock()
    {
        // The reference is fetched lazily and the rest of that frame is skipped, so cropping
        // starts on the next LateUpdate.
        if (ComicCamera == null)
        {
            if (InstancedMonoBehaviour<ComicCamera>.Instance)
            {
                ComicCamera = InstancedMonoBehaviour<ComicCamera>.Instance.GetComponent<Camera>();
            }
            return;
        }

        if (TopLeftLock == null || (!GetComponent<Camera>().enabled)) { return; }

        // Calculate offset
        float targetAspect = 4f / 3f;

        float windowAspect = (float)Screen.width / (float)Screen.height;
        float scaleHeight = targetAspect / windowAspect;
        // Gives the width of each side bar for a 4:3 image on the current screen, as a viewport
        // fraction. Example: on 16:9, scaleHeight is 1.333 / 1.778 = 0.75, so timberFactor is
        // 0.125.
        float timberFactor = (1.0f - scaleHeight) / 2.0f;

        Vector3 anchorOffset = ComicCamera.WorldToViewportPoint(TopLeftLock.transform.position)+ new Vector3(-timberFactor,0,0);

        // Example: a lock at viewport (0.3, 0.8) with no bars gives an offset of (-0.3, 0.2). The
        // code below turns that into a rect with x 0.3, y 0, width 0.7 and height 0.8, whose
        // top-left corner is the lock point.
        viewPortOffset = new Vector2(-anchorOffset.x, 1 - anchorOffset.y);

        // Calculate crop to offset viewport
        Rect croppedRect = new Rect(0f, 0f, 1f, 1f);
        Vector2 flipOffset = Vector2.one;

        if (viewPortOffset.y >= 0)
        {
            croppedRect.height = 1 - viewPortOffset.y;
            flipOffset.y = 1f;
        }
        else
        {
            // -y
            croppedRect.y = -viewPortOffset.y;
            croppedRect.height = 1 + viewPortOffset.y;
            flipOffset.y = -1f;
        }

        if (viewPortOffset.x >= 0)
        {
            croppedRect.width = 1 - viewPortOffset.x;
            flipOffset.x = 1f;
        }
        else
        {
            croppedRect.x = -viewPortOffset.x;
            croppedRect.width = 1 + viewPortOffset.x;
            flipOffset.x = -1f;
        }

        // Avoid 0 dimension
        if (croppedRect.width == 0 ) { croppedRect.width=0.001f; }
        if (croppedRect.height == 0) { croppedRect.height=0.001f; }

        // Apply crop
        GetComponent<Camera>().rect = new Rect(0, 0, 1, 1);
        // The projection is reset while the rect still covers the full screen; the crop is applied
        // only afterwards.
        GetComponent<Camera>().ResetProjectionMatrix();
        Matrix4x4 perspCam = GetComponent<Camera>().projectionMatrix;
        GetComponent<Camera>().rect = croppedRect;
    }
}
