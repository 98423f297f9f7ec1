/*
 * Adapts a combat entity whose visuals live on an animated child. Turning, facing and hit
 * reactions act on that child's Animation transform instead of the root, and fall back to base
 * behavior when there is no Animation. LookAtPoint snaps the child and sets WantedForward,
 * LookAtPointSmooth only sets WantedForward, and Update turns the child toward it while the
 * challenge is started. Weapon heads are configured per weapon. The coroutines for the weapon,
 * run-over and all-weapons clips wait for each clip's length, so callers can chain them.
 */
using System;
using System.Collections;
using UnityEngine;

namespace SolnoVik.V3.Gameplay.CombatChallenge.EntityImplementations
{
    public class UpdatedCombatChallengeEntity_SwissDemolitionMachine : UpdatedCombatChallengeEntity
    {
        [Header("Swiss Demolition Machine Object References")]
        public SwissDemolitionMachineWeapon[] weaponHeads;

        public AnimationCurve movementCurve;

        [Header("Swiss Demolition Machine Special Animations")]
        public CombatEntityAnimationData runOverAnimation;
        public CombatEntityAnimationData attackWithAllWeaponsAnimation;

        public override void ReturnedFromAttack()
        {
            // Every attached buff is told that the owner returned, and base behavior is not
            // called. Facing the combat center happens only when animated.
            foreach (BaseBuff buff in GetComponents<BaseBuff>())
            {
                buff.OwnerReturnedFromAttack();
            }
            if(Animation!=null)
                LookAtPoint(Challenge.CombatCenterPosition);
        }

        public override void PlayDamageTakenAnimation(int damage)
        {
            if (Animation == null)
            {
                return;
            }
            base.PlayDamageTakenAnimation(damage);
        }

        public override void PlayDamageTakenAnimationAndTurnTowards(int damage, Vector3 turnTowards)
        {
            // Without an animated child there is no hit reaction to play.
            if (Animation == null)
            {
                return;
            }
            Animation.Stop();
            if (this.IsAlive)
            {
                // In this boss battle, bursts should play the heavy hit animation
                if (hitByBurst)
                {
                    // The burst and critical flags are cleared only when a heavy-hit clip exists.
                    // Without one, they stay set for the next hit.
                    if (Animation[AnimationData.GetHeavyHit()] != null)
                    {
                        Debug.Log("Damage : " + damage);
                        hitByBurst = false;
                        PlayAnimation(AnimationData.GetHeavyHit());
                        PlayIdleAnimation(true, true, .1f, true);
                        return;
                    }
                }

                // Heavy damage and critical hits should play the "Heavy Hit" animation
                if (damage >= (this.MaxHealth / 2) || criticalHit)
                {
                    // The threshold is half of MaxHealth. With MaxHealth 300, a hit of 150 or more
                    // plays the heavy hit.
                    if (Animation[AnimationData.GetHeavyHit()] != null)
                    {
                        criticalHit = false;
                        PlayAnimation(AnimationData.GetHeavyHit());
                        PlayIdleAnimation(true, true, .1f, true);
                        return;
                    }
                }

                // Lighter hits play the light-hit clip if it exists, then queue a
                // context-sensitive idle with a random start.
                if (GetAnimation(AnimationData.GetLightHit()) != null)
                {
                    this.PlayAnimation(AnimationData.GetLightHit());
                    this.PlayIdleAnimation(true, true, .1f, true);
                }
                else
                {
                    this.PlayIdleAnimation(true, true, .1f, true);
                }
            }
            else
            {
                // Play death animation
                this.PlayIdleAnimation(true, false, .1f);
            }
        }

        public override void LookAtPoint(Vector3 position)
        {
            if (Animation != null)
            {
                Vector3 forward = position - Animation.gameObject.transform.position;

                // Targets with a squared distance under 0.1 (about 0.32 units) are ignored, and
                // the current facing is kept.
                if (forward.sqrMagnitude < 0.1f)
                {
                    return;
                }

                // Zeroing y limits the turn to yaw.
                forward.y = 0;
                this.Animation.gameObject.transform.forward = forward.normalized;
                // WantedForward is stored as well, so Update does not turn the child back toward
                // an older direction.
                WantedForward = forward;
            }
            else
            {
                base.LookAtPoint(position);
            }
        }

