/*
 * Plays a rage animation for the given ability context as an enumerator.
 */
using System.Collections;

public interface IRageAbility
{
	IEnumerator PlayRageAnimation(AbilityContext context);
}
