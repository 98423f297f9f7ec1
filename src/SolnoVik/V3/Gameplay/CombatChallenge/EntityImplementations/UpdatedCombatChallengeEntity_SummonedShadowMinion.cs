/*
 * On spawn, plays the Emerge clip and queues Idle behind it with a 0.1 crossfade.
 */
namespace SolnoVik.V3.Gameplay.CombatChallenge.EntityImplementations
{
    using UnityEngine;

    public class UpdatedCombatChallengeEntity_SummonedShadowMinion : UpdatedCombatChallengeEntity
    {
        public Transform SummonedAt;

        private void Start()
        {
            this.PlayAnimation("Emerge");
            this.PlayAnimation("Idle", true, .1f);
        }
    }
}
