/*
 * Two unprompted strikes for the monster IxvaNix. Each plays its attack clip, waits its full
 * length, deals a base attack at multiplier 1 and returns to idle. It stops early if the target
 * dies after the first strike.
 */
using System.Collections;
using UnityEngine;

public class IxvaNixMonsterComboAttackAbility : MeleeAbility
{
    protected override IEnumerator ExecuteAbilityChain(AbilityContext context)
    {
        // Never changed, so both strikes deal the same damage.
        var damageMultiplier = 1f;
        for (var i = 0; i < 2; i++)
        {
            var caster = context.NewCaster;
            var target = context.NewGetTarget(0);
            var attackAnim = string.Empty;
            switch (i)
            {
                case 0:
                    attackAnim = caster.PlayAttackAnimation1();
                    break;
                case 1:
                    attackAnim = caster.PlayAttackAnimation2();
                    break;
            }
            var totalAnimationTime = caster.Animation[attackAnim].length;

            yield return new WaitForSeconds(totalAnimationTime );
            
            // Damage is applied only after the whole clip has played, so no prompt timing is
            // involved.
            yield return StartCoroutine(context.Challenge.DoBaseAttack(caster, target, true, caster.EntityStats.RollCrit(), caster.BaseAttackDamageType, damageMultiplier, !context.NewCaster.OnPlayerTeam));
        
            switch (i)
            {
                case 0:
                    caster.PlayAttackToIdle1();
                    break;
                case 1:
                    caster.PlayAttackToIdle2();
                    break;
            }

            if (!target.IsAlive)
            {
                break;
            }
        }

        yield return new WaitForSeconds(1f);
    }
}
