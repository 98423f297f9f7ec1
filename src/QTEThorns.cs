using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// This script holds the logic for the QTE Thorns skill
/// This is one of the advanced skills that requires player input to improve the results.
/// The loop for this QTE is thus:
/// There are 3 rings on the bottom of the layer. When the correct timings pass, by the course of a period of time, they will specify certain directions for the player
/// to drag through. This needs to be done properly either on smaller screens or without splitting them at all. 
/// </summary>
public class QTEThorns : QTESkill
{
    //Listing these UI images fro easier access and handling
    public Image[] Thorns = new Image[3];
    //Current angle that the thorns have been given
    public float[] ThornAngles = new float[3];
    //Flags to let know if a Thorn was successfull, or has already been given (or not)
    private bool[] _dragPointsUsed = new bool[3];
    //The amount of total drag points that have been used (sucessfully) by the player
    private int _dragPointsFinished = 0;
    //Bundle of points to track player input
    private Vector2 _clickBegin;
    private Vector2 _clickEnd;
    //Flag to track if the player has began clicking/dragging the players
    private bool _isDown;
    //Used to let the player know that the QTE has finished their assigned dragging pouints
    public bool IsFinishingOff;
    //The actual distance required to be dragged by the player for one of these points to be successfull
    public float SwipeDistanceNeeded; 
    //Distance needed to be tracked by the movement, so the user doesnt need to exactly hit the distance set.
    public float DistanceToDetectDrag;
    //Indices to track which Thorn has correctly been detected and needs to do its animations
    private int _currentDragPoint = -1;
    //Opacities to the thorns in the case that a drag point is not being actively tracked at a moment.
    [Range(0, 255)]
    public float NotUsedAlpha = 155;
    //Angle range accepted for a drag
    public float MinAngle = 30f;
    public float MaxAngle = 150f;
    //Bool flag to let the player know that the result is being shown
    private bool _isShowingAnimation = false;
    //Storing these values due to the way this skill moves around
    private Vector2 _previousTutorialButtonPosition;
    private Vector2 _previousTutorialWindowPosition;
    /// <summary>
    /// API of pretty much collision based algorithms for each one of the Thorns
    /// </summary>
    public void BeginDragLeft()
    {
        CheckDrag(0);
    }
    public void BeginDragCenter()
    {
        CheckDrag(1);
    }
    public void BeginDragRight()
    {
        CheckDrag(2);
    }
    private void CheckDrag(int index)
    {
        //As long as there is none other being dragged at the moment
        if (!_isDown && !IsShowingTutorial)
        {
            TryPlaySoundClip(0);
            _isDown = true;
            _clickBegin = Input.mousePosition;
            _currentDragPoint = index;
        }
    }
    /// <summary>
    /// Handles the input of the UI element
    /// in this case, base functionality of time tracking and updating, as well as tracking mouse input
    /// and properly setting the result of the QTE
    /// </summary>
    private void Update()
    {
        if (isRunning)
        {
            UpdateTimer();
            UpdateDialTimer();
            if (_isDown && Input.GetMouseButton(0) == false)
            {
                _isDown = false;
                TryStopSoundClip(0);
                _clickEnd = Input.mousePosition;
                //Updates the drag point if it was not already set
                if (_currentDragPoint != -1 && !_dragPointsUsed[_currentDragPoint])
                {
                    //Calculates the angle
                    float angle = Mathf.Atan2(_clickEnd.y - _clickBegin.y, _clickEnd.x - _clickBegin.x) * 180.0f / Mathf.PI;
                    //Gets distance of the player dragging and clocking;
                    float distanceDragged = Vector2.Distance(_clickBegin, _clickEnd);
                    // Both the length and the direction of the swipe must pass. A swipe that fails
                    // either check leaves the thorn open for another try.
                    bool hasDraggedDistance = distanceDragged >= SwipeDistanceNeeded;
                    bool isCorrectAngle = angle > MinAngle && angle < MaxAngle;
                    if (hasDraggedDistance && isCorrectAngle)
                    {
                        _dragPointsUsed[_currentDragPoint] = true;
                        // The stored angle is held between 70 and 110 with the defaults, so the
                        // thorn's launch stays close to vertical.
                        ThornAngles[_currentDragPoint] = Mathf.Clamp(angle, MinAngle + 40, MaxAngle - 40);
                        Thorns[_currentDragPoint].CrossFadeColor(Color.white, 0.5f, false, true);
                        // The count rises only the first time a thorn is marked used, because of
                        // the !_dragPointsUsed check above.
                        _dragPointsFinished++;
                    }
                    
                }
                //At the end, always set the current point as null so the next one can be done properly
                _currentDragPoint = -1;
            }
        }
    }

