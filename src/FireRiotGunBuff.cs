/*
 * A buff that lowers the target's BonusSpeed by the potency for its duration and gives it back on
 * removal.
 */
using UnityEngine;

public class FireRiotGunBuff : BaseBuff {
    int movementReduction;

	public override string Name {
		get {
			return "Slowed";
		}
	}

	public override string IconName {
		get {
			return "icon_buff_dazed";
		}
	}

	public override int Duration {
		get {
			return 2;
		}
	}

	public override void Applied(UpdatedCombatChallengeEntity to, UpdatedCombatChallengeEntity by, float potency) {
		base.Applied(to, by, potency);
        // Potency is truncated to an int and kept, so Removed restores exactly what was taken: 2.7
        // subtracts and later adds back 2.
        movementReduction = (int)potency;
        to.EntityStats.BonusSpeed -= movementReduction;
	}

	protected override void Removed() {
		AppliedTo.EntityStats.BonusSpeed += movementReduction;
	}
}
