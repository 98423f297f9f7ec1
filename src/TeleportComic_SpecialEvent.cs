/*
 * Once-only event that picks a route from the PlayerPrefs string "Choice". "Mayor" activates the
 * orc objects, deactivates the mayor objects and points currentWaypoint.Next at ToOrcsWaypoint.
 * Any other value, including an unset key, does the reverse and points it at ToMayorWaypoint.
 */
using UnityEngine;
using System.Collections.Generic;

public class TeleportComic_SpecialEvent : ComicPanelEvent
{
	public ComicWaypoint currentWaypoint;
	public ComicWaypoint ToOrcsWaypoint;
	public ComicWaypoint ToMayorWaypoint;

	public List<GameObject> ToActivateForOrcs;
	public List<GameObject> ToActivateForMayor;
	
	public override void Execute ()
	{
		//Reset blocks. For some reason the inspector forgets this?
		Blocks = false;
		//must only run once!
		if(Started) return;
		Started = true;

		Debug.Log("At the end of chapter 2 you turned aignst : " + PlayerPrefs.GetString("Choice"));

		if(PlayerPrefs.GetString("Choice") == "Mayor")
		{
			foreach (GameObject current in ToActivateForOrcs) {
				current.SetActive(true);
			}
			foreach (GameObject currentToDeactive in ToActivateForMayor) {
				currentToDeactive.SetActive(false);
			}
			// Overwrites the waypoint link, so later movement from currentWaypoint follows this
			// branch.
			currentWaypoint.Next = ToOrcsWaypoint;
			Debug.Log("FRIENDLY ORCS");
			Finished = true;
		}
		else
		{
			foreach (GameObject currentToDeactive in ToActivateForMayor) {
				currentToDeactive.SetActive(true);
			}
			foreach (GameObject current in ToActivateForOrcs) {
				current.SetActive(false);
			}
			currentWaypoint.Next = ToMayorWaypoint;
			Debug.Log("ENEMY ORCS");
			Finished = true;
		}
	}
}
