/*
 * Keeps a row of buff icon slots in step with the buffs of the health bar's target, once per
 * physics step. Each slot first updates itself against the current buff list. Buffs that have an
 * icon name but no slot are then placed in free slots.
 */
using System.Collections.Generic;
using System.Linq.Expressions;
using UnityEngine;

public class ChallengeGUIBuffBar : MonoBehaviour {
	public ChallengeGUIHealthBar HealthBar;
	public List<ChallengeGUIBuffIcon> Icons;

	public static readonly float LocalYIfNoEnduranceBar = -70;
	public static readonly float LocalYIfEnduranceBar = -80;

	void FixedUpdate() {
		// With no target every slot is emptied, so the next target starts with free slots.
		if (HealthBar.TargetEntity == null) {
			foreach (var i in Icons) {
				i.Buff = null;
			}
			return;
		}

	    // Row height follows the endurance setting: y is -80 with endurance points and -70
	    // without.
	    if (HealthBar.EndurancePointsEnabled) {
            this.transform.localPosition = new Vector3(this.transform.localPosition.x, LocalYIfEnduranceBar, this.transform.localPosition.z);
        }
        else {
            this.transform.localPosition = new Vector3(this.transform.localPosition.x, LocalYIfNoEnduranceBar, this.transform.localPosition.z);
        }

		List<BaseBuff> buffs = HealthBar.TargetEntity.GetBuffs();

		for (int k = 0; k < Icons.Count; k++) {
			Icons[k].DoUpdate(buffs);
		}
		//add new buffs if nessecary
		List<BaseBuff> newBuffs = new List<BaseBuff>();
		foreach (var baseBuff in buffs) {
			// Buffs with an empty IconName never get a slot.
			if (baseBuff.IconName == string.Empty) { continue; }
			var icon = Icons.Find(x => x.Buff == baseBuff);
			if (icon == null) {
				newBuffs.Add(baseBuff);
			}
		}

		// Buffs beyond the number of free slots are left out this step and tried again on the next
		// one.
		foreach (var baseBuff in newBuffs) {
			var newIcon = Icons.Find(x => x.Buff == null);
			if (newIcon != null) {
				newIcon.Buff = baseBuff;
				newIcon.Icon.spriteName = baseBuff.IconName;
				newIcon.DoUpdate(buffs);
			}
		}
	}

}
