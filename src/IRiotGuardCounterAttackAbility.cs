/*
 * Plays a counter-attack animation as an enumerator, taking no arguments.
 */
using System.Collections;

public interface IRiotGuardCounterAttackAbility
{
	IEnumerator PlayCounterAttackAnimation();
}
