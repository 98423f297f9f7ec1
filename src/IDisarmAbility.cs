/*
 * Plays a disarm animation as an enumerator, taking no ability context.
 */
using System.Collections;

public interface IDisarmAbility
{
	IEnumerator PlayDisarmAnimation();
}
