/*
 * Starts an adventure combat challenge from a trigger and tidies the adventure scene afterwards.
 * If LevelScript.IgnoreChallenges is set, DoAction ends the challenge at once as a player win;
 * otherwise it activates the challenge object. In both cases it registers a callback that turns
 * the camera back on and hides the success objects for any outcome but a loss. ReportFinished
 * fades in a win or lose overlay and returns control to the adventure camera. It also updates or
 * hides the linked entities and forwards the outcome by SendMessage.
 */
using UnityEngine;
using System.Collections.Generic;

public class TriggerActionStartCombat : GenericTriggerAction {
	
	/// <summary>
	/// Pairs a challenge entity with the Animation that stands for it in the adventure scene.
	/// </summary>
	[System.Serializable]
	public class AdventureEntityLink
	{
		public UpdatedCombatChallengeEntity ChallengeEntity;
		public Animation AdventureEntity;
		
		public GameObject StunnedEffect;
		
		public bool AllowStun = true;
		public bool AllowDeath = true;
		
		public string DeathAnimation = "Death";
		public string StunnedAnimation = "Stunned";
		/// <summary>
		/// A dead entity jumps to the last frame of its death clip, because normalizedTime is set
		/// to 1. A living but stunned entity plays the stun clip and shows StunnedEffect. A living
		/// entity that is not stunned is left unchanged.
		/// </summary>
		public void UpdateState()
		{
			if(!ChallengeEntity.IsAlive)
			{
				AdventureEntity.Play(DeathAnimation);
				AdventureEntity[DeathAnimation].normalizedTime = 1.0f;
			}
			else if(ChallengeEntity.IsStunned)
			{
				AdventureEntity.Play(StunnedAnimation);
				AdventureEntity[DeathAnimation].normalizedTime = 1.0f;
				StunnedEffect.SetActive(true);
			}
		}
	}
	
	public Challenge ChallengeToStart;
	
	public Adventure FromAdventure;
	
	public GameObject OutcomeReceiver;
	
	public string MessageMethodName;
	
	public TriggerBase TriggerToDisable;
	
	public List<AdventureEntityLink> EntityLinks = new List<AdventureEntityLink>();
	
	public GameObject DisableOnSuccess;
	
	public GameObject DisableOnSuccces2;
	
	private bool enableLinks;
	
	public Camera camera;

	
	public override void DoAction (TriggerBase b)
	{
		Debug.Log("Fading in");
		// When challenges are skipped, DisableOnSuccess is used without a null check, but
		// DisableOnSuccces2 is optional.
		if(LevelScript.IgnoreChallenges)
		{
			DisableOnSuccess.SetActive(false);
			if(DisableOnSuccces2 != null)
			{
				DisableOnSuccces2.SetActive(false);
			}
			StartCoroutine(ChallengeToStart.EndChallenge(ChallengeOutcome.PLAYER_WIN));

			if(camera)
			{
				camera.enabled = true;
			}
		}
		else
		{
			ChallengeToStart.gameObject.SetActive(true);
		}
		
		LevelScript.StartNewAdventureChallenge(ChallengeToStart, 
		delegate(Challenge challenge, ChallengeOutcome outcome) {

		if(camera)
		{
			camera.enabled = true;
		}

	    // Every outcome other than PLAYER_LOSS counts as success here.
	    if(outcome != ChallengeOutcome.PLAYER_LOSS){
	     DisableOnSuccess.SetActive(false);
	    if(DisableOnSuccces2 != null)
		{
			DisableOnSuccces2.SetActive(false);
		}
	    }
		
		});
		b.Use();
		
		
	}
	private	void ReportFinished(Challenge challenge, ChallengeOutcome outcome){
		if(outcome == ChallengeOutcome.PLAYER_LOSS)
		{
			// Places the overlay at an offset of (5, -2.5) from the adventure camera's top-left
			// lock. It is made fully transparent so that FadeIn starts from alpha 0.
			CameraLockObject camLock = challenge.StartedFromAdventure.Camera.GetComponent<CameraLock>().TopLeftLock;
			LevelScript.Instance.AdventureCombatLoseOverlay.transform.position = camLock.transform.position + new Vector3(5, -2.5f, 0.0f);
			LevelScript.Instance.AdventureCombatLoseOverlay.GetComponent<Renderer>().material.color = new Color(1, 1, 1, 0);
			
			// After the one-second fade in, this releases and disables the challenge camera and
			// turns the adventure camera back on. It then fades the overlay out and unlocks
			// adventure movement input.
			LevelScript.Instance.AdventureCombatLoseOverlay.FadeIn(delegate(){
				if(challenge.StartedFromAdventure != null)
				{
					challenge.Camera.GetComponent<CameraLock>().TopLeftLock = null;
				}
				challenge.Camera.enabled = false;
				challenge.StartedFromAdventure.Camera.enabled = true;
				LevelScript.Instance.AdventureCombatLoseOverlay.FadeOut(null, 1.0f);
				ComicInputHandler.Instance.Unlock(ComicInputHandler.LockType.ADVENTURE_MOVEMENT);
			}, 1.0f);
		}
		else
		{
			CameraLockObject camLock = challenge.StartedFromAdventure.Camera.GetComponent<CameraLock>().TopLeftLock;
			LevelScript.Instance.AdventureCombatWinOverlay.transform.position = camLock.transform.position + new Vector3(5, -2.5f, 0.0f);
			LevelScript.Instance.AdventureCombatWinOverlay.GetComponent<Renderer>().material.color = new Color(1, 1, 1, 0);
			
			LevelScript.Instance.AdventureCombatWinOverlay.FadeIn(delegate(){
	            if(challenge.StartedFromAdventure != null)
				{
					challenge.Camera.GetComponent<CameraLock>().TopLeftLock = null;
				}
				challenge.Camera.enabled = false;
				challenge.StartedFromAdventure.Camera.enabled = true;
				LevelScript.Instance.AdventureCombatWinOverlay.FadeOut(null, 1.0f);
				ComicInputHandler.Instance.Unlock(ComicInputHandler.LockType.ADVENTURE_MOVEMENT);
			}, 1.0f);
		}
		
		if(outcome != ChallengeOutcome.PLAYER_LOSS)
		{
			if(TriggerToDisable != null)
			{
				TriggerToDisable.Disable();
			}
			// On success, each linked entity either shows its death or stun state, or, when
			// enableLinks is false, has its adventure object turned off.
			if(enableLinks)
			{
				foreach(AdventureEntityLink link in EntityLinks)
				{
					link.UpdateState();
				}
			}else
                foreach(AdventureEntityLink link in EntityLinks)
				{
					link.AdventureEntity.gameObject.SetActive(false);
				}
			}
		if(OutcomeReceiver != null)
		{
			// With DontRequireReceiver, nothing happens if no component on OutcomeReceiver has a
			// method named MessageMethodName.
			OutcomeReceiver.SendMessage(MessageMethodName, outcome, SendMessageOptions.DontRequireReceiver);
		}
	}
}
