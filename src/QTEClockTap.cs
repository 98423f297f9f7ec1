/*
 * Clock-tap QTE: a hand sweeps clockwise once over timeToRun, and the player taps as it passes
 * three randomly placed targets. Update checks taps against the next target and marks targets
 * passed untapped as missed. The number of hits sets the result. DisplayPerfectLoop plays a
 * tutorial that hits each target automatically until the tutorial window closes.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class QTEClockTap : QTESkill {

    public Image[] Targets;
    public Image Hand;
    public Image Background;
    public Text HitText;

    public float DelayToStart = 0.5f; 

    int _targetsHit = 0;
    int _nextToHit;
    float _nextRotation;
    /// <summary>
    /// Degrees either side of a target that still count as a hit.
    /// </summary>
    float _bufferForHit = 16.5f;
    float _handZ;
    /// <summary>
    /// Set for 0.2 s after any tap, during which further taps are ignored.
    /// </summary>
    bool onCooldown;
    float _fadedAlphaValue = 0.625f;

    void Update()
    {
        if (isRunning)
        {
            if (DelayToStart > 0) DelayToStart -= Time.deltaTime;
            else
            {
                UpdateTimer();

                // The hand turns 0 to -360 degrees. Euler z reads this as going down from near 360
                // to 0, so a quarter turn gives 270.
                Hand.rectTransform.rotation = Quaternion.Euler(Vector3.Lerp(Vector3.zero, Vector3.forward * -360f, Timer / timeToRun));
                _handZ = Hand.rectTransform.rotation.eulerAngles.z;
                if (Input.GetMouseButtonDown(0) && !onCooldown)
                {
                    // Example: target at 300 and hand at 290 gives a difference of 10, which is
                    // under 16.5 and counts as a hit.
                    float difference = Mathf.Abs(_nextRotation - _handZ);
                    StartCoroutine(FlashAlphaOnHand());
                    if (difference < _bufferForHit && _nextToHit < 3)
                    {
                        StartCoroutine(FlashHitText());
                        Targets[_nextToHit].CrossFadeColor(Color.green, 0.5f, false, false);
                        TryPlaySoundClip(_nextToHit);
                        _nextToHit++;
                        _targetsHit++;
                        // The guard keeps the index inside the three targets after the last hit.
                        if (_nextToHit <= 2) _nextRotation = Targets[_nextToHit].rectTransform.rotation.eulerAngles.z;
                    }
                }
                // Because angles fall as the hand turns, a target above the hand's angle plus the
                // buffer has been passed: target 300, hand 280 gives 300 > 296.5. Only the first
                // two targets are marked as missed this way.
                if (_nextRotation > _handZ + _bufferForHit && _nextToHit < 2)
                {
                    Targets[_nextToHit].CrossFadeColor(Color.red, 0.5f, false, false);
                    _nextToHit++;
                    _nextRotation = Targets[_nextToHit].rectTransform.rotation.eulerAngles.z;
                }
            }
        }
    }

    public override IEnumerator DisplayPerfectLoop()
    {
        float timer = 0;
        UIHelper.PlaceRightUIElement(InstancedMonoBehaviour<QTEHandler>.Instance.TapFinger.GetComponent<RectTransform>(), GetComponent<RectTransform>());
        // Runs until the tutorial window is closed, tapping for the player and replaying each full
        // turn.
        while (!InstancedMonoBehaviour<QTEHandler>.Instance.TutorialWindow.hasBeenClosed)
        {
            timer += Time.deltaTime;
            Hand.rectTransform.rotation = Quaternion.Euler(Vector3.Lerp(Vector3.zero, Vector3.forward * -360f, timer / timeToRun));
            _handZ = Hand.rectTransform.rotation.eulerAngles.z;

            float difference = Mathf.Abs(_nextRotation - _handZ);
            if (difference < _bufferForHit && _nextToHit < 3)
            {
                StartCoroutine(InstancedMonoBehaviour<QTEHandler>.Instance.TapFinger.ShowTapCoroutine());
                UIHelper.PlaceRightUIElement(InstancedMonoBehaviour<QTEHandler>.Instance.TapFinger.GetComponent<RectTransform>(), GetComponent<RectTransform>());
                StartCoroutine(FlashAlphaOnHand());
                StartCoroutine(FlashHitText());
                Targets[_nextToHit].CrossFadeColor(Color.green, 0.5f, false, false);
                _nextToHit++;
                _targetsHit++;
                if (_nextToHit <= 2) _nextRotation = Targets[_nextToHit].rectTransform.rotation.eulerAngles.z;
            }

            // After each full turn, show success, pause 1 s, then reset if the window is still
            // open.
            if (timer > timeToRun)
            {
                StartCoroutine(InstancedMonoBehaviour<QTEHandler>.Instance.ShowResultLabel(this, QTEResult.SUCCESS));
                yield return StartCoroutine(CoroutineTutorialPause(1f));
                if (!InstancedMonoBehaviour<QTEHandler>.Instance.TutorialWindow.hasBeenClosed)
                {
                    Reset();
                    timer = 0;
                }
            }
            yield return new WaitForEndOfFrame();
        }

        FadeOut();
        InstancedMonoBehaviour<QTEHandler>.Instance.FadeOutUIProps();
        yield return new WaitForSeconds(0.5f);
        gameObject.SetActive(false);
    }

    protected override void OnFinished()
    {
        // Three hits give SUCCESS, none give FAILED, and one or two give MIDDLE.
        switch (_targetsHit)
        {
            case 0:
                Result = QTEResult.FAILED;
                break;
            case 3:
                Result = QTEResult.SUCCESS;
                break;
            default:
                Result = QTEResult.MIDDLE;
                break;
        }
        base.OnFinished();
    }
    IEnumerator FlashHitText()
    {
        HitText.CrossFadeAlpha(1, 0.2f, false);
        var angleInRadians = Mathf.Abs(_handZ) * Mathf.PI / 180;
        var offset = 100f;
        // Places the text 100 units from the centre in the hand's direction. At 270 degrees, the
        // sine is -1, giving (100, 0), to the right, where a quarter-turn hand points.
        var textPos = new Vector2(-Mathf.Sin(angleInRadians) * offset, Mathf.Cos(angleInRadians) * offset);
        HitText.color = Color.green;
        HitText.rectTransform.anchoredPosition = textPos;
        HitText.text = LocalizationData.GetRandomIndexData("QTE_Circle_Success");
        yield return new WaitForSeconds(0.5f);
        HitText.CrossFadeAlpha(0, 0.2f, false);
    }
    IEnumerator FlashAlphaOnHand()
    {
        onCooldown = true;
        Hand.CrossFadeAlpha(1f, 0.1f, false);
        yield return new WaitForSeconds(0.1f);
        Hand.CrossFadeAlpha(_fadedAlphaValue, 0.1f, false);
        yield return new WaitForSeconds(0.1f);
        onCooldown = false;
    }
    protected override void AddUIElements()
    {
        uiElements.Add(Hand);
        uiElements.Add(Background);
        foreach (var target in Targets)
        {
            uiElements.Add(target);
        }
    }

    public override void Reset()
    {
        base.Reset();
        // Targets go roughly into the first, second and third parts of the dial, in clockwise
        // order, so they are met in index order.
        Targets[0].rectTransform.rotation = Quaternion.Euler(Vector3.forward * Random.Range(-40, -80));
        Targets[1].rectTransform.rotation = Quaternion.Euler(Vector3.forward * Random.Range(-160, -200));
        Targets[2].rectTransform.rotation = Quaternion.Euler(Vector3.forward * Random.Range(-280, -320));

        // The first target becomes the next one to hit, and the hand returns to the top at its
        // faded alpha.
        _nextRotation = Targets[0].rectTransform.rotation.eulerAngles.z;
        Hand.CrossFadeAlpha(_fadedAlphaValue, 0f, false);
        Hand.rectTransform.rotation = Quaternion.Euler(Vector3.zero);
        _targetsHit = 0;
        _nextToHit = 0;
    }

    public override void Initialize(UpdatedCombatChallengeEntity target, int calculateCritChance, string id, QTESkill.QTEFinished onQTEFinished, int soundNum, float timeToRun)
    {
        base.Initialize(target, calculateCritChance, id, onQTEFinished, soundNum, timeToRun);
        InstancedMonoBehaviour<QTEHandler>.Instance.PlaceInfoTextAbove(Background.rectTransform);
        if (!IsShowingTutorial) InstancedMonoBehaviour<QTEHandler>.Instance.ShowInfoText();
        // Reset runs last, so the targets are placed before the first Update.
        Reset();
    }
}
