/*
 * Fires a riot gun at the first target. When the caster is a riot-guard gun entity, it turns to
 * the target, starts the fire animation, and shows a muzzle effect with the shoot sound at the
 * gun-end socket. It then flies a bullet along a curved line to the target, optionally followed by
 * a smoke effect, and plays the hit sound. For any caster, the effect then grants one spirit,
 * removes endurance and applies a speed-reduction buff. It then either stuns the target or shows
 * the endurance loss, and ends after an optional explosion sound.
 */
using System.Collections;
using UnityEngine;
using Prilatix.SoundClip;
using System.Collections.Generic;

public class FireRiotGunAbility : Ability
{
    public AnimationCurve MovementCurve;
    public GameObject canisterExplosionPrefab;
    public GameObject bulletPrefab;
    public GameObject smokeEffect;
    public AudioClip explosionSound;

    public float MoveTime = 0.25f;
    public float explosionVolume = 1f;
    [Range(0, 1)]
    public float speedReductionPercentage = 0.2f;
    public int targetEnduranceDamage = 1;
    public int stunTurns = 2;

    protected override IEnumerator CastChain(AbilityContext context)
    {
        UpdatedCombatChallengeEntity caster = context.NewCaster;
        UpdatedCombatChallengeEntity target = context.NewGetTarget(0);
        Vector3 endPoint = target.transform.position;
        // UsedSoundEffects needs at least two entries: index 0 is the shot and index 1 the hit.
        SoundClip ShootSound = UsedSoundEffects[0];
        SoundClip HitSound = UsedSoundEffects[1];

        var riotGuard = caster as UpdatedCombatChallengeEntity_RiotGuardGun;
        if (riotGuard != null)
        {
            riotGuard.LookAtPoint(target.transform.position);
            StartCoroutine(riotGuard.PlayFireGunAnimation());

            // The shot fires 0.3 s into the 0.5 s fire animation, and the remaining 0.2 s passes
            // before the bullet appears, so the bullet leaves as the animation ends.
            const float animationTime = .5f;
            const float shootWaitTime = .3f;
            const float animationEndWaitTime = animationTime - shootWaitTime;

            yield return new WaitForSeconds(shootWaitTime);

            if (canisterExplosionPrefab != null)
            {
                GameObject shootEffect = (GameObject)Instantiate(canisterExplosionPrefab, Vector3.zero, Quaternion.identity);
                shootEffect.transform.parent = riotGuard.gunEndSocket.transform;
                shootEffect.transform.localEulerAngles = Vector3.zero;
                shootEffect.transform.localPosition = Vector3.zero;
                // The muzzle effect stays attached to the gun end and is removed after one second.
                Destroy(shootEffect, 1f);
            }
            SoundClip.TryPlaySoundClip(ShootSound);

            yield return new WaitForSeconds(animationEndWaitTime);

            if (bulletPrefab != null)
            {
                GameObject bullet = (GameObject)Instantiate(bulletPrefab, Vector3.zero, Quaternion.identity);
                bullet.transform.parent = riotGuard.gunEndSocket.transform;
                bullet.transform.localEulerAngles = Vector3.zero;
                bullet.transform.localPosition = Vector3.zero;
                Vector3 start = bullet.transform.position;
                bullet.transform.parent = null;
                bullet.transform.position = start;

                float movePercent = 0f;
                while (true)
                {
                    // Progress grows by deltaTime / MoveTime and is clamped at 1, so the last
                    // written position is endPoint raised by MovementCurve at 1.
                    movePercent += (Time.deltaTime * (1f / MoveTime));
                    if (movePercent >= 1f)
                    {
                        movePercent = 1f;
                    }
                    Vector3 wantedPos = Vector3.Lerp(start, endPoint, movePercent);
                    wantedPos.y += MovementCurve.Evaluate(movePercent);
                    bullet.transform.position = wantedPos;
                    if (!(movePercent < 1f))
                    {
                        break;
                    }
                    yield return new WaitForEndOfFrame();
                }
                if (smokeEffect != null)
                {
                    // With a smoke effect, the hit sound and bullet removal wait about 1.71 s in
                    // total, letting the smoke show first.
                    yield return new WaitForSeconds(.21f);

                    Destroy(Instantiate(smokeEffect, target.transform.position, Quaternion.identity), 4f);
                    yield return new WaitForSeconds(1.50f);
                }

                SoundClip.TryPlaySoundClip(HitSound);
                Destroy(bullet);
            }
        }

        InstancedMonoBehaviour<PlayerInventory>.Instance.GainSpirit(1);
        target.LoseEndurancePoint(targetEnduranceDamage, true);
        target.PlayDamageTakenAnimation(targetEnduranceDamage);
        // The buff receives the amount of speed to remove: with Speed 20 and the default 0.2 that
        // is 4.
        BaseBuff.ApplyBuff<FireRiotGunBuff>(target, context.NewCaster, target.EntityStats.Speed * speedReductionPercentage);
        
        // Endurance at zero or below turns the hit into a stun for stunTurns turns, labelled with
        // the text looked up for "Stunned" plus the count, e.g. "(2)"; otherwise red text shows
        // the endurance lost.
        if (target.EntityStats.CurrentEndurance <= 0)
        {
            InstancedMonoBehaviour<DamageTextHandler>.Instance.DisplayText(target, LocalizationData.GetData("Stunned") + " (" + stunTurns + ")", Color.green, 1f);
            target.UpdateStun(stunTurns, caster, true, target.transform.position);
            target.PlayIdleAnimation();
           
        }
        else
        {

            InstancedMonoBehaviour<DamageTextHandler>.Instance.DisplayText(target, "Endurance -" + targetEnduranceDamage, Color.red, 1f);
        }

        if (explosionSound != null)
        {
            InstancedMonoBehaviour<SoundManager>.Instance.GetManager("SPELL").PlayClip(explosionSound, SoundManager.EFFECT_SOUND * explosionVolume);
            yield return new WaitForSeconds(1f);
        }
        yield return null;
        Finish(context);
    }
}
