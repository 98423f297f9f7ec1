/*
 * Static helpers that position and animate RectTransforms. Some place one element beside another
 * using their anchored positions and scaled sizes. ConvertPosition shifts points between a center
 * origin and a top-left origin. CenterUIAtWorldPosition maps a world point to an anchored UI
 * position through the current challenge camera and the comic camera, picking one of three routes
 * by challenge mode. The IEnumerator methods are coroutines: a MonoBehaviour must run them with
 * StartCoroutine, and they change the transform once per step until their time runs out.
 */
using UnityEngine;

using System.Collections;
using System;
using UnityEngine.UI;

public static class UIHelper { 
    
    public enum AnchorType {
        TopLeft,         
        Center
    }

    /// <summary>
    /// Used by the GameObject overloads of GetWidth and GetHeight. A missing RectTransform throws
    /// at once and never returns null.
    /// </summary>
    private static RectTransform GetGORect(GameObject obj) {
        RectTransform rect = obj.GetComponent<RectTransform>();

        if(rect == null) {
            throw new MissingComponentException("GameObject(" + obj.name + ") does not have a RectTransform component");
        }

        return rect;
    }

    public static Vector2 ConvertPosition(Vector2 position, RectTransform screenRect, AnchorType fromType, AnchorType toType) {
        return ConvertPosition(position, screenRect.rect, fromType, toType);
    }
    /// <summary>
    /// Only two pairs of anchors are handled. Passing the same anchor on both sides throws. For an
    /// 800x600 rect, the center-origin point (0,0) becomes (400,300), and the reverse conversion
    /// subtracts the same half sizes.
    /// </summary>
    public static Vector2 ConvertPosition(Vector2 position, Rect screenRect, AnchorType fromType, AnchorType toType) {
        
        if(fromType == AnchorType.Center && toType == AnchorType.TopLeft) {
            // Writes the converted x value to the log on every Center-to-TopLeft call.
            Debug.Log(position.x + (screenRect.width) / 2);
            return new Vector2(position.x + (screenRect.width) / 2, position.y + (screenRect.height) / 2);
        } 
        else if(fromType == AnchorType.TopLeft && toType == AnchorType.Center) {
            return new Vector2(position.x - (screenRect.width / 2), position.y - (screenRect.height / 2) );

        } else {
            throw new UnityException("Convert logic not yet written for the given anchors");
        }
    }

    /// <summary>
    /// Offsets by half of each height so the two elements meet edge to edge. A 40-high element
    /// above a 100-high one ends up 70 units higher. Both transforms need the same parent and
    /// anchors for their anchoredPosition values to be compared directly.
    /// </summary>
    public static void PlaceAboveUIElement(RectTransform toBePlaced, RectTransform uiElement) {
        Vector2 position = uiElement.anchoredPosition;
        position.y += GetHeight(toBePlaced)/2 + GetHeight(uiElement)/2;

        toBePlaced.anchoredPosition = position;
    }
    public static void PlaceBelowUIElement(RectTransform toBePlaced, RectTransform uiElement) {
        Vector2 position = uiElement.anchoredPosition;
        position.y -= GetHeight(toBePlaced)/2 + GetHeight(uiElement)/2;

        toBePlaced.anchoredPosition = position;
    }
    /// <summary>
    /// Keeps the x value and moves down by half of toBePlaced's own height. With centered pivots,
    /// its top edge then sits at uiElement's center.
    /// </summary>
    public static void PlaceCenterUIElement(RectTransform toBePlaced, RectTransform uiElement) {
        Vector2 position = uiElement.anchoredPosition;
        position.y -= GetHeight(toBePlaced)/2;

        toBePlaced.anchoredPosition = position;
    }
    public static void PlaceRightUIElement(RectTransform toBePlaced, RectTransform uiElement) {
        Vector2 position = uiElement.anchoredPosition;
        position.x +=  GetWidth(toBePlaced)/2 + GetWidth(uiElement)/2;

        toBePlaced.anchoredPosition = position;
    }

    /// <summary>
    /// The size is sizeDelta times localScale, which matches the shown size only when the anchors
    /// are together. Because this one is an extension method, rect.GetWidth() also works.
    /// </summary>
    public static float GetWidth(this RectTransform rect) { return rect.localScale.x * rect.sizeDelta.x; }
    public static float GetHeight(RectTransform rect) { return rect.localScale.y * rect.sizeDelta.y; }

