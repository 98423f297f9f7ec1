/*
 * Applies the effect of a chosen dialogue line to the running combat challenge. Type selects the
 * effect and Value carries its argument as text: a level script message name, or an integer amount
 * parsed when Execute runs. Endurance effects hit every entity the challenge returns for one side
 * and show a floating label over each. The ending effect runs the challenge's end coroutine on
 * this component.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class NegotiateOutcome : MonoBehaviour
{
	public NegotiateOutcome.NegotiateOutcomeType Type;

	public string Value;

	public void Execute(NegotiateLine line, UpdatedCombatChallenge challenge)
	{
		switch (this.Type)
		{
		case NegotiateOutcome.NegotiateOutcomeType.NONE:
			break;
		case NegotiateOutcome.NegotiateOutcomeType.LEVEL_SCRIPT_CODE:
			InstancedMonoBehaviour<LevelScript>.Instance.SendMessage(this.Value, line, SendMessageOptions.DontRequireReceiver);
			break;
		case NegotiateOutcome.NegotiateOutcomeType.ENDURANCE_LOSS_ENEMY:
			// Value must parse as an integer, so "3" removes 3 endurance; Convert.ToInt32 throws
			// on non-numeric text and returns 0 for a null string.
			this.DoEnduranceLossEnemy(challenge, Convert.ToInt32(this.Value));
			break;
		case NegotiateOutcome.NegotiateOutcomeType.ENDURANCE_LOSS_PLAYER:
			this.DoEnduranceLossPlayer(challenge, Convert.ToInt32(this.Value));
			break;
		case NegotiateOutcome.NegotiateOutcomeType.END_CHALLENGE_WIN_PASCIFIST:
			this.EndChallengePascifist(challenge, true);
			break;
		default:
			// Any value outside the five declared types throws here.
			throw new ArgumentOutOfRangeException();
		}
	}

	private void EndChallengePascifist(UpdatedCombatChallenge challenge, bool pascifist)
	{
		// Ends with the PLAYER_FLEE outcome; the coroutine runs on this component, so it stops if
		// this object is deactivated.
		base.StartCoroutine(challenge.EndChallenge(ChallengeOutcome.PLAYER_FLEE));
	}

	private void DoEnduranceLossEnemy(UpdatedCombatChallenge challenge, int amount)
	{
		// Differs from the player version only in the first flag passed to GetEntities.
		IEnumerable<UpdatedCombatChallengeEntity> entities = challenge.GetEntities(false, true);
		foreach (UpdatedCombatChallengeEntity updatedCombatChallengeEntity in entities)
		{
			InstancedMonoBehaviour<DamageTextHandler>.Instance.DisplayText(updatedCombatChallengeEntity, "Endurance -" + amount, Color.green, 1f, false);
			updatedCombatChallengeEntity.LoseEndurancePoint(amount, true);
		}
	}

	private void DoEnduranceLossPlayer(UpdatedCombatChallenge challenge, int amount)
	{
		IEnumerable<UpdatedCombatChallengeEntity> entities = challenge.GetEntities(true, true);
		foreach (UpdatedCombatChallengeEntity updatedCombatChallengeEntity in entities)
		{
			InstancedMonoBehaviour<DamageTextHandler>.Instance.DisplayText(updatedCombatChallengeEntity, "Endurance -" + amount, Color.green, 1f, false);
			updatedCombatChallengeEntity.LoseEndurancePoint(amount, true);
		}
	}

	public enum NegotiateOutcomeType
	{
		NONE,
		LEVEL_SCRIPT_CODE,
		ENDURANCE_LOSS_ENEMY,
		ENDURANCE_LOSS_PLAYER,
		END_CHALLENGE_WIN_PASCIFIST
	}
}
