/*
 * Runs once to compare two trait percentages from PlayerTeam and give a character one of two
 * skills depending on the outcome. The first call sets Started and Finished together, so the event
 * completes at once and later calls return early. The winning branch queues a localized message,
 * adds the chosen skill to the character, then removes each skill in that branch's unlearn list
 * from the character's additional abilities.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class CompareTraits_GiveSkill : ComicPanelEvent {
	public Trait.TraitType Trait;
	public Trait.TraitType CompareTo;
	public List<string> unlearnSkillOnSuccess;
	public List<string> unlearnSkillOnFail;
	public bool SuccessIfGreaterThan = true;
	public string characterOwner = "Nate";
	public string successSkill = "NATE_CRYSTAL_WAVE";
	public string successLocalization = "SkillLearn_CrystalWave";

	public string failedSkill = "NATE_CRYSTAL_BARRIER";
	public string failedLocalization = "SkillLearn_CrystalBarrier";
	public override void Execute() {
		if (Started) {
			return;
		}
		Started = true;
		Finished = true;

		var valueTrait = PlayerTeam.Instance.GetTraitPercentage(Trait);
		var compareTrait = PlayerTeam.Instance.GetTraitPercentage(CompareTo);

		Debug.Log(string.Format("Comparing {0} ({1}) with {2} ({3})", Trait, valueTrait, CompareTo, compareTrait));

		// Ties count as success here: 40 against 40 passes the >= test, but in the other mode 40 <
		// 40 is false, so the same tie becomes a failure.
		if (SuccessIfGreaterThan)
		{
			if (valueTrait >= compareTrait)
			{
				LearnSkill(characterOwner, successLocalization, successSkill);
				UnlearnSkill(characterOwner, unlearnSkillOnSuccess);
			}
			else
			{
				LearnSkill(characterOwner, failedLocalization, failedSkill);
				UnlearnSkill(characterOwner, unlearnSkillOnFail);
			}
		}
		else
		{
			if (valueTrait < compareTrait)
			{
				LearnSkill(characterOwner, successLocalization, successSkill);
				UnlearnSkill(characterOwner, unlearnSkillOnSuccess);
			}
			else
			{
				LearnSkill(characterOwner, failedLocalization, failedSkill);
				UnlearnSkill(characterOwner, unlearnSkillOnFail);
			}
		}
	}

	/// <summary>
	/// Queues the localized message before adding the skill, and looks the character up by name.
	/// </summary>
	private void LearnSkill(string character, string localMsg, string skill) {
		InfoBox.Instance.AddLocalizedMessageToQueue(localMsg);
		PlayerTeam.Instance.GetCharacter(character).AddAdditionalSkill(skill);
	}

	private void UnlearnSkill(string character, List<string> skill) {
		foreach (var s in skill) {
			// Skills the character does not have are skipped, so list entries need not match what
			// was learned.
			if (PlayerTeam.Instance.GetCharacter(character).AdditionalAbilities.Contains(s))
				PlayerTeam.Instance.GetCharacter(character).AdditionalAbilities.Remove(s);
		}
	}
}
