/*
 * Grants a ProtectBuff lasting turnCount turns to one target after a successful "Protect" QTE. The
 * first use waits for a one-time tutorial window to close and then pauses 1 s. The ability is
 * unavailable without a challenge or when the caster's side lists one entity or fewer.
 */
using System.Collections;
using System.Linq;
using UnityEngine;
public class ProtectAbility : Ability
{
    public override string QTE_ID { get { return "Protect"; } }

    /// <summary>
    /// Copied into the buff's Duration only when the QTE succeeds.
    /// </summary>
    public int turnCount;

    public override bool NewIsAvailable(UpdatedCombatChallengeEntity caster)
    {
        // For a caster whose side lists only itself, the count is 1, so the ability is hidden.
        if (caster.Challenge == null || caster.Challenge.GetEntities(caster.OnPlayerTeam, true).ToList().Count <= 1) return false;
        return base.NewIsAvailable(caster);
    }

    protected override IEnumerator CastChain(AbilityContext context)
    {
        UpdatedCombatChallengeEntity caster = context.NewCaster;
        UpdatedCombatChallengeEntity target = context.NewGetTarget(0);

        if (!InstancedMonoBehaviour<QTEHandler>.Instance.HasTutorialBeenShown(QTE_ID))
        {
            QTESkill qteTut = InstancedMonoBehaviour<QTEHandler>.Instance.CreateQTETutorial(null, 0, QTE_ID, null);
            // Polls about once per frame until the player closes the tutorial window.
            while (!InstancedMonoBehaviour<QTEHandler>.Instance.TutorialWindow.hasBeenClosed)
            {
                yield return new WaitForSeconds(Time.deltaTime);
            }
            yield return new WaitForSeconds(1f);
        }
        
        // A null target skips the QTE entirely but still finishes the cast.
        if (target != null)
        {
            // The callback is empty; the outcome is read from qte.Result once IsRunning turns
            // false.
            QTESkill qte = InstancedMonoBehaviour<QTEHandler>.Instance.CreateQTE(target, 0, QTE_ID, delegate (QTESkill obj, QTEResult result) {  }, 0, 2f);
            while (qte.IsRunning)
            {
                yield return new WaitForEndOfFrame();
            }

            // Only SUCCESS grants protection; any other result leaves the target unbuffed.
            if (qte.Result == QTEResult.SUCCESS)
            {
                ProtectBuff buff = BaseBuff.ApplyBuff<ProtectBuff>(target, caster);
                buff.Duration = turnCount;
            }
        }
        yield return null;
        Finish(context);
    }
}