    /// <summary>
    /// Involves a bit more logic for the tutorial of this QTE, this function not only loops the tutorial
    /// but sets randomized addintion of points for the player to clock on within the time period
    /// </summary>
    /// <returns></returns>
    public override IEnumerator DisplayPerfectLoop()
    {
        timeToRun = 1.5f;
        float timer = 0;
        // With timeToRun set to 1.5, a thorn is added in the demo every 0.3 s, so all three appear
        // before the timer runs out.
        float timeBetweenPull = (timeToRun / 3) - 0.2f;
        float pullTimer = 0f;
        Vector2 fingerEndPosition = Vector2.zero;
        InstancedMonoBehaviour<QTEHandler>.Instance.HoldFinger.gameObject.SetActive(false);
        while (!InstancedMonoBehaviour<QTEHandler>.Instance.TutorialWindow.hasBeenClosed)
        {
            timer += Time.deltaTime;
            pullTimer += Time.deltaTime;
            InstancedMonoBehaviour<QTEHandler>.Instance.UpdateTimer(timeToRun - timer, timeToRun);
            if (pullTimer >= timeBetweenPull && _dragPointsFinished < 3)
            {
                //reset vlaues and add a new point;
                pullTimer = 0;
                //Makes sure the angles are not too acute
                float randomAngle = UnityEngine.Random.Range(MinAngle + 40, MaxAngle - 40);
                ThornAngles[_dragPointsFinished] = randomAngle;
                _dragPointsUsed[_dragPointsFinished] = true;
                InstancedMonoBehaviour<QTEHandler>.Instance.HoldFinger.gameObject.SetActive(true);
                RectTransform rt = InstancedMonoBehaviour<QTEHandler>.Instance.HoldFinger.rectTransform;
                float radAng = randomAngle * Mathf.PI / 180;
                rt.anchoredPosition =
                            new Vector2(330 * _dragPointsFinished - 330, -150);
                rt.anchoredPosition += new Vector2(rt.rect.width / 2, 0);
                fingerEndPosition =
                   rt.anchoredPosition + new Vector2(Mathf.Cos(radAng), Mathf.Sin(radAng)) * SwipeDistanceNeeded;
                StartCoroutine(UIHelper.MoveToCoroutine(rt, fingerEndPosition, timeBetweenPull));
                InstancedMonoBehaviour<QTEHandler>.Instance.HoldFinger.rectTransform.rotation = Quaternion.Euler(0, 0, randomAngle);
                Thorns[_dragPointsFinished].CrossFadeColor(Color.white, 0.5f, false, true);
                _dragPointsFinished++;
            }
            if (timer > timeToRun)
            {
                // Forcing the count to 3 makes the demo always score as full success.
                _dragPointsFinished = 3;
                StartCoroutine(ShowResultAnimation());
                yield return StartCoroutine(CoroutineTutorialPause(7));
                if (!InstancedMonoBehaviour<QTEHandler>.Instance.TutorialWindow.hasBeenClosed)
                {
                    Reset();
                    pullTimer = 0;
                    timer = 0;
                }
                yield return StartCoroutine(CoroutineTutorialPause(1f));
            }
            yield return new WaitForSeconds(Time.deltaTime);
        }
        
        FadeOut();
        InstancedMonoBehaviour<QTEHandler>.Instance.FadeOutUIProps();
        yield return new WaitForSeconds(0.5f);
        gameObject.SetActive(false);
        yield break;
    }

