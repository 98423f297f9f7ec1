using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
/// <summary>
/// This script holds the logic for the QTE Steal skill
/// This is one of the advanced skills that requires player input to improve the results.
/// The loop for this QTE is thus:
/// There are three singular pouches that are displayed to the player. There is a correct one at all time. The idea is to quickly click on the
/// correct pouch as soon as the rings match up, and after a short time, the player will have a chance of stealing the loot. There is no way of knowing which
/// is the correct pouch.
/// </summary>
public class QTESteal : QTESkill
{
    //Again adding for easy access, will attempt to find references through the game object, but it doesnt seem to work
    public QTEPouchTapCircle[] Pouches = new QTEPouchTapCircle[3];
    //The correct one of the pouches to press on
    private int _correctChoice = 0;
    //Flag to let know that the player made a choice for this QTE
    private bool _tapWasMade = false;
    /// <summary>
    /// Overidden for the tutorial play of this skill; An example is showed to the player and loops until they learn how to play it on their own
    /// Which will allow them to force out the tutorial when performed correctly
    /// </summary>
    /// <returns></returns>
    public override IEnumerator DisplayPerfectLoop()
    {
        //The idea is to hit the center line of each one of them on tutorial mode
        int toSelect = UnityEngine.Random.Range(0, 3);
        float timer = 0;
        while(!InstancedMonoBehaviour<QTEHandler>.Instance.TutorialWindow.hasBeenClosed)
        {
            timer += Time.deltaTime;
            for(int i = 0; i < Pouches.Length; i++)
            {
                Pouches[i].SetScale(timer / timeToRun);
            }

            if(Pouches[toSelect].AreRingsAligned())
            {
                //Shows the finger above the pouch
                RectTransform pouchRect = Pouches[toSelect].GetComponent<RectTransform>();
                RectTransform fingerRect = InstancedMonoBehaviour<QTEHandler>.Instance.TapFinger.GetComponent<RectTransform>();
                UIHelper.PlaceCenterUIElement(fingerRect, pouchRect);
                StartCoroutine(InstancedMonoBehaviour<QTEHandler>.Instance.TapFinger.ShowTapCoroutine());
                //Fades out and stops updating the other 2 pouches
                Pouches[(toSelect + 1) % 3].FadeOut();
                Pouches[(toSelect + 2) % 3].FadeOut();
                //calculates the chance of stealing to be successfull (second roll needed)
                float chanceOfStealing = 0.2f * 100;
                // The steal succeeds only when the roll beats 20 out of 100 and the demo picked
                // the correct pouch. A roll of 20 or lower fails.
                bool itemStolen = chanceOfStealing < UnityEngine.Random.Range(0, 100) && _correctChoice == toSelect;
                //Places the text below that UI Element
                InstancedMonoBehaviour<QTEHandler>.Instance.PlaceInfoTextAbove(pouchRect);
                // In the demo the result depends only on the pouch choice. The steal roll affects
                // only the opening animation.
                Result = _correctChoice == toSelect ? QTEResult.SUCCESS : QTEResult.FAILED;
                //Opens the item
                yield return StartCoroutine(Pouches[toSelect].PerformOpenPouchAnimationTutorial(itemStolen));

                yield return new WaitForSeconds(1f);
                if (!InstancedMonoBehaviour<QTEHandler>.Instance.TutorialWindow.hasBeenClosed)
                {
                    Reset();
                    // A new demo pouch is picked each loop, while Reset picks a new correct pouch,
                    // so demo picks can miss.
                    toSelect = UnityEngine.Random.Range(0, 3);
                    timer = 0;
                    gameObject.SetActive(true);
                }

            }
            yield return new WaitForEndOfFrame();
        }

        FadeOut();
        InstancedMonoBehaviour<QTEHandler>.Instance.FadeOutUIProps();
        yield return new WaitForSeconds(0.5f);
        IsShowingTutorial = false;
        gameObject.SetActive(false);
        yield break;
    }

