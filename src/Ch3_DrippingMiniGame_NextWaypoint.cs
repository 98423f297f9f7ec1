/*
 * Moves the game to the next ramp when the current controller's moving entity touches this armed
 * trigger, stopping the old ramp's walking first. The trigger disarms itself and the old collider
 * is disabled so it fires once. The old ramp is shut down before CurrentRamp is incremented, so
 * DeactivateRamp gets the old index.
 */
using UnityEngine;

public class Ch3_DrippingMiniGame_NextWaypoint : MonoBehaviour {

    public Ch3_DrippingMiniGame_CharController CC;
	public bool EnableTrigger;

	void OnTriggerEnter(Collider col)
	{
		MoveToNextWaypoint(col.gameObject);
	}
	void OnCollisionEnter(Collision col)
	{
		MoveToNextWaypoint(col.gameObject);
	}

	void MoveToNextWaypoint(GameObject gobj)
	{
		if (gobj == CC.MovingEntity && EnableTrigger)
		{
			var miniGH = FindObjectOfType<Ch3_DrippingMiniGame_GameHandler>();
			CC.AbleToWalk = false;
			
			// Only a ramp with another ramp after it moves on; the last ramp's trigger does nothing.
			if( miniGH.CurrentRamp+1 < miniGH.Ramps.Count)
			{
				EnableTrigger = false;
				
				CC.GetComponent<BoxCollider>().enabled = false;
				
				miniGH.DeactivateRamp(miniGH.CurrentRamp);

				miniGH.CurrentRamp += 1;
				miniGH.Ramps[miniGH.CurrentRamp].NateObject.SetActive(true);

				GetComponent<TriggerBase>().Trigger();

				miniGH.ActivateDrippingSlimes();
				miniGH.Ramps[miniGH.CurrentRamp].CharController.AbleToWalk = true;

				foreach( var  g in miniGH.Ramps[miniGH.CurrentRamp].OldObjects)
				{
					g.SetActive(false);
				}
			}
		}
	}
}
