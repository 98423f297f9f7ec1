/*
 * Completes the dripping mini-game when the valve is placed. Contact from the current character's
 * moving entity arms EnableTrigger. PlaceValve completes the game only when that flag is set and
 * the inventory holds the valve quest item, which it removes. Completion hides the ramp character
 * and the health bar and pulls the main camera back over 4.5 seconds. It also stops the current
 * ramp's spawners, enables the listed objects and starts the closing dialog.
 */
using UnityEngine;
using System.Collections.Generic;

public class Ch3_DrippingMiniGame_GameCompleted : MonoBehaviour {

    public Ch3_DrippingMiniGame_CharController CC;
	public bool EnableTrigger;
    public List<GameObject> ActivateWhenComplete = new List<GameObject>();

	void OnTriggerEnter(Collider col)
	{
		CheckTrigger(col.gameObject);
	}

	void OnCollisionEnter(Collision col)
	{
		CheckTrigger(col.gameObject);
	}

	public void PlaceValve()
	{
        if (InstancedMonoBehaviour<PlayerInventory>.Instance.HasQuestItem("C3_DrippingMiniGame_Valve") && EnableTrigger)
		{
            InstancedMonoBehaviour<PlayerInventory>.Instance.RemoveQuestItem("C3_DrippingMiniGame_Valve");
			CompleteMiniGame();
		}
	}

	private void CheckTrigger(GameObject gobj)
	{
		// Trigger and collision contacts both arm the flag, and nothing in this class clears it.
		if (gobj == CC.MovingEntity)
		{
			EnableTrigger = true;
		}
	}

	private void CompleteMiniGame()
	{
		var MiniGH = FindObjectOfType<Ch3_DrippingMiniGame_GameHandler>();
		MiniGH.Ramps[MiniGH.CurrentRamp].CharController.gameObject.SetActive(false);
		MiniGH.HealthBar.ShowBars = false;
		var camTween = FindObjectOfType<Ch3_DrippingMiniGame_CameraTween>();
        iTween.MoveTo(camTween.Camera_16_01.gameObject, iTween.Hash("position", camTween.Cam01_ZoomedOut, "islocal", true, "time", 4.5f, "easetype", "linear"));
        iTween.RotateTo(camTween.Camera_16_01.gameObject, iTween.Hash("rotation", camTween.Cam01_ZoomedOutRotation, "islocal", true, "time", 4.5f, "easetype", "linear"));
		
		//Deactivate spawns at current ramp
		foreach ( Ch3_DrippingMiniGame_SpawnHandler spawner  in MiniGH.Ramps[MiniGH.CurrentRamp].SpawnHandlers)
		{
			spawner.Activated = false;
		}
		
		//Activate objects from ActivateWhenComplete
		foreach( GameObject go in ActivateWhenComplete)
		{
			go.SetActive(true);
		}
		
		FindObjectOfType<Ch3_DrippingMiniGame_GameHandler>().WellDoneDialog.Trigger();
	}
}
