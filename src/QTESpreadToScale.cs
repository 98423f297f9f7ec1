using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
/// <summary>
/// This script holds the logic for the QTE SpreadToScale skill
/// This is one of the advanced skills that requires player input to improve the results.
/// The loop for this QTE is thus:
/// There is a big circle, that scales up over a period of time, to let the player know how long until the QTE stops. At the same time,
/// there is a smaller circle that scales from really small, up to the size of the bigger circle. The idea is to tap the screen when it matches the outer circles
/// size, indicating an "ALIGNED" result. Otherwise, "FAILED" is given to the player. After either of these interactions, the result is shown to the player,
/// and the skill ends shortly thereafter.
/// </summary>
public class QTESpreadToScale : QTESkill
{
    //Sounds for the class
    private enum Sounds
    {
        Countdown,
        PinchLoop
    }

    private bool _isPlayingPinchLoopSound;
    //Adding these values after getting the references in the editor
    public Image ObjectToScale;
    public Image Background;

    //Private tracking variables
    private float _currentScale;
    private Vector2 _spreadCenter = Vector2.zero;
    //Adjustment parameters; start of the scaling and end point
    public float StartScale; //what the scale of the ObjectToScale will start at
    public float ScaleToReach; //what ObjectToScale should scale to; after the same amount of time alotted for the skill, the object should reach the same size as its background is to match
    public float DistanceToSuccess; //what distance should finger pinches be to scale the element to its success point (How fast should the player be able to scale the object)
    private bool _isSpreading; //flag to let me know that currently touch conditions were made to begin the spread
    //Keeps track of the scale difference; when the value is 0, then the desired scale has been met,
    public float ScaleDifference {get { return ScaleToReach - _currentScale;}}
    public float AbsScaleDifference {get {return Mathf.Abs(ScaleDifference);}}
    
    /// <summary>
    /// Overriden functionality for the tutorial "Perfect loop" for this skill
    /// By pausing between the scaling operations to do the Perfect loop, we can keep the scaling correct
    /// and update the UI elements to let the player know what is going on, as well as letting them finish the tutorial correctly and successfully.
    /// </summary>
    /// <returns></returns>
    public override IEnumerator DisplayPerfectLoop()
    {
        float timer = 0;
        _currentScale = StartScale;
        Result = QTEResult.SUCCESS;
        //I can just show the fingers for the perfect tutorial
        InstancedMonoBehaviour<QTEHandler>.Instance.SpreadFingers.gameObject.SetActive(true);
        // The finger animation is given half the skill time, so the demo spread finishes before
        // the circle reaches full size.
        StartCoroutine(InstancedMonoBehaviour<QTEHandler>.Instance.SpreadFingers.DoSpreadCoroutine(timeToRun / 2));
        while(!InstancedMonoBehaviour<QTEHandler>.Instance.TutorialWindow.hasBeenClosed)
        {
            timer += Time.deltaTime;
            InstancedMonoBehaviour<QTEHandler>.Instance.UpdateTimer(timeToRun - timer, timeToRun);
            // Scale grows linearly from StartScale to ScaleToReach over timeToRun. At half of
            // timeToRun it sits exactly midway between the two.
            _currentScale = Mathf.Lerp(StartScale, ScaleToReach, timer / timeToRun);
            ObjectToScale.rectTransform.localScale = Vector3.one * _currentScale;
            // Once the demo reaches full scale it shows the result, pauses, and restarts the loop
            // only if the tutorial window is still open.
            if (timer >= timeToRun)
            {
                InstancedMonoBehaviour<QTEHandler>.Instance.InfoText.rectTransform.anchoredPosition =
                    ObjectToScale.rectTransform.anchoredPosition;
                yield return StartCoroutine(CoroutineTutorialPause(0.2f));
                ShowResult();
                yield return StartCoroutine(CoroutineTutorialPause(2f));
                InstancedMonoBehaviour<QTEHandler>.Instance.SpreadFingers.Hide();
                if (!InstancedMonoBehaviour<QTEHandler>.Instance.TutorialWindow.hasBeenClosed)
                {
                    // Reset sets _currentScale back to StartScale and re-shows the object, and
                    // timer is cleared too, so the next pass of the demo starts from the
                    // beginning.
                    Reset();
                    timer = 0;
                    
                    StartCoroutine(InstancedMonoBehaviour<QTEHandler>.Instance.SpreadFingers.DoSpreadCoroutine(timeToRun / 2));
                    InstancedMonoBehaviour<QTEHandler>.Instance.InfoText.CrossFadeAlpha(1, 0.2f, false);
                    InstancedMonoBehaviour<QTEHandler>.Instance.ShowTimer();
                }
            }
            yield return new WaitForEndOfFrame();
        }

        IsShowingTutorial = false;
        FadeOut();
        yield return new WaitForSeconds(0.5f);
        InstancedMonoBehaviour<QTEHandler>.Instance.FadeOutUIProps();
        
        //DO the end; fade out, etc
        gameObject.SetActive(false);
        yield break;
    }

