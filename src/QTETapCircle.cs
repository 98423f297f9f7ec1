using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
/// <summary>
/// This script holds the logic for the QTE Tap Circle skill
/// This is one of the basic skills that does not need any input to improve the result.
/// The loop for this QTE is thus:
/// There are 2 circles, one big one, and one small one. Over a period of time, the small circle will scale up or down into the bigger circle. Automatically,
/// there is a chance of succceeding with this skill. What really matters is the player timing. Hitting the middle line ("aligned") state
/// will add up to 10 more percent over the success roll. There is also a middle range for the scaling, resulting in minor penalty.
/// In the end, the result can be either "aligned" "middle" or "failed".
/// </summary>
public class QTETapCircle : QTESkill
{
    //Making these public for the skill due to them needed to be added in manually
    public Image YellowRing;
    public Image WhiteRing;
    /// <summary>
    /// This is a manual calculated value, since I cant get localScale.X values from the editor
    /// to know exactly where those values will be. (Not Important if this is true, but in every prefab,
    /// this value has to be manually calculated)
    /// </summary>
    public float StartScaleForMiddleSuccess; 
    //Adjustment parameter for the outer circle of the Tap Circle
    public float WhiteRingStartScale = 4.8f;
    //Outer boundaries for the rings being aligned
    public float OuterScale = 2f;
    //Inner boundaries for the rings being aligned
    public float InnerScale = 1.2f;

    public Vector2 Position
    {
        get { return GetComponent<RectTransform>().anchoredPosition; }
        set { GetComponent<RectTransform>().anchoredPosition = value; }
    }

    /// <summary>
    /// Checks if rings are aligned in their outer and inner boundaries
    /// </summary>
    /// <returns></returns>
    public bool AreRingsAligned()
    {
        // Both bounds are strict, so a scale exactly equal to OuterScale or InnerScale does not
        // count as aligned.
        return WhiteRing.rectTransform.localScale.x < OuterScale &&
                    WhiteRing.rectTransform.localScale.x> InnerScale;
    }
    /// <summary>
    /// Checks to see if rings are in the middle to give the user a result of "middle" if everything else has failed
    /// </summary>
    /// <returns></returns>
    public bool AreRingsInMiddleArea()
    {
        // This window starts just past OuterScale, so it never overlaps the aligned range. A scale
        // of exactly OuterScale is neither aligned nor middle.
        return WhiteRing.rectTransform.localScale.x > OuterScale &&
                    WhiteRing.rectTransform.localScale.x < StartScaleForMiddleSuccess;
    }

    /// <summary>
    /// Overriden tutorial loop
    /// This is similar to the regular logic, but instead we set a QTEResult of Success
    /// because we dont want for this to be cancelled somewhere else if the player does poorly
    /// then the tutorial would softlock
    /// </summary>
    /// <returns></returns>
    public override IEnumerator DisplayPerfectLoop()
    {
        float percent = 0;
        float timer = 0;
        Result = QTEResult.SUCCESS;
        RectTransform rectTransform =
            InstancedMonoBehaviour<QTEHandler>.Instance.TapFinger.GetComponent<RectTransform>();
        UIHelper.PlaceRightUIElement(rectTransform, YellowRing.rectTransform);
        while (!InstancedMonoBehaviour<QTEHandler>.Instance.TutorialWindow.hasBeenClosed)
        {
            // percent is calculated before timer advances, so it lags one frame behind.
            percent = timer / timeToRun;
            timer += Time.deltaTime;
            WhiteRing.rectTransform.localScale = Vector3.Lerp(Vector3.one * WhiteRingStartScale,
                                                              Vector3.zero, percent);
            // This checks only how far the scale is above the midpoint of the aligned band, not
            // the size of the gap. It triggers once the ring is within 0.05 above the midpoint,
            // which is 1.6 with the defaults, or anywhere below it.
            if (WhiteRing.rectTransform.localScale.x - (OuterScale + InnerScale) / 2 < 0.05f)
            {
                StartCoroutine(InstancedMonoBehaviour<QTEHandler>.Instance.TapFinger.ShowTapCoroutine());
                StartCoroutine(InstancedMonoBehaviour<QTEHandler>.Instance.ShowResultLabel(this, QTEResult.SUCCESS));
                yield return StartCoroutine(CoroutineTutorialPause(2));
                if (!InstancedMonoBehaviour<QTEHandler>.Instance.TutorialWindow.hasBeenClosed)
                {
                    Reset();
                    timer = 0;
                    percent = 0;
                }
            }
            yield return new WaitForEndOfFrame();
        }

        FadeOut();
        yield return new WaitForSeconds(0.5f);
        InstancedMonoBehaviour<QTEHandler>.Instance.FadeOutUIProps();
        gameObject.SetActive(false);
        yield break;
    }