    /// <summary>
    /// Overriden fade out method for the regular fade out animations as well as the pouch pings
    /// </summary>
    protected override void FadeOut()
    {
        base.FadeOut();
        foreach(QTEPouchTapCircle pouchTapCircle in Pouches)
        {
            pouchTapCircle.FadeOut();
        }
    }
    /// <summary>
    /// Logic for the steal QTE
    /// Mainly updating the timers, and scaling the object at the target timing
    /// </summary>
    void Update()
    {
        // Once a tap is made, the timer and pouch scaling freeze, and the rings stay where they
        // were at the tap.
        if(isRunning && !_tapWasMade)
        {
            UpdateTimer();
            float currentTimerPercent = Timer / timeToRun;
            for (int i = 0; i < 3; i++)
            {
                Pouches[i].SetScale(currentTimerPercent);
            }
        }
    }
    /// <summary>
    /// Method for tacking the taps of each individual pouches; and the infomation that goes with each one of them
    /// Sets the open animations and the result
    /// </summary>
    /// <param name="index"></param>
    void TapCircleClicked(int index)
    {
        // Only the first tap of a real run counts. Taps during the tutorial and any taps after the
        // first are ignored.
        if (!IsShowingTutorial && !_tapWasMade)
        {
            //Places the text below the circle;
            RectTransform currentPouchRect = Pouches[index].GetComponent<RectTransform>();
            InstancedMonoBehaviour<QTEHandler>.Instance.PlaceInfoTextAbove(currentPouchRect);
            InstancedMonoBehaviour<QTEHandler>.Instance.InfoText.CrossFadeAlpha(0, 0.2f, false);
            //See if this was actually successfull or not
            bool isSuccess = Pouches[index].AreRingsAligned() && index == _correctChoice;
            //Changes the small circle immediately
            Result = isSuccess ? QTEResult.SUCCESS : QTEResult.FAILED;
            DisplayResultFadeout();
            //Fades out other circles
            Pouches[(index + 1) % 3].FadeOut();
            Pouches[(index + 2) % 3].FadeOut();
            if (isSuccess)
            {
                float percentageStealing = 0.25f;
                float stealingSucc = percentageStealing * 100;
                // The roll must beat 25 out of 100. So a well-timed tap still ends as FAILED about
                // a quarter of the time.
                bool isCritical = stealingSucc < UnityEngine.Random.Range(0, 100);
                StartCoroutine(Pouches[index].PerformOpenPouchAnimation(isCritical));
                //Re adjust the result depending on the stealing roll
                Result = isCritical ? QTEResult.SUCCESS : QTEResult.FAILED;
            }
            else
            {
                Result = QTEResult.FAILED;
            }
            // A well-timed tap waits 4 s before finishing, so the pouch opening animation can play
            // out. A miss waits 0.5 s.
            StartCoroutine(FinishOffAnimations(isSuccess));
            // This is set after the coroutines start, but it takes effect before the next Update,
            // so the freeze and the single-tap rule still hold.
            _tapWasMade = true;
        }
    }

    /// <summary>
    /// Adding in the necessary ui props to fade out from the singular pouches
    /// </summary>
    protected override void AddUIElements()
    {
        foreach (QTEPouchTapCircle pouch in Pouches)
        {
            uiElements.Add(pouch.YellowRing);
            uiElements.Add(pouch.WhiteRing);
            uiElements.Add(pouch.ClosedPouch);
        }
    }
    /// <summary>
    /// Adding a little bit of extra time after a crit to give teh animations time to process
    /// And get everything in its place
    /// </summary>
    /// <param name="correctlyTimed"></param>
    /// <returns></returns>
    IEnumerator FinishOffAnimations(bool correctlyTimed)
    {
        float timeToWait = correctlyTimed ?
            4f : 0.5f;
        yield return new WaitForSeconds(timeToWait);
        OnFinished();
        yield break;
    }

    /// <summary>
    /// Resets the state of the QTE for the player to use again. This is done in the even of the tutorial being restarted by the player.
    /// </summary>
    public override void Reset()
    {
        base.Reset();
        _tapWasMade = false;
        Result = QTEResult.FAILED;
        // A new correct pouch is chosen on each reset, so the player cannot learn its position
        // from earlier runs.
        _correctChoice = UnityEngine.Random.Range(0, 3);
        foreach (QTEPouchTapCircle pouch in Pouches)
        {
            pouch.Reset();
        }
    }
    /// <summary>
    /// Setting the startign point of the QTE to the same one as the entity attacking the player; this is for synchronized animations
    /// Sorting orders as well (hitting pouches that are not currently being shown will not work
    /// because they will have a lower sorting order as well
    /// </summary>
    /// <param name="target"></param>
    /// <param name="calculateCritChance"></param>
    /// <param name="id"></param>
    /// <param name="onQTEFinished"></param>
    /// <param name="soundNum"></param>
    /// <param name="timeToRun"></param>
    public override void Initialize(UpdatedCombatChallengeEntity target, int calculateCritChance, string id, QTEFinished onQTEFinished, int soundNum, float timeToRun)
    {
        
        InstancedMonoBehaviour<QTEHandler>.Instance.PlaceInfoTextAbove((RectTransform)Pouches[1].GetComponent<RectTransform>());
        // This skill always runs for 1 second, whatever timeToRun is passed in.
        base.Initialize(target, calculateCritChance, id, onQTEFinished, soundNum, 1);
        for (int i = 0; i < 3; i++)
        {
            // j is copied per pass so each listener keeps its own index. Capturing i directly
            // would leave every button reporting 3.
            int j = i;
            // Listeners are added on every Initialize call, so initializing again stacks more
            // click handlers onto each button.
            Pouches[i].GetComponent<Button>().onClick.AddListener(() => TapCircleClicked(j));
        }
        Reset();
    }

}
