/*
 * Plays the daze animation of a dazed combat entity, given the ability context, as an enumerator.
 */
using System.Collections;

public interface IDazeAbility
{
	IEnumerator PlayDazeAnimation(AbilityContext context, UpdatedCombatChallengeEntity dazedEntity);
}
