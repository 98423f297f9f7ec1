/*
 * Adds a daze animation to the summoned-insect entity. The coroutine plays the configured clip and
 * waits for its length. An empty clip name waits zero seconds, and missing animation data yields a
 * single frame.
 */
using System.Collections;
using UnityEngine;

namespace SolnoVik.V3.Gameplay.CombatChallenge.EntityImplementations
{
    public class UpdatedCombatChallengeEntity_SpikeyBug : UpdatedCombatChallengeEntity_SummonedInsects, IDazeAbility
    {
        [Header("Spikey Bug Special Animations")]
        public CombatEntityAnimationData dazeAnimation;
        
        public IEnumerator PlayDazeAnimation(AbilityContext context, UpdatedCombatChallengeEntity dazedEntity)
        {
            if (this.dazeAnimation != null)
            {
                string animName = this.dazeAnimation.AnimationName;
                float length = 0;
                if (animName != string.Empty)
                {
                    this.PlayAnimation(animName);
                    length = this.GetAnimationLength(animName);
                }

                yield return new WaitForSeconds(length);
            }
            else
            {
                yield return null;
            }
        }
    }
}
