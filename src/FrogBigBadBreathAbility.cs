/*
 * Makes the frog breathe on every entity returned by GetEntities(true, true). It faces the combat
 * center, plays the attack animation and a random breath sound, and after 0.7 s attaches breath
 * particles to the caster for effectDuration seconds. After 38 percent of the animation plus
 * waitDurationBeforeHit, it runs a quarter-strength magic attack on each target in turn and
 * applies a poisonous-attack buff to each.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FrogBigBadBreathAbility : Ability
{
    public List<AudioClip> BreathSpreadSound;
    public GameObject BreathParticles;
    public float BreathSpreadVolume = 1f;
    public float effectDuration = 4f;
    public float waitDurationBeforeHit = 2f;
    public string attackAnim = "special attack 1";

    protected override IEnumerator CastChain(AbilityContext context)
    {
        IEnumerable<UpdatedCombatChallengeEntity> targets = context.Challenge.GetEntities(true, true);
        UpdatedCombatChallengeEntity caster = context.NewCaster;

        caster.LookAtPoint(context.Challenge.CombatCenterPosition);
        caster.PlayAnimation(attackAnim, false, 0.1f, false, false, PlayMode.StopSameLayer, QueueMode.PlayNow);

        AudioClip clip = ExtRandom<AudioClip>.Choice(BreathSpreadSound);
        if (clip != null)
        {
            InstancedMonoBehaviour<SoundManager>.Instance.GetManager("SPELL").PlayClip(clip, SoundManager.EFFECT_SOUND * BreathSpreadVolume);
        }

        yield return new WaitForSeconds(0.7f);

        GameObject instantiate = Instantiate(BreathParticles, caster.transform.position, Quaternion.identity) as GameObject;
        // Parenting to the caster and copying its forward keeps the breath aimed the way the frog
        // faces.
        instantiate.transform.parent = caster.transform;
        instantiate.transform.localPosition = Vector3.zero;
        instantiate.transform.localScale = Vector3.one;
        instantiate.transform.forward = caster.transform.forward;
        DestroyObject(instantiate, effectDuration);

        float animationTime = caster.GetAnimationLength(attackAnim);
        yield return new WaitForSeconds(animationTime * 0.38f);
        caster.PlayIdleAnimation();
        yield return new WaitForSeconds(waitDurationBeforeHit);

        // Only the first attack is passed true for gainSpirit; every later attack in the loop
        // passes false.
        bool gainSpirit = true;
        foreach (UpdatedCombatChallengeEntity target in targets)
        {
            yield return StartCoroutine(context.Challenge.DoBaseAttack(context.NewCaster, target,false,false, DamageType.MAGIC, 0.25f, gainSpirit, false, false));
            BaseBuff.ApplyBuff<PoisonousAttackBuff>(target, context.NewCaster);

            gainSpirit = false;
        }
        yield return new WaitForSeconds(0.3f);

        Finish(context);

        yield break;
    }
}
