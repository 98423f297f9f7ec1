/*
 * Runs once to compare two trait percentages from PlayerTeam and toggle one of two sets of scene
 * objects. Started and Finished are set together, so the event completes immediately. The chosen
 * branch activates its enable list first and then deactivates its disable list.
 */
using System.Collections.Generic;
using UnityEngine;

public class EnableObjectsBasedOnTraits : ComicPanelEvent {

	public Trait.TraitType Trait;
	public Trait.TraitType CompareTo;
	public List<GameObject> EnableOnSuccess;
	public List<GameObject> DisableOnSuccess;
	public List<GameObject> EnableOnFailure;
	public List<GameObject> DisableOnFailure;
	public bool SuccessIfGreaterThan = true;
	
	public override void Execute () {
		
		if (Started)
			return;

		Started = true;
		Finished = true;

		var valueTrait = PlayerTeam.Instance.GetTraitPercentage(Trait);
		var compareTrait = PlayerTeam.Instance.GetTraitPercentage(CompareTo);

		Debug.Log(string.Format("Comparing {0} ({1}) with {2} ({3})", Trait, valueTrait, CompareTo, compareTrait));
		if (SuccessIfGreaterThan)
		{
			// A tie counts as success in this mode and as failure in the other, where only a
			// strictly smaller value succeeds.
			if (valueTrait >= compareTrait)
				DoSuccess();
			else
				DoFailure();
		}
		else
		{
			if (valueTrait < compareTrait)
				DoSuccess();
			else
				DoFailure();
		}
		
	}

	/// <summary>
	/// Disabling runs after enabling, so an object in both success lists ends up inactive;
	/// DoFailure follows the same order.
	/// </summary>
	private void DoSuccess() {
		foreach (var enable in EnableOnSuccess)
		{
			enable.SetActive(true);
		}

		foreach (var disable in DisableOnSuccess)
		{
			disable.SetActive(false);
		}
	}

	private void DoFailure() {
		foreach (var enable in EnableOnFailure)
		{
			enable.SetActive(true);
		}

		foreach (var disable in DisableOnFailure)
		{
			disable.SetActive(false);
		}
	}
}
