/*
 * Drives the main comic camera. It keeps the black side panels at a fixed offset, shakes a child
 * shake object and the active combat challenge's camera on request, and clips another camera's
 * viewport to a locked world point. LockCameraToPoint only stores the camera and point, and
 * LateUpdate applies the lock every frame until UnlockCamera clears it. Shakes run as coroutines
 * and may overlap, sharing one saved origin through a running counter, while continuous shake is
 * applied in Update from a stored magnitude. It also shows or hides the restart button and places
 * the challenge-finished screen.
 */
using System.Collections;
using UnityEngine;
using SolnoVik.V3.Gameplay.CombatChallenge;

/// <summary>
/// Sits on the Main Camera of the game and controls the positioning of the camera and the special material on the
/// camera that renders the transitions when going from one window to the next
/// </summary>
public class ComicCamera : InstancedMonoBehaviour<ComicCamera>
{
    public Vector3 TargetPoint;
    public Camera Camera;

	public Camera LockedCamera;
	public Vector3 LockedPoint;

    public GameObject CombatChallengeLoadingScreen;

    public DamageNumbers DamageNumbers;

    public GameObject RightBlackPanel;
    public GameObject LeftBlackPanel;

    public float sidepanelOffset = 7.58f;

    internal CameraManager camManager;

    private float continousCameraShake = 0;
    public GameObject ShakeObject;
    private int runningShakes = 0;
    private Vector3 shakeOrigin;

	public ComicRestartChallengeButton RestartButton;

    private void Awake()
    {
        Camera = GetComponent<Camera>();
        TargetPoint = transform.position;       //Force CameraLock before start is called
        // The manager is found by object name and may stay null, so SetAspectRatio checks it
        // before use.
        GameObject camManagerObj = GameObject.Find("CameraManager");
        if(camManagerObj!=null)
            camManager = camManagerObj.GetComponent<CameraManager>();
    }
	
	public void MoveTo(Vector3 targetPoint)
	{
		TargetPoint = targetPoint;
	}

	public void LockCameraToPoint(Camera pcam, Vector3 point)
	{
		LockedCamera = pcam;
        LockedPoint = point;
	}

	public void UnlockCamera()
	{
		LockedCamera = null;
	}

    private void SetAspectRatio()
    {
        if (camManager)
        {
            camManager.setComicCam();
            camManager.setAdvCam();
        }
            
    }

    private void LateUpdate()
	{
		// Runs after every Update, so the viewport rect is computed from this frame's camera
		// position.
		UpdateCameraLock();
    }

    // Update is called once per frame
    private void Update () 
	{
        // The side panels are reset to plus or minus sidepanelOffset every frame, which overrides
        // any other change to their local position.
        this.RightBlackPanel.transform.localPosition = Vector3.right * this.sidepanelOffset;
        this.LeftBlackPanel.transform.localPosition = Vector3.left * this.sidepanelOffset;

		// Each frame picks a new offset in [-magnitude, magnitude] on x and y. For 0.2, the shake
		// object lands anywhere in a 0.4 by 0.4 square around local zero.
		if (continousCameraShake > 0)
	    {
		    float x = (Random.value * 2f - 1f);
		    float y = (Random.value * 2f - 1f);

		    x *= continousCameraShake;
		    y *= continousCameraShake;

		    this.ShakeObject.transform.localPosition = new Vector3(x, y, 0);
		}
    }

	IEnumerator Shake(float duration, float magnitude)
	{
		float elapsed = 0.0f;

		// Only the first of several overlapping shakes captures the origin, so a later shake never
		// saves a position that is already offset.
		if (runningShakes == 0)
			shakeOrigin = this.ShakeObject.transform.localPosition;
		runningShakes++;
		Vector3 originalCamPos = shakeOrigin;

		while (elapsed < duration)
		{
			elapsed += Time.deltaTime;

			float percentComplete = elapsed / duration;
			// The damper stays at 1 for the first 75% of the duration and then falls linearly to
			// 0. At 87.5% complete, 4*0.875-3 = 0.5, which gives half magnitude.
			float damper = 1.0f - Mathf.Clamp(4.0f * percentComplete - 3.0f, 0.0f, 1.0f);

			// map value to [-1, 1]
			float x = Random.value * 2.0f - 1.0f;
			float y = Random.value * 2.0f - 1.0f;
			x *= magnitude * damper;
			y *= magnitude * damper;

            this.ShakeObject.transform.localPosition = new Vector3(originalCamPos.x + x, originalCamPos.y + y, originalCamPos.z);

			yield return null;
		}

        // Restores the position captured before the first of any overlapping shakes started.
        runningShakes--;
        this.ShakeObject.transform.localPosition = originalCamPos;
	}

