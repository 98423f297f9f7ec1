/*
 * Loads a challenge prefab from Resources, puts it under ChallengeParent and wires up its outcome
 * panel and camera aspect and lock targets. If challenges are ignored it ends the challenge at
 * once as a player win. Otherwise it starts it, keeps its object active and waits for
 * ChallengeObserver's EndedPostClearedScreen event. That event's handler cleans up and moves the
 * comic to the next point.
 */
using UnityEngine;
using System.Collections;

public class StartLoadedChallengeEvent : ComicPanelEvent
{
	public OutcomePanelHandler Outcome;

    public GameObject ChallengeParent;
    public string ChallengeResourcesPathPrefix;
    public string ChallengeToStart;
    private UpdatedCombatChallenge StartedChallenge;

    public GameObject TopLeft;
    public GameObject RenderTexture;
    public CameraLockObject LockObject;
    public Collider CameraCollider;

	void Start ()
	{
		if(Blocks)
		{
			Debug.LogWarning("Start Challenge is blocking - is this intentional?",gameObject);
		}
	}
	
	public override void Execute ()
	{
        //Setup the Challenge
	    var combatPath = ChallengeResourcesPathPrefix + ChallengeToStart;
        var loadedChallenge = Resources.Load(combatPath);
        if (loadedChallenge == null)
        {
            Debug.LogError("Challenge " + combatPath + " could not be loaded - Check the prefix or challenge name");
            return;
        }
        var Challenge = Instantiate(loadedChallenge) as GameObject;
        Challenge.transform.SetParent(ChallengeParent.transform);
        StartedChallenge = Challenge.GetComponent<UpdatedCombatChallenge>();
        if (StartedChallenge == null)
        {
            Debug.LogError("Challenge " + combatPath + " could not be loaded - Check the prefix or challenge name");
            return;
        }

	    StartedChallenge.OutcomePanelHandler = Outcome;

        StartedChallenge.IsStarted = false;

        // The challenge camera must carry ForceAspectRatioAndLocks, which takes the render texture
        // object, collider, lock objects and top-left marker from this event.
        var forceAspect = StartedChallenge.Camera.GetComponent<ForceAspectRatioAndLocks>();
        forceAspect.ForceAspectTo = RenderTexture;
        forceAspect.Collider = CameraCollider.GetComponent<BoxCollider>();
        forceAspect.EnemyHealthLock = LockObject.EnemyHealthLock;
        forceAspect.HealthLock = LockObject.HealthLock;
        forceAspect.TopLeft = TopLeft;

	    if (LevelScript.IgnoreChallenges)
	    {
            // This path never subscribes EndedChallenge, so the render texture stays active and
            // this event does not advance the comic.
            StartCoroutine(StartedChallenge.EndChallenge(ChallengeOutcome.PLAYER_WIN));
	    }
	    else
	    {
            StartedChallenge.StartChallenge(true);
            StartCoroutine(ForceEnable());
            ChallengeObserver.Instance.EndedPostClearedScreen += EndedChallenge;
	    }
	}

    /// <summary>
    /// Waits 0.2 s, then re-activates the challenge object each frame until it stays active.
    /// </summary>
    IEnumerator ForceEnable()
    {
        yield return new WaitForSeconds(0.2f);
        while (!StartedChallenge.gameObject.activeSelf)
        {
            StartedChallenge.gameObject.SetActive(true);
            yield return new WaitForEndOfFrame();
        }
    }

    /// <summary>
    /// Unsubscribes itself, so it runs once per start. It destroys the ended challenge instance and
    /// unloads unused assets before advancing the comic.
    /// </summary>
    void EndedChallenge(Challenge challenge, ChallengeOutcome outcome)
    {
        RenderTexture.gameObject.SetActive(false);
        Destroy(challenge.gameObject);
        Resources.UnloadUnusedAssets();
        ChallengeObserver.Instance.EndedPostClearedScreen -= EndedChallenge;
		ComicInputHandler.Instance.MoveToNextPoint();
    }
}
