/*
 * Each time this object is enabled it waits delayTime seconds, then fires the exit opposite to the
 * entry recorded in previousTransition, and deactivates itself so the next enable restarts the
 * delay.
 */
using UnityEngine;
using System.Collections;

public class TransitionEvent : MonoBehaviour
{

    public TriggerBase previousTransition;
    public TriggerBase transitionExit1, transitionExit2;
    public TriggerBase previousTransition1;
    public TriggerBase previousTransition2;

    public float delayTime = 2.0f;


    void OnEnable()
    {
        StartCoroutine(DelayTransition());
    }
    IEnumerator DelayTransition()
    {
        print(Time.time);
        yield return new WaitForSeconds(delayTime);
        print(Time.time);

        // If previousTransition matches neither entry, no exit fires; if it matches both, both
        // exits fire.
        if (previousTransition == previousTransition1)
        {
            transitionExit2.ForceTrigger();
        }
        if (previousTransition == previousTransition2)
        {
            transitionExit1.ForceTrigger();
        }
        gameObject.SetActive(false);
    }
}