    /// <summary>
    /// Handles the logic for this skill; is mainly base functionality called on Update()
    /// But, it handles how the circles scale (whit circle shrinking down into the yellow circle (or viceversa, and the mouse button being clicked to "beat" the skill
    /// </summary>
    protected void Update()
    {
        if (isRunning)
        {
            // Until a tap the run counts as failed, so a timeout inside UpdateTimer finishes once,
            // as FAILED.
            Result = QTEResult.FAILED;
            UpdateTimer();
            if (!isRunning)
            {
                return;
            }
            float timerPercent = Timer / timeToRun;
            // Reaching the full run time without a tap always ends the run as FAILED.
            if (timerPercent >= 1)
            {
                isRunning = false;
                Result = QTEResult.FAILED;
                OnFinished();
                return;
            }
            // The white ring shrinks linearly from WhiteRingStartScale to 0. With the default 4.8,
            // at half time it is 2.4, which is still outside the aligned band of 1.2 to 2.
            WhiteRing.rectTransform.localScale =Vector3.Lerp(Vector3.one * WhiteRingStartScale, Vector3.zero, timerPercent);
            //Checks the user input
            if (Input.GetMouseButtonDown(0))
            {
                // Any click counts as an attempt, and a click outside both windows ends the run as
                // FAILED.
                Result = QTEResult.FAILED;
                if (AreRingsAligned())
                {
                    Result = QTEResult.SUCCESS;
                    TryPlaySoundClip(0);
                } else if (UseMiddleResult && AreRingsInMiddleArea())
                {
                    Result = QTEResult.MIDDLE;
                    //Calculate the success percentage based on the success boundaries (best and worst tick marks)
                    float availableWindow = StartScaleForMiddleSuccess - OuterScale;
                    float maxPercentage = 100;
                    float valueInMiddleSuccessRange = 100 - ((WhiteRing.rectTransform.localScale.x - OuterScale)/ (availableWindow) * 100);
                    // A MIDDLE result always sets SuccessPercentage to 90, whatever the ring
                    // position.
                    SuccessPercentage = maxPercentage - 10;
                }
                OnFinished();
            }

        }
    }
    /// <summary>
    /// Resets the values for the QTE, in the case of the tutorial restarting or the item being reused
    /// </summary>
    public override void Reset()
    {
        base.Reset();
        YellowRing.rectTransform.localScale = Vector3.one * 2;
        WhiteRing.rectTransform.localScale = Vector3.one * WhiteRingStartScale;
        // The white ring is recentred on the yellow ring so the two scale around the same point.
        WhiteRing.rectTransform.position = YellowRing.rectTransform.position;
    }
    /// <summary>
    /// List of UI elements that are being added to the BaseQTE object for the sake of simplicity when the skill has to be closed
    /// It iterates through the list and fades out each UI element that has been allocated here
    /// </summary>
    protected override void AddUIElements()
    {
        uiElements.Add(YellowRing);
        uiElements.Add(WhiteRing);
    }
    /// <summary>
    /// Initializing method to set values that are needed for the QTE to run
    /// Most importantly, it sets the duration of the timers which is desyncronized to the item. it is known the correct value that should be set here when initializing
    /// </summary>
    /// <param name="target"></param>
    /// <param name="calculateCritChance"></param>
    /// <param name="id"></param>
    /// <param name="onQTEFinished"></param>
    /// <param name="soundNum"></param>
    /// <param name="timeToRun"></param>
    public override void Initialize(UpdatedCombatChallengeEntity target, int calculateCritChance, string id, QTEFinished onQTEFinished, int soundNum, float timeToRun)
    {
        // The duration is the inverse of timeToRun, clamped to between 0.5 and 1.5 seconds. For
        // example, a timeToRun of 0.5 gives 2, which is clamped to 1.5.
        float timeBetweenClicks = 1 / timeToRun;
        timeBetweenClicks = Mathf.Clamp(timeBetweenClicks, 0.5f, 1.5f);
        base.Initialize(target, calculateCritChance, id, onQTEFinished, soundNum, timeBetweenClicks);
        GetComponent<RectTransform>().anchoredPosition = Vector2.zero;
        InstancedMonoBehaviour<QTEHandler>.Instance.PlaceInfoTextAbove(YellowRing.rectTransform);
        InstancedMonoBehaviour<QTEHandler>.Instance.InfoText.rectTransform.anchoredPosition+= GetComponent<RectTransform>().anchoredPosition;
        Reset();
    }
}
