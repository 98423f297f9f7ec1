/*
 * Coordinates the dripping mini-game across a list of ramps, tracking the active one through
 * CurrentRamp. The intro sequence previews ramp 2, returns to ramp 0 and calls StartMiniGame.
 * Other scripts move CurrentRamp forward, call WaitAndPlayRunAnim after hits, and call
 * RestartMiniGame on defeat, which resets every ramp and heals Nate. Start must have run before
 * any restart, because it records the positions RestartMiniGame restores.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// One ramp's controller, next-ramp trigger, spawners, ramp Nate and objects to hide, serializable
/// so each ramp is set as a single list entry in the Inspector.
/// </summary>
[System.Serializable]
public class RampLevel
{
	/// <summary>
	/// Passed with each click target to the controller's Move as the direction the ramp is walked.
	/// </summary>
	public enum MoveDirections { Right, Left }
	public Ch3_DrippingMiniGame_CharController CharController;
	public Ch3_DrippingMiniGame_NextWaypoint NextWaypointTrigger;
	public List<Ch3_DrippingMiniGame_SpawnHandler> SpawnHandlers;

	public GameObject NateObject;
	/// <summary>
	/// Switched off when this ramp becomes active, at the intro and on restart.
	/// </summary>
	public List<GameObject> OldObjects;

	public MoveDirections MoveDirection;

	/// <summary>
	/// Filled in Start from NateObject's transform. RestartMiniGame uses it to put the ramp Nate
	/// back.
	/// </summary>
	[HideInInspector]
	public Vector3 NateOrigPosition;

	[HideInInspector]
	public Quaternion NateOrigRotation;
}

public class Ch3_DrippingMiniGame_GameHandler : MonoBehaviour
{
	public List<RampLevel> Ramps = new List<RampLevel>();
	
	public GameObject NateBottomObj;
	public GameObject TlobBottomObj;

	/// <summary>
	/// Index into Ramps. NextWaypoint increments it, the intro sets it to 2 and then 0, and
	/// RestartMiniGame resets it to 0.
	/// </summary>
	public int CurrentRamp;
	
	public ComicWaypoint BaseWaypoint;
	public GameObject HealParticles;
	public MiniGameHealthBar HealthBar;

	public TriggerBase StartDialog;
	public TriggerBase ReviveDialog;
	public TriggerBase ValveDialog;
	public TriggerBase ValveTrigger;
	public TriggerBase WellDoneDialog;
	public TriggerBase StartDialog1;
	public TriggerBase StartDialog2;
	public TriggerBase StartDialog3;
	public TriggerBase StartDialog3Valve;

	/// <summary>
	/// Set by PickupValve and read by StartSequence to choose the final intro dialog.
	/// </summary>
	private bool HasPickedUpValve;
	
	/// <summary>
	/// True while WaitAndPlayRunAnimCR is waiting, so hits in quick succession start only one
	/// run-animation coroutine.
	/// </summary>
	private bool WaitAndPlayRunAnimCRCheck;
	
	// Use this for initialization
	void Start () {
		foreach( RampLevel r in Ramps)
		{
			r.NateOrigPosition = r.NateObject.transform.position;
			r.NateOrigRotation = r.NateObject.transform.rotation;
		}
	}
	
	public void ActivateDrippingSlimes()
	{
		// A CurrentRamp at or past the end of the list does nothing instead of throwing.
		if(CurrentRamp < Ramps.Count)
		{
			// The next-ramp trigger is armed only here, so the player can leave a ramp only after
			// its slimes have been started.
			if(Ramps[CurrentRamp].NextWaypointTrigger != null)
				Ramps[CurrentRamp].NextWaypointTrigger.EnableTrigger = true;
			
			foreach( var s in Ramps[CurrentRamp].SpawnHandlers)
			{
				// Each spawner waits its own SecondsBeforeStart before it produces enemies.
				s.StartSpawning();
			}
		}
	}

	public void PickupValve()
	{
		HasPickedUpValve = true;
	}

	public void DisplayStartDialog()
	{
		StartCoroutine(StartSequence());
	}
	
	/// <summary>
	/// Both bottom characters turn 180 degrees and follow their waypoints, and the bottom Nate's
	/// arrival activates the ramp Nate. The second camera tweens over 7 seconds while the main
	/// camera moves in 0.15 seconds.
	/// </summary>
	public void StartMiniGame()
	{
		foreach(GameObject go in Ramps[CurrentRamp].OldObjects)
		{
			go.SetActive(false);
		}
		
		HealthBar.ShowBars = true;
		
		NateBottomObj.transform.Rotate(new Vector3(0f,180f,0));
		NateBottomObj.GetComponent<Ch3_DrippingMiniGame_MoveToWaypoint>().Move();
		
		TlobBottomObj.transform.Rotate(new Vector3(0f,180f,0));
		TlobBottomObj.GetComponent<Ch3_DrippingMiniGame_MoveToWaypoint>().Move();
		
		ActivateDrippingSlimes();

		var camTween = FindObjectOfType<Ch3_DrippingMiniGame_CameraTween>();
        iTween.MoveTo(camTween.Camera_16_03.gameObject, iTween.Hash("position", camTween.Cam03_TweenTo, "islocal", true, "time", 7f, "easetype", "linear"));
        iTween.MoveTo(camTween.Camera_16_01.gameObject, iTween.Hash("position", camTween.Cam01_TweenTo, "islocal", true, "time", 0.15f, "easetype", "linear"));
        iTween.RotateTo(camTween.Camera_16_01.gameObject, iTween.Hash("rotation", camTween.Cam01_Rotation, "islocal", true, "time", 0.15f, "easetype", "linear"));
	}

	public void DeactivateRamp(int rampID)
	{
		//Deactivate NateObject
		Ramps[rampID].NateObject.SetActive(false);
		//Deactivate Spawns for OldRamp
		foreach( var s in Ramps[rampID].SpawnHandlers)
		{
			s.StopAllCoroutines();
			s.Activated = false;
		}
	}
	
	public void RestartMiniGame()
	{
		//Restart MiniGame at Start position
		Ramps[0].CharController.AbleToWalk = false;
		
		foreach( var r in Ramps)
		{
			// Stop character controllers
			r.CharController.StopRunning();
			r.CharController.PlayAnimationOn.Play(r.CharController.EndAnimation);

			//Reset NateObject
			r.NateObject.transform.position = r.NateOrigPosition;
			r.NateObject.transform.rotation = r.NateOrigRotation;
			
			//Deactivate Spawns for this ramp
			foreach( var s in r.SpawnHandlers)
			{
				s.StopAllCoroutines();
				s.Activated = false;
			}
			
			foreach ( var  g in r.OldObjects)
			{
				g.SetActive(false);
			}
			
			r.NateObject.SetActive(false);
			// Turns back on the collider that NextWaypoint disables when leaving a ramp.
			r.CharController.GetComponent<BoxCollider>().enabled = true;
		}
		
		// The handler's own trigger is bound to the current waypoint, its move action is aimed at
		// BaseWaypoint, and then it is fired at once.
		GetComponent<TriggerBase>().ActiveAtWaypoint = ComicInputHandler.Instance.CurrentWaypoint;
		GetComponent<TriggerActionMoveAndOpenRooms>().Waypoint = BaseWaypoint;
		GetComponent<TriggerBase>().ForceTrigger();

		Ramps[0].NateObject.SetActive(true);

		CurrentRamp = 0;

		ActivateDrippingSlimes();

		StartCoroutine(HealNate());
	}
	
	/// <summary>
	/// After the revive dialog is triggered, this waits 0.5 seconds, polls each frame until the
	/// dialog closes, then waits 0.5 seconds more. The cast follows 0.2 seconds later, and walking
	/// resumes 2.5 seconds after that, so at least 3.7 seconds pass in total.
	/// </summary>
	IEnumerator HealNate()
	{
        ReviveDialog.Trigger();
        yield return new WaitForSeconds(0.5f);

        while (InstancedMonoBehaviour<DialogSystem>.Instance.IsShown)
        {
            yield return null;
        }

        yield return new WaitForSeconds(0.5f);
		
		var caster = TlobBottomObj.GetComponent<UpdatedCombatChallengeEntity>();
		UpdatedCombatChallengeEntity target = Ramps[0].NateObject.GetComponent<UpdatedCombatChallengeEntity>();
		
		caster.DisplayCastingParticles();
		
		yield return new WaitForSeconds(0.2f);
		
		// Tlob casts on ramp 0's Nate, and the spawned particles are removed after 5 seconds.
		Object spellEffect = Instantiate(HealParticles, target.transform.position, Quaternion.identity);
		InstancedMonoBehaviour<SoundManager>.Instance.GetManager("SPELL").PlayClip("tlob_Heal");

		Destroy(spellEffect, 5f);
		
		caster.PlayAnimation("SpellCure", false, 0.1f, false, false, PlayMode.StopSameLayer, QueueMode.CompleteOthers);
		
        caster.PlayIdleAnimation(true, true, 0.1f, false, PlayMode.StopSameLayer, QueueMode.CompleteOthers);

		yield return new WaitForSeconds(2.5f);
		Ramps[0].CharController.AbleToWalk = true;

	}
	
    IEnumerator StartSequence()
    {
        var camTweenScript = FindObjectOfType<Ch3_DrippingMiniGame_CameraTween>();
        // Position and rotation are copied as values before any tween, so the camera can be
        // returned to exactly where it started.
        var origCam3Transform = camTweenScript.Camera_16_03.gameObject.transform;
        var origCam3Position = camTweenScript.Camera_16_03.gameObject.transform.position;
        var origCam3Rotation = camTweenScript.Camera_16_03.gameObject.transform.rotation.eulerAngles;
     

        foreach (var r in Ramps)
        {
            foreach (var oldgo in r.OldObjects)
            {
                oldgo.SetActive(false);
            }
            r.NateObject.SetActive(false);
        }


        //Show instruction dialog
        StartDialog1.Trigger();
        while (InstancedMonoBehaviour<DialogSystem>.Instance.IsShown)
        {
            yield return null;
        }

        //Reveal the blue ramp fake level
        CurrentRamp = 2;
        ActivateDrippingSlimes();
        // The rotation target is given as camera 1's Transform, so camera 3 turns to match its
        // rotation.
        iTween.RotateTo(camTweenScript.Camera_16_03.gameObject, iTween.Hash("rotation", camTweenScript.Camera_16_01.transform, "islocal", false, "time", 5f, "easetype", "linear"));
        iTween.MoveTo(camTweenScript.Camera_16_03.gameObject, iTween.Hash("position", camTweenScript.Camera_16_01.transform.position, "islocal", false, "time", 5f, "easetype", "linear"));

        // Unity's Vector3 == compares within a small tolerance, so the loop ends once the tween
        // settles on camera 1's position.
        while (camTweenScript.Camera_16_03.gameObject.transform.position != camTweenScript.Camera_16_01.transform.position)
        {
            yield return null;
        }

        StartDialog2.Trigger();
        while (InstancedMonoBehaviour<DialogSystem>.Instance.IsShown)
        {
            yield return null;
        }

        //Retract the fake level
        iTween.MoveTo(camTweenScript.Camera_16_03.gameObject, iTween.Hash("position", origCam3Position, "islocal", false, "time", 5f, "easetype", "linear"));
        iTween.RotateTo(camTweenScript.Camera_16_03.gameObject, iTween.Hash("rotation", origCam3Rotation, "islocal", false, "time", 5f, "easetype", "linear"));
        while (camTweenScript.Camera_16_03.gameObject.transform.position != origCam3Position)
        {
            yield return null;
        }

        CurrentRamp = 0;
        DeactivateRamp(2);

        //Different dialogs if the player has the valve
        if (!HasPickedUpValve)
        {
            StartDialog3Valve.Trigger();
            while (InstancedMonoBehaviour<DialogSystem>.Instance.IsShown)
            {
                yield return null;
            }
            ValveTrigger.Trigger();
            StartMiniGame();
        }
        else
        {
            StartDialog3.Trigger();
            while (InstancedMonoBehaviour<DialogSystem>.Instance.IsShown)
            {
                yield return null;
            }
            StartMiniGame();
        }
       
      
    }
	
	public void WaitAndPlayRunAnim(GameObject playerObject)
	{
		if(!WaitAndPlayRunAnimCRCheck)
		{
			StartCoroutine(WaitAndPlayRunAnimCR(playerObject));
		}
	}
	
	public IEnumerator WaitAndPlayRunAnimCR(GameObject playerObject)
	{
		WaitAndPlayRunAnimCRCheck = true;
		
		yield return new WaitForSeconds(0.542f);
		// Run resumes after 0.542 seconds only if the current ramp's controller is still running.
		if(Ramps[CurrentRamp].CharController.Running){
			playerObject.GetComponent<UpdatedCombatChallengeEntity_Nate>().Animation.Play("Run");
		}

		WaitAndPlayRunAnimCRCheck = false;

	}
	
}