    /// <summary>
    /// Starts the animation for the finishing off of this skill, can finish in 2 ways;
    /// Making all 3 of the points, or being timed out for it.
    /// </summary>
    protected override void OnFinished()
    {

        // The result animation replaces the base finish step. The base finish runs at the end of
        // ShowResultAnimation, and only outside the tutorial.
        StartCoroutine(ShowResultAnimation());
    }
    /// <summary>
    /// Necessary props to let the object add the UI elements required for a complete and smooth fade out
    /// At the end of the skill
    /// </summary>
    protected override void AddUIElements()
    {
        foreach (Image thorn in Thorns)
        {
            uiElements.Add(thorn);
        }
    }
    /// <summary>
    /// Shows the animation of the result, when a player has timed out the QTE or completed the 3 clicks needed
    /// When they have finished (for whatever reason) the function will iterate through each one of the thorns and check which ones were successfull
    /// and which ones were not based on their flags
    /// </summary>
    /// <returns></returns>
    public IEnumerator ShowResultAnimation()
    {
        _isShowingAnimation = true;
        for (int i = 0; i < 3; i++)
        {
            yield return new WaitForSeconds(0.1f);
            InstancedMonoBehaviour<QTEHandler>.Instance.InfoText.color = _dragPointsUsed[i] ? Color.green : Color.red;
            InstancedMonoBehaviour<QTEHandler>.Instance.InfoText.text = _dragPointsUsed[i] ? LocalizationData.GetRandomIndexData("QTE_Circle_Success")
                                                                                            : LocalizationData.GetRandomIndexData("QTE_Circle_Failed");
            InstancedMonoBehaviour<QTEHandler>.Instance.PlaceInfoTextAbove(Thorns[i].rectTransform);
            if (_dragPointsUsed[i])
            {
                Vector2 newPosition = Thorns[i].rectTransform.anchoredPosition + new Vector2(0, 300);
                float radAng = ThornAngles[i] * Mathf.PI / 180;
                // The thorn is shifted by half its height times cos(angle) to offset the pivot
                // change caused by rotating it. At 90 degrees the shift is 0.
                float offsetX = Mathf.Cos(radAng) * (UIHelper.GetHeight(Thorns[i].rectTransform) / 2);
                Thorns[i].rectTransform.rotation = Quaternion.Euler(Vector3.forward *
                        (ThornAngles[i] - 90));
                Thorns[i].rectTransform.anchoredPosition = Thorns[i].rectTransform.anchoredPosition + new Vector2(-offsetX, 0);
                TryPlaySoundClip(0);
                StartCoroutine(UIHelper.MoveToCoroutine(Thorns[i].rectTransform, newPosition, 0.2f, -1, 5));
                yield return new WaitForSeconds(0.1f);
            }
            yield return new WaitForSeconds(0.3f);
            TryStopSoundClip(0);
        }
        yield return new WaitForSeconds(0.7f);
        // The score is one third for each thorn hit. Any count outside 0 to 3 leaves
        // SuccessPercentage unchanged.
        switch (_dragPointsFinished)
        {
            case 0:
                this.SuccessPercentage = 0;
                break;
            case 1:
                this.SuccessPercentage = 0.33f;
                break;
            case 2:
                this.SuccessPercentage = 0.66f;
                break;
            case 3:
                this.SuccessPercentage = 1;
                break;
        }
        InstancedMonoBehaviour<QTEHandler>.Instance.InfoText.rectTransform.anchoredPosition = Vector2.zero;
        if (!IsShowingTutorial)
        {
            base.OnFinished();
        }
        else
        {
            ShowResult();
        }
        yield break;
    }

    /// <summary>
    /// Recreates the iniital state of this QTE; happens when restarting the tutorial for the player
    /// </summary>
    public override void Reset()
    {
        base.Reset();
        _dragPointsFinished = 0;
        for (int i = 0; i < 3; i++)
        {
            _dragPointsUsed[i] = false;
            // The thorns are placed at x of -300, 0 and 300 along a fixed row.
            Thorns[i].rectTransform.anchoredPosition = new Vector2(i * 300 - 300, -460);
            // A zero-length crossfade turns every thorn red at once, marking it as not yet hit.
            Thorns[i].CrossFadeColor(Color.red, 0, false, true);
        }
        InstancedMonoBehaviour<QTEHandler>.Instance.ShowTimer();
    }
    /// <summary>
    /// initializes this minigame with the appropiate values; such as position of the finger position
    /// tap info position (label that shows up at the start
    /// </summary>
    /// <param name="target"></param>
    /// <param name="calculateCritChance"></param>
    /// <param name="id"></param>
    /// <param name="onQTEFinished"></param>
    /// <param name="soundNum"></param>
    /// <param name="timeToRun"></param>
    public override void Initialize(UpdatedCombatChallengeEntity target, int calculateCritChance, string id, QTEFinished onQTEFinished, int soundNum, float timeToRun)
    {
        base.Initialize(target, calculateCritChance, id, onQTEFinished, soundNum, timeToRun);
        InstancedMonoBehaviour<QTEHandler>.Instance.InfoText.rectTransform.anchoredPosition = Vector2.zero; ;
        InstancedMonoBehaviour<QTEHandler>.Instance.PlaceTimerAbove(InstancedMonoBehaviour<QTEHandler>.Instance.InfoText.rectTransform);
        if (!isInitialized)
        {
            // Screen.height is an int, so this division drops the remainder. It runs only before
            // the first initialization.
            DistanceToDetectDrag = Screen.height/3;
        }
        Reset();
    }

    private void OnGUI()
    {
    }
}
