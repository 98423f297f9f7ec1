/*
 * Reports whether splitting is possible and plays the split animation as an enumerator.
 */
using System.Collections;

public interface ISplitAbility
{
	bool CanSplit { get; }

	IEnumerator PlaySplitAnimation(AbilityContext context);
}
