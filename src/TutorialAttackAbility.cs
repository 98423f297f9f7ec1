/*
 * Declares an attack ability subclass of BaseAttackAbility that adds no members.
 */
using Prilatix.SoundClip;
using UnityEngine;

public class TutorialAttackAbility : BaseAttackAbility
{
}
