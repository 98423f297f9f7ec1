/*
 * Renders a room scene through this camera onto a Renderer's material, fades that material between
 * black and an active colour, and turns clicks on the renderer into Trigger calls on objects
 * inside the room. When an object named "RTManager" exists and this is not an overlay camera, the
 * RT path swaps the camera between the manager's rt1, rt2 and empty textures; otherwise the camera
 * is simply enabled or disabled each physics step. Initialize must run first: it caches the
 * Camera, detects the managers and builds the Resources path of the room prefab. FixedUpdate
 * decides visibility and loads or unloads that prefab, Update handles clicks, and challenge start
 * and end events unload and reload the room.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Puts the scene render into rt1 - the current viewable scene rt. 
/// When the room is hidden, the scene render is put into rt2.
/// When rt2 becomes black, the camera renders into the empty texture and is turned off.
/// This lets us pop one faded texture at a time instead of having to blend two.
/// </summary>
public class Chapter2ExplorationCamera : MonoBehaviour
{
    /// <summary>
    /// Collider on the surface that shows the render; clicks are raycast against it to find where
    /// on the picture the player clicked.
    /// </summary>
    public Collider CameraCollider;
    public bool RoomOpen = true;
    public Color CurrentColor = Color.white;
    public Renderer Renderer;

    /// <summary>
    /// Guards the non-RT path so the room coroutine is started only once until the room is unloaded
    /// again.
    /// </summary>
    private bool roomSpawned = false;

    #region DYNAMIC LOADING
    private bool _useDynamicLoadingOfRooms = true;
    private Camera camera;
    private GameObject currentRoom;
    private GameObject room;
    private string roomNumber = string.Empty;
    private string roomPath = string.Empty;
    private bool usingRoomsManager = false;
    /// <summary>
    /// Not read anywhere in this class.
    /// </summary>
    public string overwriteRoomNumber;
    private RTManager rtManager;
    public bool isUsingRTSystem = false;
    public bool overLayCam = false;
    private GameObject roomsManager;
    private RoomsManager roomsManagerScript;
    private RenderTexture tempRT;
    private Texture2D loadingImage;
    #endregion

    [SerializeField]
    private string meshRoomName = string.Empty;
    private bool _hasBeenInitialized = false;
    private bool renderOnce = false;
    private bool _isInputAllowed = true;

    private void Start()
    {
        Initialize();

        ChallengeObserver.Instance.Started += Instance_Started;
        ChallengeObserver.Instance.Ended += Instance_Ended;
    }

    /// <summary>
    /// The room instance is destroyed while a challenge runs, but only if this room is currently
    /// open.
    /// </summary>
    private void Instance_Started(Challenge challenge, bool beforeInitialization)
    {
        if (RoomOpen)
            UnloadRoom();
    }

    /// <summary>
    /// UnloadRoom cleared the room reference, so the coroutine's null check lets it load the prefab
    /// again.
    /// </summary>
    private void Instance_Ended(Challenge challenge, ChallengeOutcome outcome)
    {
        if (RoomOpen)
        {
            Display();

            StartCoroutine(DynamicInstantiationOfRoom());
        }
    }

    public void Initialize()
    {
        if (!_hasBeenInitialized)
        {
            // Store camera
            camera = this.GetComponent<Camera>();

            // Under the RT system the camera starts closed, hidden and disabled; OpenRoom or a
            // render-once waypoint later brings it up through DelayRoom.
            if (GameObject.Find("RTManager") && !this.overLayCam)
            {
                this.isUsingRTSystem = true;
                this.rtManager = GameObject.Find("RTManager").GetComponent<RTManager>();

                this.RoomOpen = false;
                this.Revealed = false;
                this.camera.enabled = false;
            }

            roomsManager = GameObject.Find("RoomsManager");

            if (roomsManager)
            {
                roomsManagerScript = roomsManager.GetComponent<RoomsManager>();
                this.usingRoomsManager = true;
                // The camera's own name carries the room number after the "Camera_Room_" prefix;
                // for example "Camera_Room_7" yields "7", which the next step pads to "07", while
                // "Camera_Room_12" stays "12".
                this.roomNumber = this.name.Remove(0, "Camera_Room_".Length);               

                int r = 0;
                // A suffix that does not parse leaves r at 0.
                int.TryParse(this.roomNumber, out r);

                if (r < 10 && roomNumber.Length == 1)
                {
                    this.roomNumber = "0" + this.roomNumber;
                }

                // A serialized mesh room name replaces the number in the prefab name.
                if (this.meshRoomName != string.Empty)
                {
                    this.roomNumber = this.meshRoomName;
                }

                // With no parsable number and no mesh name the path is left empty.
                if (r == 0 && this.meshRoomName == string.Empty)
                {
                    this.roomPath = string.Empty;
                }
                else
                {
                    this.roomPath = ResourceManager.ChapterFourResources.NightSceneResources.ROOMS_RESOURCES_PATH + roomsManagerScript.roomPrefix + roomNumber;
                }
            }
            else
            {
                Debug.Log("RoomsManager not found!");
            }

            if (!_useDynamicLoadingOfRooms)
            {
                // Loads the prefab up front only when dynamic loading is switched off.
                room = Resources.Load<GameObject>(roomPath);

                if (room != null)
                {
                    Debug.Log("Loading room: " + roomPath);

                    StartCoroutine(InstantiateRoom());
                }
            }

            // Forced display only sets the aspect ratio here; it does not enable the camera.
            Display(true);

            if (Renderer)
            {
                this.CurrentColor = Color.white;
                this.Renderer.material.color = CurrentColor;
                // The waypoint handler is registered when RenderOnceAtWaypoints has entries, or under
                // the RT system when RenderActiveAtWaypoints has entries, since the handler checks that list there.
                if (RenderOnceAtWaypoints.Count > 0 || (this.isUsingRTSystem && RenderActiveAtWaypoints.Count > 0))
                {
                    ComicInputHandler.Instance.MovingToWaypoint += Instance_MovingToWaypoint;
                }
            }
        }
    }

    /// <summary>
    /// In RT mode the flag is raised for RenderActive waypoints, otherwise for RenderOnce
    /// waypoints; FixedUpdate consumes it.
    /// </summary>
    private void Instance_MovingToWaypoint(ComicWaypoint wp)
    {
        if (this.isUsingRTSystem)
        {
            if (this.RenderActiveAtWaypoints.Contains(wp))
            {
                this.renderOnce = true;
            }
        }
        else
        {
            if (this.RenderOnceAtWaypoints.Contains(wp))
            {
                this.renderOnce = true;
            }
        }
    }

    public GameObject ForceAspectTo;
    public List<ComicWaypoint> RenderActiveAtWaypoints = new List<ComicWaypoint>();
    public List<ComicWaypoint> InputActiveAtWaypoints = new List<ComicWaypoint>();
    public List<ComicWaypoint> RenderOnceAtWaypoints = new List<ComicWaypoint>();
    /// <summary>
    /// Cleared to hide the room; GetColor then fades the renderer toward black.
    /// </summary>
    public bool Revealed = true;

    /// <summary>
    /// Opening also runs Display; the camera's enabled state follows the given state either way.
    /// </summary>
    public void SetState(bool state)
    {
        this.RoomOpen = state;
        if (state)
        {
            Display();
        }

        if (this.camera != null)
        {
            this.camera.enabled = state;
        }
    }

    /// <summary>
    /// Cached answers of IsRenderActive and IsInputActive and the times they were computed; -1
    /// forces a real check on the first call.
    /// </summary>
    bool lastRenderActiveCheckValue = false;
    bool lastInputRenderActiveCheckValue = false;
    float lastRenderActiveCheck = -1f;
    float lastInputRenderActiveCheck = -1f;

    /// <summary>
    /// Makes IsRenderActive return true regardless of any other state.
    /// </summary>
    public bool ForceRender;

    public bool IsRenderActive()
    {
        if (this.ForceRender)
        {
            return true; // always on.
        }

        // Outside the RT system and overlay mode a hidden or closed room is never rendered; the RT
        // path handles those states itself.
        if (!this.isUsingRTSystem && !overLayCam)
        {
            if (!this.Revealed)
            {
                return false;
            }
            if (!this.RoomOpen)
            {
                return false;
            }
        }

        if (Time.time < this.lastRenderActiveCheck+0.5f)
        {
            return lastRenderActiveCheckValue;
        }

        // The stored time is pulled back by up to 0.2 seconds so each instance re-checks 0.3 to
        // 0.5 seconds later; with Time.time 10 and a random value of 0.5 it stores 9.9 and reuses
        // the answer until 10.4.
        this.lastRenderActiveCheck = Time.time - UnityEngine.Random.value * 0.2f;

        foreach (ComicWaypoint wp in this.RenderActiveAtWaypoints)
        {
            if (wp == null)
            {
                continue;
            }

            // The room renders when the player stands at, or is moving to, any listed waypoint.
            if (ComicInputHandler.Instance && (wp == ComicInputHandler.Instance.CurrentWaypoint || wp == ComicInputHandler.Instance.ToWaypoint))
            {
                this.lastRenderActiveCheckValue = true;
                return true;
            }
        }

        this.lastRenderActiveCheckValue = false;
        return false;
    }

    /// <summary>
    /// Depends on rtManager and Renderer, since DelayRoom switches the target texture and material
    /// immediately.
    /// </summary>
    public void OpenRoom()
    {
        this.StartCoroutine(DelayRoom());
        this.RoomOpen = true;
    }

    /// <summary>
    /// Same half-second cache with a random offset as IsRenderActive, but for the waypoints where
    /// clicks are accepted.
    /// </summary>
    public bool IsInputActive()
    {
        if (!this.RoomOpen)
        {
            return false;
        }
        if (!this.Revealed)
        {
            return false;
        }
        if (Time.time < this.lastInputRenderActiveCheck + 0.5f)
        {
            return lastInputRenderActiveCheckValue;
        }

        this.lastInputRenderActiveCheck = Time.time - UnityEngine.Random.value * 0.2f;

        foreach (ComicWaypoint wp in this.InputActiveAtWaypoints)
        {
            if (wp == ComicInputHandler.Instance.CurrentWaypoint || wp == ComicInputHandler.Instance.ToWaypoint)
            {
                this.lastInputRenderActiveCheckValue = true;
                return true;
            }
        }

        this.lastInputRenderActiveCheckValue = false;
        return false;
    }

    /// <summary>
    /// FixedUpdate lerps CurrentColor toward this value, giving the fade in and fade out.
    /// </summary>
    private Color GetColor()
    {
        if (!this.Revealed)
        {
            return Color.black;
        }
        return ExplorationCamera.ACTIVE_COLOR;
    }

    private bool hasBeenOpened = false;

    #region HANDLE RTs

    /// <summary>
    /// Physics-step logic for the RT system: fades the material, starts opening when needed, and
    /// steps a hidden room from rt1 to rt2 to the empty texture.
    /// </summary>
    private void FixedUpdateUsingRT()
    {
        if (this.camera == null)
        {
            return;
        }

        if (!ForceAspectTo)
        {
            camera.aspect = 1f;
        }
        else
        {
            // For example, a target scaled 2 by 1 gives an aspect of 2.
            camera.aspect = ForceAspectTo.transform.lossyScale.x / ForceAspectTo.transform.lossyScale.y;
        }

        // At a 0.02 second step the factor is 0.1, so the colour closes about a tenth of the
        // remaining gap each step.
        CurrentColor = Color.Lerp(CurrentColor, GetColor(), Time.deltaTime * 5);
        if (Renderer)
        {
            Renderer.material.color = CurrentColor;
        }

        #region Render Once Overwrite!
        if (this.renderOnce)
        {
            Debug.Log("Render Once!");

            this.renderOnce = false;
            // Opening the room here makes the next step see RoomOpen without rt1 as target and
            // start DelayRoom.
            this.RoomOpen = true;
            return;
        }
        #endregion

        // DelayRoom sets rt1 as the target at once, so this condition fails on later steps and the
        // coroutine is not started again.
        if (this.RoomOpen && (this.camera.targetTexture != rtManager.rt1))
        {
            Debug.Log("Preparing to spawn room");
            this.StartCoroutine("DelayRoom");
        }

        if (!Revealed && !RoomOpen)
        {
            // The hidden room first moves to rt2, so rt1 is free for another room while this one
            // fades out.
            if (this.camera.targetTexture == rtManager.rt1)
            {
                this.camera.targetTexture = rtManager.rt2;
                Material[] mats = this.Renderer.materials;
                mats[0] = rtManager.rt2Material;
                this.Renderer.materials = mats;
            }

            // Once the fade has reached black the camera is parked on the empty texture and
            // switched off.
            if (this.camera.targetTexture == rtManager.rt2 && this.Renderer.material.color == Color.black)
            {
                Material[] mats = this.Renderer.materials;
                mats[0] = rtManager.emptyMaterial;
                this.Renderer.materials = mats;

                this.camera.targetTexture = rtManager.empty;
                this.camera.enabled = false;

                this.hasBeenOpened = false;

                if (currentRoom != null && this._useDynamicLoadingOfRooms)
                {
                    bool keepLoaded = false;

                    // The room instance is kept loaded while the player is at or heading to one of
                    // its render waypoints.
                    foreach (ComicWaypoint wp in this.RenderActiveAtWaypoints)
                    {
                        if (wp == null)
                        {
                            continue;
                        }

                        if (wp == ComicInputHandler.Instance.CurrentWaypoint || wp == ComicInputHandler.Instance.ToWaypoint)
                        {
                            keepLoaded = true;
                            break;
                        }
                    }

                    if (!keepLoaded && currentRoom)
                    {
                        UnloadRoom();
                    }
                }
            }
        }

        // A playing adventure challenge switches the camera off after all of the above.
        if (LevelScript.Instance.IsAdventureChallengePlaying)
        {
            this.camera.enabled = false;
            return;
        }
    }

    private void FixedUpdateNotUsingRT()
    {
        if (this.camera == null)
        {
            return;
        }

        if (!ForceAspectTo)
        {
            camera.aspect = 1f;
        }
        else
        {
            camera.aspect = ForceAspectTo.transform.lossyScale.x / ForceAspectTo.transform.lossyScale.y;
        }

        // During the first 0.1 seconds after level load the camera renders even when no waypoint
        // is active.
        if (IsRenderActive() || Time.timeSinceLevelLoad <= 0.1f)
        {
            camera.enabled = true;
        }
        else
        {
            camera.enabled = false;
        }

        CurrentColor = Color.Lerp(CurrentColor, GetColor(), Time.deltaTime * 5);
        if (Renderer)
        {
            Renderer.material.color = CurrentColor;
        }

        #region Render Once Overwrite!
        if (this.renderOnce)
        {
            Debug.Log("Render Once!");

            this.renderOnce = false;
            // Forces a frame to render this step; the next step decides again through
            // IsRenderActive.
            this.camera.enabled = true;
            return;
        }
        #endregion

        if (!Revealed)
        {
            camera.enabled = false;
            // Hiding the room destroys its instance and clears roomSpawned so it can be spawned
            // again later.
            if (currentRoom && _useDynamicLoadingOfRooms && currentRoom)
            {
                UnloadRoom();
                roomSpawned = false;
            }
            return;
        }


        if (_useDynamicLoadingOfRooms && room == null && roomNumber != string.Empty && !roomSpawned)
        {
            // Overlay cameras load and instantiate right away; other cameras go through the
            // coroutine that shows the loading indicator.
            if (overLayCam)
            {
                Debug.Log("Loading room: " + roomPath);
                room = Resources.Load<GameObject>(roomPath);
                StartCoroutine(InstantiateRoom());
            }
            else
            {
                roomSpawned = true;
                StartCoroutine(DynamicInstantiationOfRoom());
            }
        }

        if (!RoomOpen)
        {
            // An overlay camera whose room closes becomes hidden, so the next step unloads its
            // room.
            if (overLayCam && Revealed)
            {
                Revealed = false;
            }
            return;
        }

        if (!ComicInputHandler.Instance)
        {
            // Without an input handler the camera is enabled after the level has run for one
            // second.
            if (Time.timeSinceLevelLoad > 1)
            {
                camera.enabled = true;
            }
            return;
        }

        if (LevelScript.Instance.IsAdventureChallengePlaying)
        {
            this.camera.enabled = false;
            return;
        }
    }

    #endregion

    /// <summary>
    /// Picks the physics-step path by the same test that Update uses for input.
    /// </summary>
    private void FixedUpdate()
    {
        if (this.isUsingRTSystem && !this.overLayCam)
        {
            FixedUpdateUsingRT();
        }
        else
        {
            FixedUpdateNotUsingRT();
        }
    }

    #region HANDLE UPDATES

    private void UpdateUsingRT()
    {
        if (this.camera == null)
        {
            return;
        }

        // Clicks are ignored away from the input waypoints and during the 0.3 second lock set
        // after each click.
        if (!IsInputActive() || !this._isInputAllowed)
        {
            return;
        }

        if (Input.GetMouseButtonDown(0) && CameraCollider)
        {
            // A shown dialog, a selected or hovered UI object, a missing input handler or an
            // adventure lock each swallow the click.
            if (DialogSystem.Instance != null && DialogSystem.Instance.IsShown)
            {
                return;
            }

            if (UICamera.selectedObject != null || UICamera.hoveredObject != null)
            {
                return;
            }

            if (!ComicInputHandler.Instance)
            {
                return;
            }

            if (ComicInputHandler.Instance.IsLocked(ComicInputHandler.LockType.ADVENTURE))
            {
                return;
            }

            Ray comicRay = ComicCamera.Instance.Camera.ScreenPointToRay(Input.mousePosition);

            this._isInputAllowed = false;
            // The callback given 0.3 seconds restores input, so one click cannot trigger twice in
            // quick succession.
            LAHelpers.ExecuteIn(0.3f, () => { this._isInputAllowed = true; });

            RaycastHit r;
            if (CameraCollider.Raycast(comicRay, out r, 100))
            {
                // The hit point in the collider's local space is offset by 0.5, turning a surface
                // spanning -0.5 to 0.5 into viewport coordinates 0 to 1; a local hit at (0.25,
                // -0.5) becomes viewport (0.75, 0).
                Vector3 uvPos = r.collider.transform.InverseTransformPoint(r.point) + (Vector3.one * 0.5f);

                Ray ray = this.camera.ViewportPointToRay(uvPos);
                Debug.DrawRay(ray.origin, ray.direction * 100, Color.yellow, 10);
                // The viewport ray goes into the room scene; the first object hit within 100 units
                // is triggered if it has a TriggerBase.
                if (Physics.Raycast(ray, out r, 100))
                {
                    TriggerBase t = r.collider.gameObject.GetComponent<TriggerBase>();
                    if (t)
                    {
                        t.Trigger();
                    }
                }
            }
        }
    }

    /// <summary>
    /// Click handling for cameras outside the RT system, with the same checks and viewport mapping
    /// as UpdateUsingRT.
    /// </summary>
    private void UpdateNotUsingRT()
    {
        if (this.camera == null)
        {
            return;
        }

        if (!IsInputActive() || !this._isInputAllowed)
        {
            return;
        }

        if (Input.GetMouseButtonDown(0) && CameraCollider)
        {
            if (DialogSystem.Instance != null && DialogSystem.Instance.IsShown)
            {
                return;
            }

            if (UICamera.selectedObject != null || UICamera.hoveredObject != null)
            {
                return;
            }

            if (!ComicInputHandler.Instance)
            {
                return;
            }

            if (ComicInputHandler.Instance.IsLocked(ComicInputHandler.LockType.ADVENTURE))
            {
                return;
            }

            Ray comicRay = ComicCamera.Instance.Camera.ScreenPointToRay(Input.mousePosition);

            this._isInputAllowed = false;
            LAHelpers.ExecuteIn(0.3f, () => { this._isInputAllowed = true; });

            RaycastHit r;
            if (CameraCollider.Raycast(comicRay, out r, 100))
            {
                Vector3 uvPos = r.collider.transform.InverseTransformPoint(r.point) + (Vector3.one * 0.5f);

                Ray ray = this.camera.ViewportPointToRay(uvPos);
                Debug.DrawRay(ray.origin, ray.direction * 100, Color.yellow, 10);
                if (Physics.Raycast(ray, out r, 100))
                {
                    TriggerBase t = r.collider.gameObject.GetComponent<TriggerBase>();
                    if (t)
                    {
                        t.Trigger();
                    }
                }
            }
        }
    }

    /// <summary>
    /// Disables the camera 0.1 seconds after the coroutine starts.
    /// </summary>
    IEnumerator DelayTurnOffCam()
    {
        yield return new WaitForSeconds(.1f);
        camera.enabled = false;
    }

    /// <summary>
    /// Opening sequence: the renderer shows rt1 at black, and after 0.701 seconds the room is
    /// loaded if needed, the camera turns on and Revealed lets the colour fade in.
    /// </summary>
    IEnumerator DelayRoom()
    {
        this.camera.targetTexture = rtManager.rt1;
        Material[] mats = this.Renderer.materials;
        mats[0] = rtManager.rt1Material;
        this.Renderer.materials = mats;
        this.Renderer.material.color = Color.black;
        this.hasBeenOpened = true;

        yield return new WaitForSeconds(.701f);

        if (!room && roomNumber != string.Empty && this._useDynamicLoadingOfRooms)
        {
            this.StartCoroutine("DynamicInstantiationOfRoom");
        }

        this.camera.enabled = true;
        this.Revealed = true;
    }

    /// <summary>
    /// Shows the manager's loading indicator around a synchronous Resources.Load; the 0.05 second
    /// yield lets frames pass with the indicator on before the load.
    /// </summary>
    private IEnumerator DynamicInstantiationOfRoom()
    {
        if (!room && roomNumber != string.Empty && _useDynamicLoadingOfRooms)
        {
            roomsManagerScript.ShouldDisplayLoading(true);

            yield return new WaitForSeconds(0.05f);

            room = Resources.Load<GameObject>(roomPath);

            if (room)
            {
                Debug.Log("Room loaded... " + roomPath);

                StartCoroutine(InstantiateRoom());
            }
            else
            {
                Debug.Log("ERROR! Failed loading room! " + roomPath);
            }

            roomsManagerScript.ShouldDisplayLoading(false);
        }
    }
    #endregion

    private void Update()
    {
        if (this.isUsingRTSystem && !this.overLayCam)
        {
            UpdateUsingRT();
        }
        else
        {
            UpdateNotUsingRT();
        }
    }

    /// <summary>
    /// Editor menu entry that applies the same aspect rule as the update paths.
    /// </summary>
    [ContextMenu("Update Aspect Ratio")]
    public void UpdateAspectRatio()
    {
        if (!ForceAspectTo)
        {
            camera.aspect = 1f;
        }
        else
        {
            camera.aspect = ForceAspectTo.transform.lossyScale.x / ForceAspectTo.transform.lossyScale.y;
        }
    }

    /// <summary>
    /// In edit mode, or when forced, only the aspect is set; in play it also disables a closed
    /// room's camera and enables an open one's.
    /// </summary>
    [ContextMenu("Execute")]
    public void Display(bool force = false)
    {
        if (this.camera == null)
        {
            this.camera = this.GetComponent<Camera>();
            if (this.camera == null)
            {
                return;
            }
        }

        if (force || !Application.isPlaying)
        {
            if (!ForceAspectTo)
            {
                this.camera.aspect = 1f;
            }
            else
            {
                this.camera.aspect = ForceAspectTo.transform.lossyScale.x / ForceAspectTo.transform.lossyScale.y;
            }
            return;
        }

        if (!RoomOpen)
        {
            camera.enabled = false;
            return;
        }

        if (!ForceAspectTo)
        {
            camera.aspect = 1f;
        }
        else
        {
            camera.aspect = ForceAspectTo.transform.lossyScale.x / ForceAspectTo.transform.lossyScale.y;
        }
        camera.enabled = true;
    }

    /// <summary>
    /// Editor helper that appends every render waypoint to the input list, skipping ones already
    /// present.
    /// </summary>
    [ContextMenu("Copy Render To Input")]
    void CopyRenderToInput()
    {
        foreach (ComicWaypoint c in this.RenderActiveAtWaypoints)
        {
            if (this.InputActiveAtWaypoints.Contains(c))
            {
                continue;
            }
            this.InputActiveAtWaypoints.Add(c);
        }
    }

    /// <summary>
    /// Draws red lines to other cameras of this type that share this camera's target texture.
    /// </summary>
    void OnDrawGizmosSelected()
    {
        Chapter2ExplorationCamera[] cams = GameObject.FindObjectsOfType<Chapter2ExplorationCamera>();

        foreach (Chapter2ExplorationCamera c in cams)
        {            
            if(c == this)
            {
                continue;
            }

            if (c.GetComponent<Camera>().targetTexture == this.GetComponent<Camera>().targetTexture)
            {
                Gizmos.color = Color.red;
                Gizmos.DrawLine(this.Renderer.transform.transform.position, c.Renderer.transform.position);
            }
        }
    }

    #region DYNAMIC ROOMS
    /// <summary>
    /// Creates at most one instance of the loaded prefab; every camera but the hacking minigame one
    /// registers itself as the manager's current room.
    /// </summary>
    private IEnumerator InstantiateRoom()
    {
        if (this.currentRoom == null)
        {
            currentRoom = GameObject.Instantiate(room);
            if (this.gameObject.name != "Camera_MiniGame_Hacking")
            {
                roomsManagerScript.CurrentRoom = this;
            }
        }

        yield break;
    }

    /// <summary>
    /// Clears the prefab reference as well, so the next load reads it from Resources again, and
    /// asks Unity to release assets no longer referenced.
    /// </summary>
    private void UnloadRoom()
    {
        if (currentRoom != null)
        {
            Debug.Log("Destroying room: " + currentRoom.name);
            GameObject.DestroyImmediate(currentRoom);
            room = null;
            currentRoom = null;
            Resources.UnloadUnusedAssets();
        }
    }
    #endregion
}
