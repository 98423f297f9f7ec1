/*
 * Gives this combat entity an extra shield-drawing clip, played by a coroutine that finishes only
 * after the clip's length has passed.
 */
using System.Collections;
using UnityEngine;

namespace SolnoVik.V3.Gameplay.CombatChallenge.EntityImplementations
{
    public class UpdatedCombatChallengeEntity_Tlob : UpdatedCombatChallengeEntity
    {
        [Header("Tlob Bug Special Animations")]
        public CombatEntityAnimationData drawShieldAnimation;
        
        /// <summary>
        /// Play the extra animation for drawing a shield.
        /// </summary>
        /// <returns>Coroutine for playing the shield animation.</returns>
        public IEnumerator PlayDrawShieldAnimation()
        {
            if (this.drawShieldAnimation != null)
            {
                string animName = this.drawShieldAnimation.AnimationName;
                float length = 0;
                if (animName != string.Empty)
                {
                    this.PlayAnimation(animName);
                    length = this.GetAnimationLength(animName);
                }

                // An empty animation name still waits, for zero seconds. Missing animation data
                // yields a single frame instead.
                yield return new WaitForSeconds(length);
            }
            else
            {
                yield return null;
            }
        }
    }
}
