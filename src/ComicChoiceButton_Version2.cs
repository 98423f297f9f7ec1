/*
 * Runs the same click sequence as ComicChoiceButton, plus an optional waypoint that becomes the
 * handler's next waypoint and is then moved to.
 */
using System.Collections.Generic;
using UnityEngine;




public class ComicChoiceButton_Version2 : MonoBehaviour {

	public List<GameObject> ObjectsToFadeIn;
	public List<GameObject> ObjectsToFadeOut;
	public List<GameObject> ObjectsToActivate;
	public List<GameObject> ObjectsToDectivate;

	public ComicWaypoint waypointToActivate;

	public Trait.TraitType GiveTraits = Trait.TraitType.NONE;
	public GameObject TraitIconPlacement;

	public ComicEventChoices_Version2 ChoiceHandler;

	void OnClick() {
		Debug.Log("Clicked");
		foreach (GameObject go in ObjectsToActivate) {
			go.SetActive(true);
		}

		foreach (GameObject go in ObjectsToDectivate) {
			go.SetActive(false);
		}


		foreach (GameObject go in ObjectsToFadeIn) {
			go.FadeIn();
		}

		foreach (GameObject go in ObjectsToFadeOut) {
			go.FadeOut(null, 1f);
		}

		if (GiveTraits != Trait.TraitType.NONE) {
			if (TraitIconPlacement != null) {
				LevelScript.GiveTraitsWithIcon(GiveTraits, 1, TraitIconPlacement.transform);
			} else {
				PlayerTeam.Instance.GiveTraitToRelevantCharacter(GiveTraits);
			}
		}

		// The choice is set here, but PlayerPrefs.Save is not called, so it reaches disk whenever
		// Unity next saves prefs, for example on quit.
		if (this.name == "Orcs" || this.name == "Mayor") {
			PlayerPrefs.SetString("Choice", this.name);
		} 

		// Next is set before ClickedChoice is called, and the move to the waypoint happens only
		// after that call.
		if (waypointToActivate != null) {
			ChoiceHandler.waypoint.Next = waypointToActivate;
		}
		ChoiceHandler.ClickedChoice();

		if (waypointToActivate != null) {
			ComicInputHandler.Instance.ComicMoveToPoint(waypointToActivate);
		} 
	}
}
