/*
 * Switches a combat entity between a surfaced and a buried form by rewriting its AI skill odds,
 * damage type, visible parts and animation names. Awake copies the DefaultCombatAI's configured
 * per-skill chances and overall skill chance as the NORMAL set and defines a fixed BURIED set.
 * SwitchState writes the chosen set back into the AI, so Awake must run first. Returning to NORMAL
 * also starts the dig-up coroutine, which plays the surfacing clip and then idle or death
 * depending on health.
 */
namespace SolnoVik.V3.Gameplay.CombatChallenge.EntityImplementations
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using UnityEngine;


    public class UpdatedCombatChallengeEntity_SharkSpider : UpdatedCombatChallengeEntity
    {
        public SharkSpiderState State;

        public GameObject sharkSpiderBody;
        public GameObject burriedParticules;
        public GameObject unBurriedParticles;

        /// <summary>
        /// The overall chance, per state, that the AI uses any skill. It is 0 while buried.
        /// </summary>
        private Dictionary<SharkSpiderState, float> skillChance = new Dictionary<SharkSpiderState, float>();

        /// <summary>
        /// Per-skill chances for each state, indexed in the same order as
        /// DefaultCombatAI.SkillData.
        /// </summary>
        private Dictionary<SharkSpiderState, List<float>> skillExecutionChances = new Dictionary<SharkSpiderState, List<float>>();

        private IEnumerator digUp()
        {
            if (unBurriedParticles != null)
            {
                // The spawned burst is destroyed after 1.5 s, but the burrow-up clip starts after
                // only 0.3 s, so the two overlap.
                GameObject partOb = (GameObject)Instantiate(unBurriedParticles, gameObject.transform.position, Quaternion.identity);
                
                DestroyObject(partOb, 1.5f);
                yield return new WaitForSeconds(0.3f);
            }

            PlayAnimation("Burrow up to idle", false, 0f, false);
            Debug.Log("Shark Spider Burrow up to idle");
            // Waiting for the full clip means health is checked only after surfacing. If the
            // entity died in the meantime, it goes straight to death.
            yield return new WaitForSeconds(Animation["Burrow up to idle"].length);
            if (Health > 0)
            {
                PlayAnimation("idle", false, 0f, false);
            }
            else
            {
                PlayAnimation("death", false, 0f, false);
            }
        }
       
        private void Awake()
        {
            this.skillExecutionChances.Add(SharkSpiderState.NORMAL, new List<float>());
            foreach (var entry in this.GetComponent<DefaultCombatAI>().SkillData)
            {
                // The values are copied once at Awake, so returning to NORMAL restores these
                // values over any later change to the chances.
                this.skillExecutionChances[SharkSpiderState.NORMAL].Add(entry.ChanceToUse);
            }

            // While buried, only the second SkillData entry can be chosen. SwitchState indexes
            // this list by SkillData position, so SkillData must hold at most three entries.
            this.skillExecutionChances.Add(SharkSpiderState.BURIED, new List<float>() { 0f, 1f, 0f });

            this.skillChance.Add(SharkSpiderState.NORMAL, this.GetComponent<DefaultCombatAI>().SkillChance);
            this.skillChance.Add(SharkSpiderState.BURIED, 0f);
        }

        public bool IsBuried()
        {
            return this.State == SharkSpiderState.BURIED;
        }

        public void SwitchState(SharkSpiderState s)
        {
            this.State = s;
            var ai = this.GetComponent<DefaultCombatAI>();
            // Writes by index, so each state's list must be at least as long as SkillData.
            for (int i = 0; i < ai.SkillData.Count;i++)
            {
                ai.SkillData[i].ChanceToUse = this.skillExecutionChances[s][i];
            }
            ai.SkillChance = this.skillChance[s];
            switch (s)
            {
                case SharkSpiderState.NORMAL:
                    // Started before the animation names below change. The coroutine names its
                    // clips directly, so it does not depend on them.
                    this.StartCoroutine(digUp());
                    this.BaseAttackDamageType = DamageType.NORMAL;
                    if (this.burriedParticules != null)
                    {
                        this.burriedParticules.SetActive(false);
                    }
                    this.sharkSpiderBody.SetActive(true);
                    this.FeetSocket.SetActive(true);
                    this.AnimationData.Idle = "idle";
                    this.AnimationData.Run = "walk";
                    this.AnimationData.Attack1 = "attack";
                    this.AnimationData.Withdraw = "in air cycle";
                    this.AnimationData.WithdrawToIdle = "land";
                    this.AnimationData.IdleCritical = "critical idle";
                    this.AnimationData.Stunned = "stunned";
                    this.AnimationData.Stunning = "getting hit";
                    this.AnimationData.LightHit = "getting hit";
                    this.AnimationData.NormalHit = "getting hit";
                    this.AnimationData.HeavyHit = "getting hit";
                    this.AnimationData.BeingStunned = "critical idle";
                    break;

                case SharkSpiderState.BURIED:
                    // Buried attacks use the LIGHT damage type. The body and feet socket are
                    // hidden, and the buried particles are shown if assigned.
                    this.BaseAttackDamageType = DamageType.LIGHT;
                    this.sharkSpiderBody.SetActive(false);
                    this.FeetSocket.SetActive(false);
                    if (this.burriedParticules != null)
                    {
                        this.burriedParticules.SetActive(true);
                    }
                    this.AnimationData.Idle = "Burrow Cycle";
                    this.AnimationData.Run = "Burrow forward cycle";
                    this.AnimationData.Attack1 = "Burrow attack";
                    this.AnimationData.Withdraw = "Burrow back cycle";
                    this.AnimationData.WithdrawToIdle = "Burrow back to cycle";
                    this.AnimationData.IdleCritical = "Burrow Cycle";
                    this.AnimationData.Stunned = "Burrow cycle";
                    this.AnimationData.Stunning = "Burrow back to cycle";
                    this.AnimationData.LightHit = "Burrow back to cycle";
                    this.AnimationData.NormalHit = "Burrow back to cycle";
                    this.AnimationData.HeavyHit = "Burrow back to cycle";
                    this.AnimationData.BeingStunned = "Burrow back to cycle";
                    break;
                default:
                    throw new ArgumentOutOfRangeException("s");
            }
        }
    }
}
