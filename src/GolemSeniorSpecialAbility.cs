/*
 * Area shock attack. It plays the power attack, and after 0.8 s plays a random shock sound and
 * spawns shock particles at the caster for two seconds. It waits 38 percent of the animation
 * length, then runs a full-strength normal attack on each entity from GetEntities(true, true), one
 * after another.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GolemSeniorSpecialAbility : Ability
{
    public List<AudioClip> ShockSound;
    public ParticleSystem ShockParticles;
    public float ShockVolume = 1f;

    public string attackAnim = "power attack";
    protected override IEnumerator CastChain(AbilityContext context)
    {
        IEnumerable<UpdatedCombatChallengeEntity> targets = context.Challenge.GetEntities(true, true);
        UpdatedCombatChallengeEntity caster = context.NewCaster;
        caster.PlayAnimation(attackAnim, false, 0.1f, false, false, PlayMode.StopSameLayer, QueueMode.PlayNow);
        yield return new WaitForSeconds(0.8f);
        AudioClip clip = ExtRandom<AudioClip>.Choice(ShockSound);
        if (clip != null)
        {
            InstancedMonoBehaviour<SoundManager>.Instance.GetManager("SPELL").PlayClip(clip, SoundManager.EFFECT_SOUND * ShockVolume);
        }
        Object instantiate = Object.Instantiate(ShockParticles, caster.transform.position, Quaternion.identity);
        DestroyObject(instantiate, 2f);

        float animationTime = caster.GetAnimationLength(attackAnim);
        yield return new WaitForSeconds(animationTime * 0.38f);
        caster.PlayIdleAnimation();

        // Only the first attack is passed true for gainSpirit; later ones in the loop pass false.
        bool gainSpirit = true;
        foreach (UpdatedCombatChallengeEntity target in targets)
        {
            yield return StartCoroutine(context.Challenge.DoBaseAttack(context.NewCaster, target, false, false, DamageType.NORMAL, 1f,
                gainSpirit, false, false));
            gainSpirit = false;
        }
        yield return new WaitForSeconds(0.3f);

        Finish(context);

        yield break;
    }


}
