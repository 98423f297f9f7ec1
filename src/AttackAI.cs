/*
 * Combat AI subclass with one tunable chance field; its turn throws.
 */
using UnityEngine;

public class AttackAI:CombatChallengeAI
{
	public float ChanceToAttackTlobOutsideOfTutorial = 0.25f;
	public override AbilityContext DoTurn()
	{
		throw new System.Exception("DO NOT USE");
	}
}
