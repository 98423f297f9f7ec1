/*
 * Applies one comic choice on click: it toggles and fades the listed objects, grants a trait,
 * records certain choices in PlayerPrefs and finally notifies the choice handler.
 */
using System.Collections.Generic;
using UnityEngine;




public class ComicChoiceButton : MonoBehaviour {
	
	public List<GameObject> ObjectsToFadeIn;
	public List<GameObject> ObjectsToFadeOut;
	public List<GameObject> ObjectsToActivate;
	public List<GameObject> ObjectsToDectivate;
	
	public Trait.TraitType GiveTraits = Trait.TraitType.NONE;
	public GameObject TraitIconPlacement;
	
	public ComicEventChoices ChoiceHandler;
	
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
		
		// With a placement object the trait goes through LevelScript with an icon at that
		// transform; without one it goes straight to the matching team member.
		if (GiveTraits != Trait.TraitType.NONE) {
			if (TraitIconPlacement != null) {
				LevelScript.GiveTraitsWithIcon(GiveTraits, 1, TraitIconPlacement.transform);
			} else {
				PlayerTeam.Instance.GiveTraitToRelevantCharacter(GiveTraits);
			}
		}
		
			// Only objects named exactly "Orcs" or "Mayor" store their name under "Choice", and it
			// is written to disk at once.
			if (this.name == "Orcs" || this.name == "Mayor") {
				PlayerPrefs.SetString("Choice", this.name);
                PlayerPrefs.Save();
			} 
		
		ChoiceHandler.ClickedChoice();
	}
}
