/*
 * Plays taunt and taunt-finished animations as enumerators; exposes a settable taunting flag and
 * an availability check.
 */
using System.Collections;

public interface ITauntAbility
{
	IEnumerator PlayTauntAnimation();

	IEnumerator PlayTauntFinishedAnimation();

	bool IsTaunting { get; set; }

	bool NewIsAvailable();
}
