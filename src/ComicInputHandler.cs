/*
 * Moves a vertical comic camera between waypoints and lets the player pan it by dragging. Each
 * frame LateUpdate reads a click, a tap or the AutoComic flag and then does one of four things:
 * tweens the camera back to the current waypoint, runs the registered panel events, steps a
 * caller-supplied IEnumerator, or starts the MoveToNextWaypoint coroutine. Touch drags pan the
 * camera between two clamps. Movement is gated by per-type counters in lockCounts, which Lock and
 * Unlock change and IsLocked reads. On completion, the movement coroutines call OnMoveFinished,
 * which commits CurrentWaypoint, raises ArrivedAtWaypoint and releases the lock.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

public class ComicInputHandler : InstancedMonoBehaviour<ComicInputHandler>
{
    /// <summary>
    /// When true, LateUpdate skips the click and tap advance branch, but swipe panning still runs.
    /// </summary>
    public static bool DebugMovement = false;

    /// <summary>
    /// When true, a new press or touch does not reset the swipe origin, the flick timer or
    /// _shouldMove. IsLocked never reads this flag.
    /// </summary>
    public bool ComicMovementLocked { get; set; }

    public bool AdventureInputLocked { get; set; }

    /// <summary>
    /// Holds one counter per LockType, indexed by the enum's integer value; a type counts as locked
    /// while its entry is above zero. Start replaces the array, so any values set in the inspector
    /// are discarded.
    /// </summary>
    public int[] lockCounts = new int[10];

    /// <summary>
    /// Regions the camera may be swiped within. Each is initialized in Start and tested in
    /// WithinSwipeBounds, and the first entry gets its own top-clamp rule.
    /// </summary>
    [SerializeField]
    WaypointSet[] _waypointSets;
    /// <summary>
    /// Vertical distance from a waypoint up to the camera position that frames it. Start,
    /// MoveToNextWaypoint and MoveToCustomWaypoint reassign it.
    /// </summary>
    public float camOffset;

    /// <summary>
    /// The waypoint the camera last arrived at; BottomSwipeClamp and IsAtNewestWaypoint measure
    /// from it.
    /// </summary>
    public ComicWaypoint CurrentWaypoint;
    /// <summary>
    /// Set while a move coroutine runs toward a waypoint and cleared to null when that move
    /// completes.
    /// </summary>
    public ComicWaypoint ToWaypoint;
    public GameObject ComicCamera;
    public GameObject shareButton;

    /// <summary>
    /// Screen position where the current press began; reset to zero when input is blocked or a
    /// swipe ends.
    /// </summary>
    public Vector3 StartedSwipePoint;

    private bool _isSwiping;
    private Vector3 _clickImpactPos;
    private Vector3 _endImpactPos;
    /// <summary>
    /// Highest camera Y a swipe may reach. It starts at the initial camera height and is rewritten
    /// by TeleportTo and WithinSwipeBounds.
    /// </summary>
    public float TopSwipeClamp;
    private Vector3 _targetPos;
    /// <summary>
    /// Camera height at Start, used as the top clamp for the first waypoint set when that set's top
    /// lies below it.
    /// </summary>
    private float _orgCamY;

    private float _flickCounter;
    /// <summary>
    /// Becomes true once a drag passes the start threshold. It keeps the camera easing toward
    /// _targetPos after release, until the next press clears it.
    /// </summary>
    private bool _shouldMove;
    /// <summary>
    /// Drag length as a fraction of screen height. While dragging it sets the target; after release
    /// it becomes the per-frame coasting step.
    /// </summary>
    private float _swipeDistance;
    private Vector3 _inputDelta;
    private Vector3 _swipeCamPos;
    [SerializeField]
    private float _swipeMoveSpeed;

    private float speed = .001f;
    /// <summary>
    /// Bumped by each MoveToCustomWaypoint start. An older run that sees a different value stops
    /// itself.
    /// </summary>
    private int _customMoveVersion;
    private float _distanceLimit = 200;
    private Vector3 _prevMousePos;
    private Vector3 _curMousePos;
    private float _mouseDelta;
    private float _flickLimit = .2f;
    private List<float> _mouseDeltas;
    private Vector3 _direction;
    private Camera comicCam;
    private CameraManager camManager;

    public List<ComicPanelEventCollection> EventCollection;
    /// <summary>
    /// Set by OverwriteComicClick. While set, each qualifying click advances this enumerator one
    /// step instead of running events; it is dropped once MoveNext returns false.
    /// </summary>
    private IEnumerator overwriteMethod;

    /// <summary>
    /// The On* methods below raise their event only when it has subscribers, so callers need no
    /// null check.
    /// </summary>
    public delegate void ComicWaypointHandler(ComicWaypoint wp);
    public event ComicWaypointHandler ArrivedAtWaypoint;
    public void OnArrivedAtWaypoint(ComicWaypoint wp)
    {
        if (ArrivedAtWaypoint != null)
        {
            ArrivedAtWaypoint(wp);
        }
    }

    public event ComicWaypointHandler MovingFromWaypoint;
    public void OnMovingFromWaypoint(ComicWaypoint wp)
    {
        if (MovingFromWaypoint != null)
        {
            MovingFromWaypoint(wp);
        }
    }

    public event ComicWaypointHandler MovingToWaypoint;
    public void OnMovingToWaypoint(ComicWaypoint wp)
    {
        if (MovingToWaypoint != null)
        {
            MovingToWaypoint(wp);
        }
    }

    public event ComicWaypointHandler ComicEventFinished;
    public void OnComicEventFinished(ComicWaypoint wp)
    {
        if (ComicEventFinished != null)
        {
            ComicEventFinished(wp);
        }
    }

    public System.Delegate[] GetSubscribersMovingFrom()
    {
        return MovingFromWaypoint.GetInvocationList();
    }

    /// <summary>
    /// Initializes the swipe regions and camera references. It then hands LAHelpers.ExecuteIn a 0.5
    /// delay and a callback that, when CurrentWaypoint is set, raises ArrivedAtWaypoint and places
    /// the camera CameraOffset above that waypoint.
    /// </summary>
    void Start()
    {
        _mouseDeltas = new List<float>();

        foreach (WaypointSet waypoints in _waypointSets)
        {
            waypoints.Initialize();
        }

        if (_swipeMoveSpeed <= 0f)
        {
            _swipeMoveSpeed = 7.5f;
        }

        comicCam = ComicCamera.GetComponent<Camera>();
        camManager = ComicCamera.GetComponent<ComicCamera>().camManager;

        // With a camera manager present a fixed offset is used. Otherwise the offset equals the
        // orthographic size, which is half the view height, so the waypoint sits at the bottom
        // edge of the view.
        if (camManager != null)
        {
            camOffset = 2.95f;
        }
        else
        {
            camOffset = ComicCamera.GetComponent<Camera>().orthographicSize;
        }

        _orgCamY = comicCam.transform.position.y;

        // The first top clamp is the starting camera height, so swipes cannot rise above it until
        // WithinSwipeBounds widens it.
        TopSwipeClamp = ComicCamera.transform.position.y;

        lockCounts = new int[10];


        LAHelpers.ExecuteIn(.5f, () =>
        {
            if (CurrentWaypoint != null)
            {
                OnArrivedAtWaypoint(CurrentWaypoint);
                ComicCamera.transform.position = CurrentWaypoint.transform.position + Vector3.up * CameraOffset;
            }
        }, null);
    }
    /// <summary>
    /// Lowest camera Y a swipe may reach: CurrentWaypoint's framing height. Requires
    /// CurrentWaypoint to be set.
    /// </summary>
    protected float BottomSwipeClamp
    {
        get
        {
            return CurrentWaypoint.transform.position.y + CameraOffset;
        }
    }
    public float CameraOffset
    {
        get
        {
            return camOffset;
        }
    }
    /// <summary>
    /// Checks run in priority order: the half-second grace after level load, an open menu, a
    /// COMIC_MOVEMENT lock, then UI focus. Each of these returns before swipe handling runs.
    /// </summary>
    void LateUpdate()
    {
        if (Time.timeSinceLevelLoad <= .5f)
            return;

        if (InstancedMonoBehaviour<GameMenu>.Instance && InstancedMonoBehaviour<GameMenu>.Instance.AnyMenuDisplayed)
        {
            return;
        }

        if (IsLocked(LockType.COMIC_MOVEMENT))
        {
            StartedSwipePoint = Vector3.zero;
            return;
        }

        // A press over a UI widget cancels any swipe, so UI taps do not pan the camera.
        if (UICamera.selectedObject != null || UICamera.hoveredObject != null)
        {
            _isSwiping = false;
            StartedSwipePoint = Vector3.zero;
            return;
        }

        #region Events
        // Event-only mode: a click at the newest waypoint runs or steps events, but this branch
        // never moves the camera, and its return also skips swipe panning.
        if (IsLocked(LockType.COMIC_MOVEMENT_ALLOW_EVENTS))
        {
            // Under AutoComic this condition holds every frame, without any click.
            if (Input.GetMouseButtonUp(0) || LevelScript.AutoComic)
            {
                if (IsAtNewestWaypoint)
                {
                    _endImpactPos = Input.mousePosition;
                    if (overwriteMethod == null)
                    {
                        if (EventCollection.Count > 0)
                        {
                            // Walks from the end, so if an Execute call leads to UnregisterEvent,
                            // removing the current entry does not shift entries not yet visited.
                            for (int i = EventCollection.Count - 1; i >= 0; i--)
                            {
                                EventCollection[i].Execute();
                            }
                        }
                    }
                    else
                    {
                        // MoveNext runs the overriding routine up to its next yield. A false
                        // result means it finished, so the next click returns to normal handling.
                        bool finishedMoving = !overwriteMethod.MoveNext();
                        if (finishedMoving)
                        {
                            overwriteMethod = null;
                        }
                    }
                }
            }
            _isSwiping = false;
            StartedSwipePoint = Vector3.zero;
            return;
        }
        #endregion

        if (!IsShareButtonBlocking() && !DebugMovement)
        {
            // Also requires that no swipe is active. On the frame a drag is released, _isSwiping
            // is still true here because HandleMobileSwipe clears it later, so the release is not
            // taken as a click.
            if (!IsLocked(LockType.COMIC_MOVEMENT) && !IsLocked(LockType.ADVENTURE_MOVEMENT) && !_isSwiping)
            {
                if (Input.GetMouseButtonUp(0) || LevelScript.AutoComic)
                {
                    if (UICamera.hoveredObject == null)
                    {
                        _shouldMove = false;

                        // If the camera was swiped more than 2 units away from the current
                        // waypoint's framing height, the click first tweens it back over one
                        // second. COMIC_MOVEMENT is held until iTween calls OnTweenDone. X and Z
                        // for the tween are taken from this handler's own transform.
                        if (!IsAtNewestWaypoint)
                        {
                            Lock(LockType.COMIC_MOVEMENT);
                            iTween.MoveTo(
                                ComicCamera.gameObject,
                                iTween.Hash(
                                    "time", 1f,
                                    "position", new Vector3(transform.position.x, BottomSwipeClamp, transform.position.z),
                                    "oncomplete", "OnTweenDone",
                                    "oncompletetarget", gameObject
                                    )
                            );
                        }
                        else
                        {
                            if (overwriteMethod == null)
                            {
                                if (EventCollection.Count > 0)
                                {
                                    for (int i = EventCollection.Count - 1; i >= 0; i--)
                                    {
                                        EventCollection[i].Execute();
                                    }
                                }
                                else
                                {
                                    // no events on waypoints, just move along
                                    StartCoroutine(MoveToNextWaypoint(CurrentWaypoint, OnMoveFinished, LockType.COMIC_MOVEMENT));
                                }
                            }
                            else
                            {
                                bool finishedMoving = !overwriteMethod.MoveNext();
                                if (finishedMoving)
                                {
                                    overwriteMethod = null;
                                }
                            }
                        }
                    }
                }
            }
        }
        // Runs only when none of the early returns above fired.
        HandleMobileSwipe();
    }

    /// <summary>
    /// Jumps without animation or locks. ArrivedAtWaypoint is raised before the camera moves, so
    /// subscribers still see the old camera position. The top clamp is then reset to the new
    /// height.
    /// </summary>
    public void TeleportTo(ComicWaypoint wp)
    {
        CurrentWaypoint = wp;
        OnArrivedAtWaypoint(CurrentWaypoint);
        Vector3 newPos = wp.transform.position + Vector3.up * CameraOffset;
        ComicCamera.transform.position = newPos;
        TopSwipeClamp = ComicCamera.transform.position.y;
    }

    /// <summary>
    /// Either lock blocks this call unless ignoreLocks is true. The coroutine still takes its own
    /// COMIC_MOVEMENT lock.
    /// </summary>
    public void MoveToNextPoint(bool ignoreLocks = false)
    {
        if (!ignoreLocks && IsLocked(LockType.COMIC_MOVEMENT))
            return;

        // Count events as locks..
        if (!ignoreLocks && IsLocked(LockType.COMIC_MOVEMENT_ALLOW_EVENTS))
            return;

        Debug.Log(CurrentWaypoint, CurrentWaypoint);
        StartCoroutine(MoveToNextWaypoint(CurrentWaypoint, OnMoveFinished, LockType.COMIC_MOVEMENT));
    }

    public void OnTweenDone()
    {
        Unlock(LockType.COMIC_MOVEMENT);
    }

    /// <summary>
    /// Checks only the first frame of the first touch and returns whether the share button's
    /// detector claims that finger. The share button must carry a ShareButtonInputBlockDetector.
    /// </summary>
    private bool IsShareButtonBlocking()
    {
        if (shareButton == null)
            return false;

        if (Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Began)
        {
            return shareButton.GetComponent<ShareButtonInputBlockDetector>().IsEatingInput(Input.GetTouch(0).fingerId);
        }
        return false;
    }

    /// <summary>
    /// True with no current waypoint, or when the camera is within 2 units of CurrentWaypoint's
    /// framing height. Example: with a waypoint at y=10 and an offset of 2.95, any camera y from
    /// 10.95 to 14.95 counts.
    /// </summary>
    protected bool IsAtNewestWaypoint
    {
        get
        {
            if (CurrentWaypoint == null)
                return true;

            float dif = Mathf.Abs(ComicCamera.transform.position.y - (CurrentWaypoint.transform.position.y + CameraOffset));
            return dif <= 2;
        }
    }

    /// <summary>
    /// Mouse counterpart of HandleMobileSwipe, with the same 2% start threshold, clamping and
    /// coasting. The final speed here is measured against the previous frame's mouse position.
    /// </summary>
    void HandleSwipe()
    {
        if (_isSwiping)
        {
            if (Input.GetMouseButtonUp(0))
            {
                _isSwiping = false;
                StartedSwipePoint = Vector3.zero;

                _mouseDelta = _prevMousePos.y - Input.mousePosition.y;


                // The coasting step is scaled by the last frame's vertical movement, as in
                // HandleMobileSwipe.
                _swipeDistance = _swipeDistance * Mathf.Clamp01(Mathf.Abs(_mouseDelta) / 120f);
            }
            else
            {
                _flickCounter += Time.deltaTime;

                _mouseDelta = _prevMousePos.y - Input.mousePosition.y;
                _prevMousePos = Input.mousePosition;

                // Signed drag fraction. Screen Y grows upward, so dragging down gives a positive
                // value and raises the camera target.
                _swipeDistance = (_clickImpactPos.y - Input.mousePosition.y) / Screen.height;
                _inputDelta = (_clickImpactPos - Input.mousePosition);
                _inputDelta.x = 0;
                _inputDelta.z = 0;

                // The target is measured from the camera position at swipe start rather than
                // accumulated. Example: a drag of 0.2 screen heights at speed 7.5 puts the target
                // 1.5 units up before clamping.
                _targetPos = _swipeCamPos + Vector3.up * (_swipeDistance * _swipeMoveSpeed);
                _targetPos.y = Mathf.Clamp(_targetPos.y, BottomSwipeClamp, TopSwipeClamp);

                StartedSwipePoint -= _direction * .95f;
            }
        }
        else
        {
            if (Input.GetMouseButtonDown(0))
            {
                if (!ComicMovementLocked)
                {
                    StartedSwipePoint = Input.mousePosition;
                    _clickImpactPos = Input.mousePosition;
                    _flickCounter = 0f;
                    _shouldMove = false;
                }
            }
            // A press becomes a swipe once it moves 2% of screen height vertically, and only while
            // the camera lies inside a waypoint set. The origin is then re-based to the current
            // point, so the camera does not jump by the threshold distance.
            if (Input.GetMouseButton(0) && WithinSwipeBounds())
            {
                float dist = Vector3.Distance(StartedSwipePoint, Input.mousePosition);

                _swipeDistance = Mathf.Abs(_clickImpactPos.y - Input.mousePosition.y) / Screen.height;

                if (_swipeDistance >= .02f)
                {
                    Debug.Log("Started swipe");
                    _clickImpactPos = Input.mousePosition;
                    _swipeCamPos = ComicCamera.transform.position;
                    _isSwiping = true;
                    _shouldMove = true;

                    _targetPos = _swipeCamPos;
                    return;
                }
            }
        }

        // After release, each frame adds the step to the target and shrinks it by 5%. A first step
        // d therefore adds at most about 20·d·speed in total. The camera closes 40% of the
        // remaining gap each frame.
        if (_shouldMove)
        {
            if (!_isSwiping)
            {


                _targetPos = _targetPos + Vector3.up * (_swipeDistance * _swipeMoveSpeed);

                _targetPos.y = Mathf.Clamp(_targetPos.y, BottomSwipeClamp, TopSwipeClamp);

                _swipeDistance = _swipeDistance * .95f;
            }

            ComicCamera.transform.position = Vector3.Lerp(ComicCamera.transform.position, _targetPos, .4f);
        }
    }

    /// <summary>
    /// Touch panning driven only by the first touch. Began records the origin, and Moved past the
    /// threshold starts a swipe. Later frames set a clamped target from the drag, and Ended turns
    /// the drag into a coasting step.
    /// </summary>
    void HandleMobileSwipe()
    {
        if (Input.touchCount > 0)
        {
            if (_isSwiping)
            {
                if (Input.touches[0].phase == TouchPhase.Ended)
                {
                    _isSwiping = false;
                    _mouseDelta = Input.touches[0].deltaPosition.y;

                    // Example: a final frame delta of 60 pixels keeps half of _swipeDistance. A
                    // delta of 120 pixels or more keeps all of it, and a still finger keeps none,
                    // which ends the coasting.
                    _swipeDistance = _swipeDistance * Mathf.Clamp01(Mathf.Abs(_mouseDelta) / 120f);
                }
                else
                {
                    _flickCounter += Time.deltaTime;

                    _mouseDelta = Input.touches[0].deltaPosition.y;

                    // Same sign rule as the mouse path: moving the finger down raises the target.
                    _swipeDistance = (_clickImpactPos.y - Input.touches[0].position.y) / Screen.height;

                    _targetPos = _swipeCamPos + Vector3.up * (_swipeDistance * _swipeMoveSpeed);
                    _targetPos.y = Mathf.Clamp(_targetPos.y, BottomSwipeClamp, TopSwipeClamp);
                }
            }
            else
            {
                if (Input.touches[0].phase == TouchPhase.Began)
                {
                    if (!ComicMovementLocked)
                    {
                        _clickImpactPos = Input.touches[0].position;
                        _flickCounter = 0f;
                        _shouldMove = false;
                    }
                }
                if (Input.touches[0].phase == TouchPhase.Moved && WithinSwipeBounds())
                {
                    _swipeDistance = Mathf.Abs(_clickImpactPos.y - Input.touches[0].position.y) / Screen.height;

                    if (_swipeDistance >= .02f)
                    {
                        _clickImpactPos = Input.touches[0].position;
                        _swipeCamPos = ComicCamera.transform.position;
                        _isSwiping = true;
                        _shouldMove = true;

                        _targetPos = _swipeCamPos;
                        // Returning skips easing this frame; the target equals the current camera
                        // position anyway.
                        return;
                    }
                }
            }
        }

        if (_shouldMove)
        {
            if (!_isSwiping)
            {
                _targetPos = _targetPos + Vector3.up * (_swipeDistance * _swipeMoveSpeed);

                _targetPos.y = Mathf.Clamp(_targetPos.y, BottomSwipeClamp, TopSwipeClamp);

                _swipeDistance = _swipeDistance * .95f;
            }
            ComicCamera.transform.position = Vector3.Lerp(ComicCamera.transform.position, _targetPos, .4f);
        }
    }

    /// <summary>
    /// Finds the first waypoint set whose open box contains the camera. The box runs from bottom to
    /// top plus CameraOffset vertically and from left to right horizontally. The method sets
    /// TopSwipeClamp from that set and returns true, or returns false with the clamp unchanged. For
    /// the first set, the start height _orgCamY is used whenever the set's top edge lies below it.
    /// </summary>
    private bool WithinSwipeBounds()
    {
        foreach (WaypointSet waypoints in _waypointSets)
        {
            if (ComicCamera.transform.position.y > waypoints.GetBotY())
            {
                if (ComicCamera.transform.position.y < waypoints.GetTopY() + CameraOffset)
                {
                    if (ComicCamera.transform.position.x > waypoints.GetLeftX())
                    {
                        if (ComicCamera.transform.position.x < waypoints.GetRightX())
                        {
                            if (waypoints == _waypointSets[0])
                            {
                                if (waypoints.GetTopY() < _orgCamY)
                                {
                                    TopSwipeClamp = _orgCamY;
                                }
                                else
                                {
                                    TopSwipeClamp = waypoints.GetTopY() + CameraOffset;
                                }
                            }
                            else
                            {
                                TopSwipeClamp = waypoints.GetTopY() + CameraOffset;
                            }
                            return true;
                        }
                    }
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Completion callback for both movement coroutines. Subscribers to ArrivedAtWaypoint run while
    /// the move's lock is still held; it is released last.
    /// </summary>
    void OnMoveFinished(ComicWaypoint obj, LockType type)
    {
        CurrentWaypoint = obj;
        OnArrivedAtWaypoint(obj);
        Unlock(type);
    }

    /// <summary>
    /// Waits for the end of the frame, then exits without locking if there is no start or next
    /// waypoint. Otherwise it locks, raises the from and to events, and pauses 0.2 s. The camera
    /// then follows from's MovementCurve: the curve's value is the fraction of the start-to-end
    /// offset, and its last key's time is the duration. Time runs three times faster under
    /// AutoComic or QuickComicMovement.
    /// </summary>
    IEnumerator MoveToNextWaypoint(ComicWaypoint from, System.Action<ComicWaypoint, LockType> onFinished, LockType lockToUse = LockType.COMIC_MOVEMENT)
    {
        yield return new WaitForEndOfFrame();

        if (from == null)
            yield break;

        if (from.GetNextWaypoint() == null)
            yield break;

        Lock(lockToUse);
        Debug.Log("Locking " + lockToUse);

        ToWaypoint = from.GetNextWaypoint();

        OnMovingFromWaypoint(from);
        OnMovingToWaypoint(from.GetNextWaypoint());

        yield return new WaitForSeconds(.2f);

        float time = 0;

        Transform point = from.GetNextWaypoint().transform;
        AnimationCurve curve = from.MovementCurve;

        // Only a comic move takes camOffset from the orthographic size. The endPos below uses the
        // updated offset.
        if (camManager)
        {
            if (lockToUse == LockType.COMIC_MOVEMENT)
            {
                camManager.inAdvMode = false;

                camOffset = ComicCamera.GetComponent<Camera>().orthographicSize;
            }
        }
        else
        {
            Debug.Log("CamManager Not Found!");
        }

        Vector3 startPos = ComicCamera.transform.position;
        Vector3 endPos = point.transform.position + Vector3.up * CameraOffset;
        Vector3 moveDirection = endPos - startPos;

        while (true)
        {
            if (LevelScript.AutoComic)
            {
                time += Time.deltaTime * 3f;
            }
            else if (LevelScript.QuickComicMovement)
            {
                time += Time.deltaTime * 3f;
            }
            else
            {
                time += Time.deltaTime;
            }

            float value = curve.Evaluate(time);

            Vector3 pos = startPos + moveDirection * value;

            ComicCamera.transform.position = pos;

            // The final frame evaluates the curve at or past its last key, so the camera lands
            // exactly on endPos when the curve's value there is 1.
            if (time >= curve[curve.length - 1].time)
                break;
            yield return new WaitForEndOfFrame();
        }
        ToWaypoint = null;

        if (onFinished != null)
        {
            onFinished(from.GetNextWaypoint(), lockToUse);
        }

        yield return null;
    }

    /// <summary>
    /// Moves to any given waypoint in one second with smoothstep easing. Adventure moves also
    /// switch the camera manager into adventure mode. from must be non-null, since its
    /// MovementCurve is read.
    /// </summary>
    IEnumerator MoveToCustomWaypoint(ComicWaypoint from, ComicWaypoint to, System.Action<ComicWaypoint, LockType> onFinished, LockType lockToUse = LockType.COMIC_MOVEMENT)
    {
        if (to == null)
        {
            Lock(lockToUse);
            yield break;
        }

        Lock(lockToUse);
        // A newer MoveToCustomWaypoint run bumps this counter. The older run then sees a mismatch
        // in its loop, releases its own lock and stops, so each run releases exactly one lock.
        int moveVersion = ++_customMoveVersion;

        ToWaypoint = to;

        OnMovingFromWaypoint(from);
        OnMovingToWaypoint(to);

        yield return new WaitForSeconds(.2f);

        Transform point = to.transform;
        AnimationCurve curve = from.MovementCurve;

        if (camManager)
        {
            camOffset = 2.95f;
            // inAdvMode is true only for an ADVENTURE_MOVEMENT move. The fixed offset applies to
            // both kinds of move.
            camManager.inAdvMode = lockToUse == LockType.ADVENTURE_MOVEMENT;
        }
        else
        {
            Debug.Log("CamManager Not Found!");
        }

        Vector3 startPos = ComicCamera.transform.position;
        Vector3 endPos = point.transform.position + Vector3.up * CameraOffset;

        float distance = 0;

        while (distance < 1f)
        {
            if (moveVersion != _customMoveVersion)
            {
                Unlock(lockToUse);
                yield break;
            }
            float t = distance / 1f;
            // Smoothstep t²(3−2t): t=0.25 gives 0.15625, and t=0.5 gives 0.5.
            t = (t) * (t) * (3f - 2f * (t));

            ComicCamera.transform.position = Vector3.Lerp(startPos, endPos, t);

            distance += Time.deltaTime;
            yield return new WaitForEndOfFrame();
        }

        // The last loop frame uses t below 1, so the camera is snapped to the exact end.
        ComicCamera.transform.position = endPos;

        ToWaypoint = null;

        if (onFinished != null)
        {
            onFinished(to, lockToUse);
        }

        yield return null;
    }

    /// <summary>
    /// Each registration adds one COMIC_EVENT lock and each unregistration removes one, so the lock
    /// holds while any collection is registered. Unregistering a collection not in the list still
    /// decrements, floored at zero.
    /// </summary>
    public void RegisterEvent(ComicPanelEventCollection comicPanelEventCollection)
    {
        EventCollection.Add(comicPanelEventCollection);
        Lock(LockType.COMIC_EVENT);
    }

    public void UnregisterEvent(ComicPanelEventCollection comicPanelEventCollection)
    {
        EventCollection.Remove(comicPanelEventCollection);
        Unlock(LockType.COMIC_EVENT);

        OnComicEventFinished(comicPanelEventCollection.Waypoint);
    }

    /// <summary>
    /// Each value indexes lockCounts. In IsLocked, a positive ALL count makes every query true, and
    /// ANY asks whether any counter is positive.
    /// </summary>
    public enum LockType
    {
        ADVENTURE,
        COMIC_EVENT,
        COMIC_MOVEMENT,
        COMIC_MOVEMENT_ALLOW_EVENTS,
        ANY,
        ALL,
        ADVENTURE_MOVEMENT
    }

    /// <summary>
    /// Checks if the specified lock type is locked or not.
    /// </summary>
    /// <param name="type">Type.</param>
    public bool IsLocked(LockType type)
    {
        //forced lock
        if (lockCounts[(int)LockType.ALL] > 0)
            return true;

        // The scan includes the counters for ANY and ALL themselves.
        if (type == LockType.ANY)
        {
            foreach (int lockCount in lockCounts)
            {
                if (lockCount > 0)
                {
                    return true;
                }
            }
            return false;
        }

        return lockCounts[(int)type] > 0;
    }

    /// <summary>
    /// True if any of the given types is locked; an empty argument list gives false.
    /// </summary>
    public bool IsLocked(params LockType[] type)
    {
        foreach (LockType t in type)
        {
            if (IsLocked(t))
                return true;
        }
        return false;
    }

    public void Lock(LockType type)
    {
        lockCounts[(int)type] = Mathf.Clamp(lockCounts[(int)type] + 1, 0, int.MaxValue);
    }

    public void Unlock(LockType type)
    {
        // The clamp floors the count at zero, so an Unlock without a matching Lock cannot cancel a
        // later Lock in advance.
        lockCounts[(int)type] = Mathf.Clamp(lockCounts[(int)type] - 1, 0, int.MaxValue);
    }

    /// <summary>
    /// Drops every lock at once. Coroutines still running will later Unlock, and those calls clamp
    /// at zero.
    /// </summary>
    public void ClearAllLocks()
    {
        for (int i = 0; i < lockCounts.Length; i++)
        {
            lockCounts[i] = 0;
        }
    }

    public void AdventureMoveToPoint(ComicWaypoint waypoint)
    {
        if (IsLocked(LockType.ADVENTURE_MOVEMENT))
            return;

        if (waypoint == null)
        {
            Debug.Log("wp nulL!");
            return;
        }

        StartCoroutine(MoveToCustomWaypoint(CurrentWaypoint, waypoint, OnMoveFinished, LockType.ADVENTURE_MOVEMENT));
    }
    /// <summary>
    /// Skips the ADVENTURE_MOVEMENT check. If a move is already running, the lock count briefly
    /// reaches 2, and the version check makes the older run release its share.
    /// </summary>
    public void ForceAdventureMoveToPoint(ComicWaypoint waypoint)
    {
        if (waypoint == null)
        {
            Debug.Log("wp nulL!");
            return;
        }
        StartCoroutine(MoveToCustomWaypoint(CurrentWaypoint, waypoint, OnMoveFinished, LockType.ADVENTURE_MOVEMENT));
    }
    /// <summary>
    /// Uses the default COMIC_MOVEMENT lock, so camManager.inAdvMode becomes false, while the
    /// offset is still the fixed one.
    /// </summary>
    public void ComicMoveToPoint(ComicWaypoint waypoint)
    {
        if (IsLocked(LockType.COMIC_MOVEMENT))
            return;

        if (waypoint == null)
        {
            Debug.Log("wp nulL!");
            return;
        }
        StartCoroutine(MoveToCustomWaypoint(CurrentWaypoint, waypoint, OnMoveFinished));
    }

    /// <summary>
    /// Looks first among the current waypoint's siblings, then among all active ComicWaypoints, and
    /// takes the first exact name match. It logs and returns when nothing matches, including a
    /// sibling that has no ComicWaypoint component. CurrentWaypoint and its parent must exist.
    /// </summary>
    public void AdventureMoveToPoint(string wpName)
    {
        if (IsLocked(LockType.ADVENTURE_MOVEMENT))
            return;

        Transform wp = CurrentWaypoint.transform.parent.FindChild(wpName);
        ComicWaypoint newWaypoint = null;

        if (wp == null)
        {
            ComicWaypoint[] waypoints = (ComicWaypoint[])FindObjectsOfType(typeof(ComicWaypoint));

            foreach (ComicWaypoint waypoint in waypoints)
            {
                if (waypoint.name == wpName)
                {
                    newWaypoint = waypoint;
                    break;
                }
            }
        }
        else
        {
            newWaypoint = CurrentWaypoint.transform.parent.FindChild(wpName).GetComponent<ComicWaypoint>();
        }

        if (newWaypoint == null)
        {
            Debug.Log("Could not find waypoint " + wpName);
            return;
        }

        AdventureMoveToPoint(newWaypoint);
    }

    /// <summary>
    /// Calls method at once to obtain the enumerator. For an iterator method, its body runs only
    /// when a click calls MoveNext. A later call replaces any unfinished routine.
    /// </summary>
    public void OverwriteComicClick(System.Func<IEnumerator> method)
    {
        Debug.Log("OVERWRITE!");
        overwriteMethod = method();
    }

    /// <summary>
    /// Pairs names with counters by position, which matches because the enum values run from 0 in
    /// declaration order.
    /// </summary>
    [ContextMenu("Output locks")]
    void OutputLocks()
    {
        string[] names = System.Enum.GetNames(typeof(LockType));
        int i = 0;

        foreach (string n in names)
        {
            Debug.Log(n + ": " + lockCounts[i]);
            i++;
        }
    }

    /// <summary>
    /// Snaps the camera to CurrentWaypoint's framing height without raising events or touching
    /// locks.
    /// </summary>
    [ContextMenu("Move To First Waypoint")]
    void MoveToFirstWaypoint()
    {
        Vector3 newPos = CurrentWaypoint.transform.position + Vector3.up * CameraOffset;
        ComicCamera.transform.position = newPos;
    }

}
