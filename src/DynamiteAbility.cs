/*
 * Throws a dynamite stick at the first target. The stick is parented to the caster's left hand
 * while the throw animation plays. It is then detached and moved in a straight line to the target,
 * with a height offset from MovementCurve. On arrival it spawns a short-lived explosion effect,
 * deals a magic base attack with a random multiplier, plays a random explosion sound and finishes
 * after a one-second pause.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DynamiteAbility : Ability
{
    public AnimationCurve MovementCurve;
    public GameObject DynamitePrefab;
    public GameObject ExplosionEffect;
    public List<AudioClip> DynamiteExplosionSounds;

    public float MoveTime = 0.25f;
    public float DynamiteExplosionVolume = 1f;
    /// <summary>
    /// The multiplier is drawn between these two bounds on each cast, so a hit deals 80 to 100
    /// percent of the base attack.
    /// </summary>
    private float minDamageMultiplier = 0.8f;
    private float maxDamageMultiplier = 1f;
    
    protected override IEnumerator CastChain(AbilityContext context)
    {
        UpdatedCombatChallengeEntity caster = context.NewCaster;
        Vector3 endPoint = context.NewGetTarget(0).transform.position;

        GameObject dynamite = (GameObject)Instantiate(DynamitePrefab, Vector3.zero, Quaternion.identity);
        dynamite.transform.parent = caster.LeftHandSocket.transform;
        dynamite.transform.localEulerAngles = Vector3.zero;
        dynamite.transform.localPosition = Vector3.zero;

        Vector3 start = Vector3.zero;
        caster.PlayAnimation("Throwing Dynamite", false, 0.1f, false, false, PlayMode.StopSameLayer, QueueMode.PlayNow);
        // Polls every 0.1 s until the throw animation is 65 percent through, which serves as the
        // release point; until then the stick follows the hand.
        while (caster.Animation["Throwing Dynamite"].normalizedTime < 0.65f)
        {
            yield return new WaitForSeconds(0.1f);
        }
        caster.PlayIdleAnimation();

        // Reading the world position before unparenting and writing it back keeps the stick where
        // the hand released it.
        start = dynamite.transform.position;
        dynamite.transform.parent = null;
        dynamite.transform.position = start;

        float movePercent = 0f;
        while (true)
        {
            // Progress grows by deltaTime / MoveTime, so with MoveTime 0.25 the flight takes about
            // a quarter second; clamping at 1 makes the last frame land on endPoint.
            movePercent += (Time.deltaTime * (1f / MoveTime));
            if (movePercent >= 1f)
            {
                movePercent = 1f;
            }
            Vector3 wantedPos = Vector3.Lerp(start, endPoint, movePercent);
            wantedPos.y += MovementCurve.Evaluate(movePercent);
            dynamite.transform.position = wantedPos;
            // The position at 1 is written before leaving, so the explosion spawns at endPoint
            // raised by the curve's value at 1.
            if (!(movePercent < 1f))
            {
                break;
            }
            yield return new WaitForEndOfFrame();
        }
        Destroy(Instantiate(ExplosionEffect, dynamite.transform.position, Quaternion.identity), 3f);
        Destroy(dynamite);
        float damageMultiplier = Random.Range(minDamageMultiplier, maxDamageMultiplier);
        yield return StartCoroutine(context.Challenge.DoBaseAttack(context.NewCaster, context.NewGetTarget(0),false,false, DamageType.MAGIC, damageMultiplier, true, false, false));
        AudioClip clip = ExtRandom<AudioClip>.Choice(DynamiteExplosionSounds);
        if (clip != null)
        {
            InstancedMonoBehaviour<SoundManager>.Instance.GetManager("SPELL").PlayClip(clip, SoundManager.EFFECT_SOUND * DynamiteExplosionVolume);
        }
        yield return new WaitForSeconds(1f);
        Finish(context);
    }
    
    public override bool NewValidateTarget(AbilityContext context, UpdatedCombatChallengeEntity target)
    {
        return true;
    }
}
