/*
 * Supplies this entity's rush-ability animation: the coroutine plays the inspector-set rush clip
 * and waits for its length before finishing.
 */
using System.Collections;
using UnityEngine;

namespace SolnoVik.V3.Gameplay.CombatChallenge.EntityImplementations
{
    public class UpdatedCombatChallengeEntity_Wolf : UpdatedCombatChallengeEntity, IRushAbility
    {
        [Header("Wolf Special Animations")]
        [SerializeField]
        CombatEntityAnimationData rushAnimation;

        public IEnumerator PlayRushAnimation(AbilityContext context)
        {
            if (this.rushAnimation != null)
            {
                string animName = this.rushAnimation.AnimationName;
                float length = 0;
                if (animName != string.Empty)
                {
                    this.PlayAnimation(animName);
                    length = this.GetAnimationLength(animName);
                }

                // An empty name waits zero seconds. Missing animation data yields one frame.
                yield return new WaitForSeconds(length);
            }
            else
            {
                yield return null;
            }
        }

    }
}
