/*
 * Plays a rush animation for the given ability context as an enumerator.
 */
using System.Collections;

public interface IRushAbility
{
	IEnumerator PlayRushAnimation(AbilityContext context);
}