        public override void LookAtPointSmooth(Vector3 position)
        {
            if (Animation != null)
            {
                Vector3 forward = position - Animation.gameObject.transform.position;

                if (forward.sqrMagnitude < 0.1f)
                {
                    return;
                }

                forward.y = 0;
                // Only the wanted direction changes. Update then moves the child's forward toward
                // it by up to 5 units of vector change per second.
                WantedForward = forward;
            }
            else
            {
                base.LookAtPointSmooth(position);
            }
        }


        protected override void Update()
        {
            // Rotates the animated gameobject's forward instead of the entity's forward
            if (Animation != null)
            {
                // No turning happens before the challenge starts or when there is no challenge,
                // and base.Update never runs for animated instances.
                if (this.Challenge != null && Challenge.IsStarted)
                {
                    Animation.gameObject.transform.forward = Vector3.MoveTowards(Animation.gameObject.transform.forward, WantedForward, Time.deltaTime * 5f);
                }
            }
            else
            {
                base.Update();
            }
        }

        #region Public Methods

        public IEnumerator DestroyWeapon(SwissDemolitionMachineWeapon weapon)
        {
            if (weapon.weaponHead != null)
            {
                weapon.weaponHead.SetActive(false);
            }

            // Destroyed is set even when the head object is missing, and the coroutine lasts one
            // frame.
            weapon.Destroyed = true;
            yield return null;
        }

        public IEnumerator PlayWeaponAttackAnimation(SwissDemolitionMachineWeapon weapon)
        {
            string anim = weapon.attackAnimation.AnimationName;
            if (anim != string.Empty)
            {
                // The length is read before playing, so the wait covers the whole clip. An empty
                // name only logs an error and yields one frame.
                float length = GetAnimationLength(anim);
                PlayAnimation(anim);
                yield return new WaitForSeconds(length);
            }
            else
            {
                Debug.LogError("Swiss Demolition attack animation not setup for weapon: " + weapon.name);
            }

            yield return null;
        }

        public IEnumerator PlayRunOverAnimation()
        {
            string anim = runOverAnimation.AnimationName;
            if (anim != string.Empty)
            {
                float length = GetAnimationLength(anim);
                PlayAnimation(anim);
                yield return new WaitForSeconds(length);
            }

            yield return null;
        }

        public IEnumerator PlayAttackWithAllWeaponsAnimation()
        {
            string anim = attackWithAllWeaponsAnimation.AnimationName;
            if (anim != null)
            {
                float length = GetAnimationLength(anim);
                PlayAnimation(anim);
                yield return new WaitForSeconds(length);
            }
            yield return null;
        }

        public SwissDemolitionMachineWeapon GetRandomWeapon()
        {
            if (weaponHeads != null && weaponHeads.Length > 0)
            {
                // Random.Range with ints excludes the upper bound, so any index from 0 to Length-1
                // can be returned, whether or not that weapon is Destroyed.
                int index = UnityEngine.Random.Range(0, weaponHeads.Length);
                return weaponHeads[index];
            }
            else
            {
                Debug.LogError("Swiss Demolition returning null weapons! Something is wrong!");
                return null;
            }
        }

        #endregion
    }

    /// <summary>
    /// Serializable, so each weapon's name, head object and attack clip are set in the inspector.
    /// The private destroyed flag is not serialized and starts false.
    /// </summary>
    [System.Serializable]
    public class SwissDemolitionMachineWeapon
    {
        public string name;
        public GameObject weaponHead;
        public CombatEntityAnimationData attackAnimation;

        private bool destroyed;

        public bool Destroyed { get { return destroyed; } set { destroyed = value; } }

    }
}
