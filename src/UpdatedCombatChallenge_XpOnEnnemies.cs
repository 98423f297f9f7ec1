/*
 * Adds nothing to UpdatedCombatChallenge and inherits all its behaviour unchanged under its own
 * type.
 */
using UnityEngine;

public class UpdatedCombatChallenge_XpOnEnnemies : UpdatedCombatChallenge
{
}