    /// <summary>
    /// Handles the logs needed for the spread to scale; mainly updating the necessary logic for the successfull pinching
    /// going on. (Scaling up and down each frame depending on the proximity of the player to this goal as well as updating timers
    /// and such
    /// </summary>
    private void Update()
    {
        if (IsRunning)
        {
            //update timers when this skill is running
            UpdateTimer();
            UpdateDialTimer();
            //Handle a touch count of 2
            if (Input.touchCount == 2)
            {
                //If there are two touches... run the logic
                Touch touch0 = Input.GetTouch(0);
                Touch touch1 = Input.GetTouch(1);

                // Each finger's position one frame ago, found by subtracting this frame's
                // movement, so the pinch change is measured over a single frame.
                Vector2 previousDir0 = touch0.position - touch0.deltaPosition;
                Vector2 previousDir1 = touch1.position - touch1.deltaPosition;
                float previousDistance = (previousDir0 - previousDir1).magnitude;
                float currentDistance = (touch0.position - touch1.position).magnitude;
                //This is so that I get the right difference
                //SEE THIS: https://forum.unity.com/threads/how-to-calculate-the-magnitude-of-the-pinch-delta-between-two-touches.533479/#post-3477567
                float deltaMagnitudeDiff = (previousDistance - currentDistance);
                // Dividing by DistanceToSuccess means a spread of that many pixels changes the
                // scale by 1. For example, DistanceToSuccess 200 and a 20 px spread in one frame
                // gives 0.1.
                float distanceProcessed = deltaMagnitudeDiff / DistanceToSuccess;
                //Flags the pinch start (first time contact is made) //ignore 0 starts, might be jittery
                if (!_isPlayingPinchLoopSound && distanceProcessed != 0)
                {
                    _isPlayingPinchLoopSound = true;
                }
                // Clamping limits any one frame to a change of 0.3 at most, so one large jump in
                // the touch positions cannot complete the skill on its own. The negation turns
                // spreading into growth.
                distanceProcessed = -Mathf.Clamp(distanceProcessed, -0.3f, 0.3f);
                // The scale stays between StartScale and ScaleToReach, so pinching inward can
                // never shrink it below its starting size.
                _currentScale = Mathf.Clamp(_currentScale + distanceProcessed, StartScale, ScaleToReach);
                ObjectToScale.rectTransform.localScale = Vector3.one * _currentScale;
                // This exact float comparison only works because the clamp above sets the value to
                // ScaleToReach itself once the upper bound is passed.
                if (_currentScale == ScaleToReach)
                {
                    Result = QTEResult.SUCCESS;
                    OnFinished();
                }
            }
        }
    }

    protected override void AddUIElements()
    {
        uiElements.Add(ObjectToScale);
        uiElements.Add(Background);
    }

    /// <summary>
    /// Calls the base logic of stopping the spread and removing the timer, but also stops the sound clips
    /// And fades out the element
    /// </summary>
    protected override void OnFinished()
    {
        base.OnFinished();
        TryStopSoundClip((int)Sounds.Countdown);
        TryStopSoundClip((int)Sounds.PinchLoop);
    }

    /// <summary>
    /// Resets the QTE for it to be used again. Currently caused when the player tutorial ends and the tutorial has to start again in the same page
    /// </summary>
    public override void Reset()
    {
        // _currentScale must be set before the visuals below, because Update scales from this
        // value.
        _currentScale = StartScale;
        base.Reset();
        gameObject.SetActive(true);
        ObjectToScale.rectTransform.localScale = Vector3.one * StartScale;
        Background.CrossFadeAlpha(0.39f, 0.1f, false);
        Background.rectTransform.localScale = Vector3.one * ScaleToReach;
        _isPlayingPinchLoopSound = false;
        // The countdown sound only plays for real runs and stays silent in the tutorial demo.
        if (!IsShowingTutorial)
        {
            TryPlaySoundClip((int)Sounds.Countdown);
        }
    }

    /// <summary>
    /// Sets the object that is being used by the skill. This allows for better tracking and customization based on the world entity.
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
        // The object starts at full size here, but the Reset call at the end sets it back to
        // StartScale.
        ObjectToScale.rectTransform.localScale = ScaleToReach * Vector3.one;
        InstancedMonoBehaviour<QTEHandler>.Instance.ShowTimer();
        InstancedMonoBehaviour<QTEHandler>.Instance.PlaceTimerAbove(ObjectToScale.rectTransform);
        // The timer is moved down by this skill's own vertical offset, so it stays above the
        // object wherever the skill panel sits.
        Vector2 timerPosition =
                            InstancedMonoBehaviour<QTEHandler>.Instance.TimerDial.rectTransform.anchoredPosition +
                            new Vector2(0, rectTransform.anchoredPosition.y);
        InstancedMonoBehaviour<QTEHandler>.Instance.SetTimerPosition(timerPosition);
        UIHelper.PlaceBelowUIElement(InstancedMonoBehaviour<QTEHandler>.Instance.InfoText.rectTransform, ObjectToScale.rectTransform);
        // Reset must run last, after base.Initialize, so the skill state it restores is the one
        // for the new run.
        Reset();
    }
}
