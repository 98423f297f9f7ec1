/*
 * Lets one entity guard another. Applying the buff marks the protector as defending and records
 * the protector's position. ExecuteProtect jumps the protector to a point just in front of the
 * protectee, on the attacker's side. Revert jumps it back to the recorded position and clears the
 * defence if this buff set it.
 */
using System.Collections;
using UnityEngine;

public class ProtectBuff : BaseBuff
{
	private bool wasDefendingAlready;
	private int duration = 1;
	private Vector3 protectorOrigPos;
	
	public ProtectBuff () { }
	
	public override string IconName {
		get { return "icon_buff_protect"; }
	}

	public override int Duration {
		get { return duration; }
		set { this.duration = value; }
	}

	public override string Name {
		get { return "Protected"; }
	}

	public override void Applied (UpdatedCombatChallengeEntity to, UpdatedCombatChallengeEntity by) {
		// The earlier defending state is saved before it is forced to true, so Revert does not
		// clear a defence the protector already had.
		this.wasDefendingAlready = by.IsDefending;
		by.IsDefending = true;
		this.protectorOrigPos = new Vector3(by.transform.position.x, by.transform.position.y, by.transform.position.z);
		base.Applied (to, by);
	}
	
	public IEnumerator ExecuteProtect (Vector3 attackingFrom) {
		UpdatedCombatChallengeEntity protector = this.AppliedBy;
		UpdatedCombatChallengeEntity protectee = this.AppliedTo;
		
		// A petrified protector cannot step in, so the buff is removed instead.
		if (protector.IsPetrified) {
			Remove();
			yield break;
		}
		
		float protectOffset = 0.5f;
        protector.LookAtPoint(attackingFrom);
		// The point sits 0.5 units from the protectee toward the attacker. With the protectee at
		// the origin and the attacker at (4,0,0), the protector lands at (0.5,0,0).
		Vector3 pos = protectee.transform.position + (attackingFrom - protectee.transform.position).normalized * protectOffset;
		yield return AppliedBy.StartCoroutine (protector.JumpToPoint (pos, 30f, 0.1f, true, string.Empty));
		protector.LookAtPoint(attackingFrom);
		// Whether the protector was already defending is recorded in Applied, so Revert only clears
		// the defence this buff set.
		protector.IsDefending = true;
		yield return null;
	}
	
	public IEnumerator Revert (AbilityContext context) {
		Vector3 pOrigPos = protectorOrigPos;
        Debug.Log("Returning from " + transform.position + " to " + pOrigPos + " D: " + Vector3.Distance(transform.position, pOrigPos));
		yield return AppliedBy.StartCoroutine(AppliedBy.JumpToPoint(this.protectorOrigPos, 30, 0.1f, true));
		// Defence is dropped only after at least one turn has been counted, and only if it was not
		// already set before the buff.
		if (currentDuration > 0 && !wasDefendingAlready) {
			AppliedBy.IsDefending = false;
		}
		yield return null;
	}
}
