/*
 * Contract for a caster that plays an ability's spell-cast effect as an enumerator coroutine.
 */
using System.Collections;

public interface IAbilityCaster
{
	IEnumerator PlaySpellCastEffect(Ability ability);
}