    public static float GetWidth(GameObject obj) { return GetWidth(GetGORect(obj)); }
    public static float GetHeight(GameObject obj) { return GetHeight(GetGORect(obj)); }


    public static void CenterUIAtWorldPosition(Vector3 atPosition, RectTransform uiTransform) {
        // Each branch turns a viewport point into an offset from the center, clamps it, and
        // converts it to pixels with the comic camera. The result is used as an anchoredPosition,
        // so the UI element is expected to be anchored at the center.
        if(InstancedMonoBehaviour<ChallengeGUI>.Instance.IsAdventureModeChallenge) {
            //Translates the ui element to the center of where we want it

            //Get the % acros so I don't have to worry about stuff

            Vector3 viewportValue = InstancedMonoBehaviour<ChallengeGUI>.Instance.ChallengeCamera.WorldToViewportPoint(atPosition);
            viewportValue.z = 0;

            // Changes 0..1 viewport values into offsets from the center. A point at viewport
            // (0.9,0.5) becomes (0.4,0), is clamped to (0.32,0), and becomes 320 pixels on a
            // 1000-pixel-wide camera.
            viewportValue -= new Vector3(0.5f, 0.5f);

            viewportValue.x = Mathf.Clamp(viewportValue.x, -0.32f, 0.32f);
            viewportValue.y = Mathf.Clamp(viewportValue.y, -0.282f, 0.23f);

            viewportValue = InstancedMonoBehaviour<ComicCamera>.Instance.GetComponent<Camera>().ViewportToScreenPoint(viewportValue);

            uiTransform.anchoredPosition = viewportValue;
        }
        else if(InstancedMonoBehaviour<ChallengeGUI>.Instance.CurrentChallenge.CombatChallengeType == UpdatedCombatChallenge.ECombatChallengeType.NEW_COMIC 
            || InstancedMonoBehaviour<ChallengeGUI>.Instance.CurrentChallenge.CombatChallengeType == UpdatedCombatChallenge.ECombatChallengeType.QUEST)
        {
            Camera challengeCam = InstancedMonoBehaviour<ChallengeGUI>.Instance.CurrentChallenge.Camera;
            ForceAspectRatioAndLocks challengeCamLocks = challengeCam.transform.GetComponent<ForceAspectRatioAndLocks>();

			Vector3 viewportValue = challengeCam.WorldToViewportPoint(atPosition);
			viewportValue.x -= 0.5f;
			viewportValue.y -= 0.5f;
			// The centered viewport offset is treated as a local point of the ForceAspectTo object
			// and moved into world space, so the comic camera can project it.
			Vector3 positionOnAdventureCam = challengeCamLocks.ForceAspectTo.transform.localToWorldMatrix.MultiplyPoint(viewportValue);
			viewportValue = InstancedMonoBehaviour<ComicCamera>.Instance.GetComponent<Camera>().WorldToViewportPoint(positionOnAdventureCam);

			viewportValue.x -= 0.5f;
			viewportValue.y -= 0.5f;

			Vector2 normalizedValue = new Vector2(viewportValue.x, viewportValue.y);

			normalizedValue.x = Mathf.Clamp(normalizedValue.x, -0.32f, 0.32f);
			normalizedValue.y = Mathf.Clamp(normalizedValue.y, -0.282f, 0.23f);

			normalizedValue = InstancedMonoBehaviour<ComicCamera>.Instance.GetComponent<Camera>().ViewportToScreenPoint(normalizedValue);

			uiTransform.anchoredPosition = normalizedValue;
		}
		else {

            Camera thisCamera = InstancedMonoBehaviour<ChallengeGUI>.Instance.ViewportCamera;

			CameraLock thisCameraLock = thisCamera.transform.parent.GetComponent<CameraLock>();

			const float ideal_viewable_area_width = 4.0f / 3.0f;	// The width of where the fixed UI element is located (regardless of screen)
            float aspect_ratio = (float)Screen.width / (float)Screen.height;
			// Example: on a 16:9 screen, 1.333/1.778 gives 0.75. The top-left point then shifts
			// left by (1-0.75)/2 = 0.125 of the viewport.
			float ui_element_scale = ideal_viewable_area_width / aspect_ratio; // if aspect_ratio < ideal_viewable_area_width scale it down. work it out.
			Vector3 topLeftOfFixedUIElement = InstancedMonoBehaviour<ComicCamera>.Instance.GetComponent<Camera>().WorldToViewportPoint(thisCameraLock.TopLeftLock.transform.position) // gets the viewport position
				+ new Vector3(-(1.0f - ui_element_scale) / 2.0f, 0, 0);												   // then appends the movement I'll have to tweak the shifted part

            Vector3 challengeViewport = InstancedMonoBehaviour<ChallengeGUI>.Instance.CurrentChallenge.Camera.WorldToViewportPoint(atPosition);
            Vector3 viewportValue = thisCamera.WorldToViewportPoint(atPosition);
			// Adds the locked top-left corner's viewport offset to the point's viewport position,
			// then centers the sum on 0.5.
			Vector2 normalizedValue = new Vector2(viewportValue.x + topLeftOfFixedUIElement.x, viewportValue.y - (1.0f - topLeftOfFixedUIElement.y)) - new Vector2(0.5f, 0.5f);

			normalizedValue.x = Mathf.Clamp(normalizedValue.x, -0.36f, 0.36f);
			normalizedValue.y = Mathf.Clamp(normalizedValue.y, -0.25f, 0.1f);

            normalizedValue = InstancedMonoBehaviour<ComicCamera>.Instance.GetComponent<Camera>().ViewportToScreenPoint(normalizedValue);

            uiTransform.anchoredPosition = normalizedValue;
        }
    }

