/*
 * Once-only comic event that activates the linked Challenge and starts it, passing Instant
 * through. Start warns if the event is set to block.
 */
using UnityEngine;

public class StartChallengeEvent : ComicPanelEvent
{
	public Challenge Challenge;

	public bool Instant = false;

	void Start ()
	{
		if(Blocks)
		{
			Debug.LogWarning("Start Challenge is blocking - is this intentional?",gameObject);
		}
	}

	public override void Execute ()
	{
		//must only run once!
		if(Started) return;
		Started = true;

		Challenge.gameObject.SetActive(true);

		Debug.Log("Starting challenge "+Challenge);

		Challenge.StartChallenge(Instant);
	}
}
