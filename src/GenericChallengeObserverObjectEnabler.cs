/*
 * Subscribes to ChallengeObserver.Instance.Ended in Start. When the observed challenge ends with
 * the chosen outcome, it sets each listed object active or inactive according to enableObjects.
 */
using UnityEngine;

public class GenericChallengeObserverObjectEnabler : MonoBehaviour {

    public Challenge observedChallenge;
    [Header("Challenge Ended")]
    public ChallengeOutcome handleOnOutcome;
    public bool enableObjects;
    public GameObject[] objects;

	public void Start () {
        ChallengeObserver.Instance.Ended += this.OnEnded;
        if (!observedChallenge) { Debug.LogError("no challenge was set to be observed"); }
    }

    public void OnEnded(Challenge challenge, ChallengeOutcome outcome)
    {
        // Both the outcome and the challenge must match, so endings of other challenges are
        // ignored.
        if (outcome == handleOnOutcome &&  observedChallenge == challenge)
        {
            if (objects != null) {
                foreach(GameObject o in objects)
                {
                    o.SetActive(enableObjects);
                }
            }
        }
    }
}
