/*
 * Gives a slime a swappable face by shifting the texture offset of one material on its face
 * renderer. It uses AttackOffset while attacking, StunnedOffset while stunned and IdleOffset
 * otherwise. The face is set before the base attack animation plays and is reset when the attack
 * finishes or a context-sensitive idle plays. Splitting plays the heavy-hit clip, and a CanSplit
 * flag is exposed.
 */
using System.Collections;
using UnityEngine;

namespace SolnoVik.V3.Gameplay.CombatChallenge.EntityImplementations
{
    public class UpdatedCombatChallengeEntity_Slime : UpdatedCombatChallengeEntity, ISplitAbility
    {
        public Vector2 IdleOffset = new Vector2(0, 0);

        public Vector2 AttackOffset = new Vector2(0, 0);

        public Vector2 StunnedOffset = new Vector2(0, 0);

        public Renderer Face;
        public int MaterialIndex = 0;

        public bool canSplit = true;

        public override string PlayAttackAnimation1(bool queue = false, float crossFade = DEFAULT_CROSSFADE)
        {
            // Renderer.materials gives this renderer its own material instances, so only this
            // slime changes. MaterialIndex must be within the renderer's material count.
            this.Face.materials[this.MaterialIndex].mainTextureOffset = this.AttackOffset;
            return base.PlayAttackAnimation1(queue, crossFade);
        }

        public override void AttackFinished()
        {
            this.DisplayIdleFace();
            base.AttackFinished();
        }

        private void DisplayIdleFace()
        {
            if (this.Stunned)
            {
                this.DisplayStunnedFace();
            }
            else
            {
                this.Face.materials[this.MaterialIndex].mainTextureOffset = this.IdleOffset;
            }
        }

        public override void PlayIdleAnimation(bool contextSensitive = true, bool queue = false, float crossFade = DEFAULT_CROSSFADE, bool randomStart = false, PlayMode mode = PlayMode.StopSameLayer, QueueMode queueMode = QueueMode.CompleteOthers)
        {
            // A non-context-sensitive idle leaves the face unchanged.
            if (contextSensitive)
            {
                if (this.Stunned)
                {
                    this.DisplayStunnedFace();
                }
                else
                {
                    this.DisplayIdleFace();
                }
            }
            base.PlayIdleAnimation(contextSensitive, queue, crossFade, randomStart, mode, queueMode);
        }

        private void DisplayStunnedFace()
        {
            this.Face.materials[this.MaterialIndex].mainTextureOffset = this.StunnedOffset;
        }

        public IEnumerator PlaySplitAnimation(AbilityContext context)
        {
            var anim = this.GetAnimation(this.AnimationData.GetHeavyHit());
            // Without a heavy-hit clip, the coroutine ends at once. With one, it waits a fixed 0.5
            // s rather than the clip's length.
            if (anim != null)
            {
                this.PlayAnimation(this.AnimationData.GetHeavyHit());

                yield return new WaitForSeconds(.5f);
            }
        }

        public bool CanSplit
        {
            get { return this.canSplit; }
            set { this.canSplit = value; }
        }
    }
}
