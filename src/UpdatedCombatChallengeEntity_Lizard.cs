/*
 * Gives a combat entity a rage ability animation: it plays the configured rage clip and waits for
 * its length. With no clip set, it yields one frame.
 */
using System.Collections;
using UnityEngine;

public class UpdatedCombatChallengeEntity_Lizard : UpdatedCombatChallengeEntity, IRageAbility
{
    [Header("Lizard Special Animations")]
    public CombatEntityAnimationData rageAnimation;
    #region IRageAbility implementation
    public IEnumerator PlayRageAnimation(AbilityContext context)
    {
        // An empty name gives a zero-length wait; a missing asset yields a single frame.
        if(rageAnimation != null)
        {
            string animName = rageAnimation.AnimationName;
            float length = 0;

            if(animName != string.Empty)
            {
                PlayAnimation(animName);
                length = GetAnimationLength(animName);
            }

            yield return new WaitForSeconds(length);
        }
        else
        {
            yield return null;
        }
    }   
    #endregion
}