    /// <summary>
    /// A rotation of -1 means "leave the rotation as it is". Any other value lerps the Euler angles
    /// toward (0,0,rotation). The position snaps to toPosition at the end, but the rotation keeps
    /// its last lerped value. A time of 0 or less skips the loop and only snaps.
    /// </summary>
    public static IEnumerator MoveToCoroutine(RectTransform rectTransform, Vector2 toPosition, float time, float rotation = -1f, float shakeMagnitude = 0) {
        float timer = 0;
        Vector2 fromPosition = rectTransform.anchoredPosition;

		Vector3 oldRotation = rectTransform.rotation.eulerAngles;

        while(timer < time) {
            // Each step adds a random offset inside a circle of radius shakeMagnitude, so a value
            // of 0 gives a smooth move.
            rectTransform.anchoredPosition = Vector2.Lerp(fromPosition, toPosition, timer/time) + (UnityEngine.Random.insideUnitCircle * shakeMagnitude);
			if (rotation != -1f) {
				rectTransform.rotation = Quaternion.Euler (Vector3.Lerp (oldRotation, Vector3.forward * rotation, timer / time));
			}
			timer += Time.deltaTime;
            yield return new WaitForSeconds(Time.deltaTime);
        }

        rectTransform.anchoredPosition = toPosition;

        yield break;
    }
    /// <summary>
    /// The position jitters around where it started and is put back exactly once the time has run
    /// out.
    /// </summary>
    public static IEnumerator ShakeCoroutine(RectTransform rectTransform, float magnitude, float time) {
        float timer = 0;
        Vector2 oldPosition = rectTransform.anchoredPosition;

		while(timer < time) {
            rectTransform.anchoredPosition = oldPosition + (UnityEngine.Random.insideUnitCircle * magnitude);

            timer += Time.deltaTime;
            yield return new WaitForSeconds(Time.deltaTime);
        }

        rectTransform.anchoredPosition = oldPosition;
        
        yield break;
    }
    /// <summary>
    /// The starting scale is read from z alone, and every step writes a uniform scale. Any scale
    /// that differs per axis is lost from the first step on.
    /// </summary>
    public static IEnumerator ChangeScaleCoroutine(this RectTransform rectTransform, float newScale, float time) {
        float timer = 0;
        float oldScale = rectTransform.localScale.z;

        while(timer < time) {
            rectTransform.localScale = Vector3.one * Mathf.Lerp(oldScale, newScale, timer/time);
            timer += Time.deltaTime;
            yield return new WaitForEndOfFrame();
        }

        rectTransform.localScale = Vector3.one * newScale;

        yield break;
    }
}