    IEnumerator ShakeOther(Camera cam, float duration, float magnitude)
    {
        float elapsed = 0.0f;

        // Shakes the camera in world space around its starting position and restores that position
        // at the end. Overlapping calls each save whatever position they found.
        Vector3 originalCamPos = cam.transform.position;

        while (elapsed < duration)
        {
            elapsed += Time.deltaTime;

            float percentComplete = elapsed / duration;
            float damper = 1.0f - Mathf.Clamp(4.0f * percentComplete - 3.0f, 0.0f, 1.0f);

            // map value to [-1, 1]
            float x = Random.value * 2.0f - 1.0f;
            float y = Random.value * 2.0f - 1.0f;
            x *= magnitude * damper;
            y *= magnitude * damper;

            cam.transform.position = new Vector3(originalCamPos.x + x, originalCamPos.y + y, originalCamPos.z);

            yield return null;
        }

        cam.transform.position = originalCamPos;
    }

	private void UpdateCameraLock()
	{
        if (this.LockedCamera == null) return;

		// The locked point's viewport position sets the visible region. For a point at (0.25,
		// 0.75), the rect becomes x 0.25, y 0, width 0.75, height 0.75, with invDir (-1, 1).
		Vector3 screenPos = this.GetComponent<Camera>().WorldToViewportPoint(this.LockedPoint);
		Vector2 ratio = new Vector3();
		ratio.y = 1.0f - screenPos.y;
		ratio.x = -screenPos.x;
		Rect scissorRect = new Rect(0, 0, 1, 1);
		Vector2 invDir = Vector2.one;
		if(ratio.y >= 0)
		{
			scissorRect.height = 1.0f - ratio.y;
			invDir.y = 1;
		}
		else
		{
			scissorRect.y = -ratio.y;
			scissorRect.height = 1.0f + ratio.y;
			invDir.y = -1;
		}
		if(ratio.x >= 0)
		{
			scissorRect.width = 1.0f - ratio.x;
			invDir.x = 1;
		}
		else
		{
			scissorRect.x = -ratio.x;
			scissorRect.width = 1.0f + ratio.x;
			invDir.x = -1;
		}
		// A zero size is raised to 0.001 because the matrix below divides by width and height.
		scissorRect.width = scissorRect.width == 0 ? 0.001f : scissorRect.width;
		scissorRect.height = scissorRect.height == 0 ? 0.001f : scissorRect.height;
		// Reading the projection with a full rect and a reset matrix gives the unmodified
		// projection, so each frame does not rescale the previous frame's result.
		this.LockedCamera.rect = new Rect(0,0,1,1);
		this.LockedCamera.ResetProjectionMatrix ();
		Matrix4x4 proj = this.LockedCamera.projectionMatrix;
		this.LockedCamera.rect = scissorRect;
		// For width 0.75, x is scaled by about 1.333 and offset by invDir.x times -0.333.
		Matrix4x4 transformProj = Matrix4x4.TRS(new Vector3(invDir.x*(-1.0f / scissorRect.width + 1.0f),invDir.y*(-1.0f / scissorRect.height + 1.0f),0),
						                        Quaternion.identity,
						                        new Vector3(1.0f/scissorRect.width, 1.0f/scissorRect.height, 1.0f));
		this.LockedCamera.projectionMatrix = transformProj*proj;
	}

	/// <summary>
	/// Shows the restart button and sets what happens when it is clicked
	/// </summary>
	/// <param name="handler">Called when the restart button is clicked</param>
	public void DisplayRestartButton(System.Action handler)
	{
		this.RestartButton.gameObject.SetActive(true);
		// Assignment replaces any previous handler rather than adding to it.
		this.RestartButton.RestartClicked = handler;
	}

	public void HideRestartButton()
	{
		this.RestartButton.gameObject.SetActive(false);
	}

	public void EnterChallengeFinish(float yPos, System.Action actionDone)
	{
		ChallengeFinishedScreen challengeFinished = this.GetComponentInChildren<ChallengeFinishedScreen>();
		// Sets the finished screen's local y to twice yPos and moves it 1 unit further along local
		// z on each call.
		challengeFinished.transform.localPosition = new Vector3(challengeFinished.transform.localPosition.x, yPos * 2f, challengeFinished.transform.localPosition.z + 1f);
	}

	public void DisplayDamageText (string value, Vector3 viewportPos, float scale, Color color, GameObject parentObj = null)
	{
	}

	public void CameraShake(float duration = .5f, float magnitude = .1f)
    {
        if(UpdatedCombatChallenge.ActiveChallenge!=null)
            StartCoroutine(this.ShakeOther(UpdatedCombatChallenge.ActiveChallenge.Camera, duration, magnitude));
		StartCoroutine(this.Shake(duration, magnitude));
	}

	public void CameraShakeContinuous(float magnitude)
	{
		// Passing 0 stops the continuous shake and snaps the shake object to local zero, not to
		// any origin saved by Shake.
		if (magnitude == 0)
		{
            this.ShakeObject.transform.localPosition = Vector3.zero;
		}

		this.continousCameraShake = magnitude;
	}

    public Vector3 GetScreenPosition(NateDebug nateDebug)
    {
        // Returns this camera's viewport coordinates of the given object's world position, where
        // (0,0) is bottom-left and (1,1) is top-right.
        return GetComponent<Camera>().WorldToViewportPoint(nateDebug.transform.position);
    }

}
