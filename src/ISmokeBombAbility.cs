/*
 * Two enumerator animations, a pre-throw one and a throw one, each given the ability context.
 */
using System.Collections;

public interface ISmokeBombAbility
{
	IEnumerator PlayPreThrowAnimation(AbilityContext context);

	IEnumerator PlayThrowAnimation(AbilityContext context);
}
