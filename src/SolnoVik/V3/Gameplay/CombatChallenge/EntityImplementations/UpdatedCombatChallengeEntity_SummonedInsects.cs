/*
 * On spawn, plays the "out of block" clip if it has a non-zero length and queues idle behind it
 * with a 0.1 crossfade. Otherwise no start animation is played.
 */
using SolnoVik.V3.Gameplay.CombatChallenge;
using UnityEngine;

namespace SolnoVik.V3.Gameplay.CombatChallenge.EntityImplementations
{
    public class UpdatedCombatChallengeEntity_SummonedInsects : UpdatedCombatChallengeEntity
    {
        public Transform SummonedAt;

        private void Start()
        {
            if (GetAnimationLength("out of block") != 0f)
            {
                PlayAnimation("out of block");
                PlayAnimation("idle", true, .1f);
            }
        }
    }
}
