using System.Collections;
using UnityEngine;

/// <summary>
/// Turns IxvaNix into the monster form and applies a monster buff that lasts turnsCount turns.
/// </summary>
public class IxvaNixMonsterAbility : Ability
{
    private int turnsCount = 4;
    protected override IEnumerator CastChain(AbilityContext context)
    {
        UpdatedCombatChallengeEntity_IxvaNix ixvanix = context.NewCaster as UpdatedCombatChallengeEntity_IxvaNix;
        TryPlaySoundEffect();
        if (ixvanix != null)
        {
            yield return
                StartCoroutine(ixvanix.TransformIxvaNix(UpdatedCombatChallengeEntity_IxvaNix.IxvaNixTransformState.MONSTER));

            // The buff is applied only after the transformation coroutine has finished.
            IxvaNixMonsterBuff buff = BaseBuff.ApplyBuff<IxvaNixMonsterBuff>(ixvanix, ixvanix);
            buff.Duration = turnsCount;
        }
        yield return null;
        Finish(context);
    }
}
