/*
 * Chooses an enemy's action each turn. It takes a special skill when one roll succeeds, else a
 * weighted regular skill on a second roll, else the owner's basic attack, which DEFEND may replace
 * when the owner was targeted. PrepareContext turns the ability into an AbilityContext and, unless
 * the ability's AI targeting returned true, adds one target from the opposing team, weighted by
 * each living entity's getAttackedProbability. ValidateAbility lets subclasses filter special
 * skills.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class DefaultCombatAI : CombatChallengeAI {
    [Range(0, 1)]
    public float ChanceToAttackNateOutsideOfTutorial = 0.75f;
    /// <summary>
    /// Each entry is weighted by ChanceToUse times 100, truncated to an integer; blank ids are
    /// dropped in Start.
    /// </summary>
    public List<AISkillData> SkillData;
    public List<AISkillData> SpecialSkillData;
    [Range(0, 1)]
    public float SkillChance = 0.1f;
    [Range(0, 1)]
    public float SpecialSkillChance = 0.1f;
    [Range(0, 1)]
    public float ChanceToSkipTurn = 0;
    public bool ForceAttackTlob = false;
    /// <summary>
    /// Cleared when a special skill is attempted and set again at the end of a normal turn, so
    /// through DoTurn a special never happens on two turns in a row. Example: turn 1 uses a special
    /// and clears the flag, turn 2 skips the special roll and sets it, and turn 3 may roll again.
    /// </summary>
    public bool canSelectSpecialAbility = true;
    private void Start() {
        // Overrides any inspector value, so Tlob is forced only if something sets this after
        // Start.
        ForceAttackTlob = false;
        CleanSkillLists();
    }

    public override AbilityContext DoTurn() {
        Ability ability;
        if (canSelectSpecialAbility && ExtRandom<bool>.Chance(SpecialSkillChance) && SpecialSkillData != null && SpecialSkillData.Count > 0) {
            ability = GetRandomSpecialAbility();
            canSelectSpecialAbility = false;
            if (ability != null) {
                return PrepareContext(ability);
            }
        }

        if (ExtRandom<bool>.Chance(SkillChance) && SkillData.Count > 0) {
            ability = GetRandomAbility();
            if (!ability.CanAICast(this.Owner)) {
                Debug.Log("Using default attack because " + ability.SpellName + " failed canCast");
                ability = this.Owner.AttackAblity;
            }
        }
        else {
            ability = this.Owner.AttackAblity;
        }
        // The targeted flag is cleared whether or not the DefendChance roll succeeds, so each
        // targeting gives one defend roll. A turn that returned a special skill above skips this
        // check.
        if (this.gameObject.GetComponent<UpdatedCombatChallengeEntity>().canDefend && this.gameObject.GetComponent<UpdatedCombatChallengeEntity>().getIsTargeted()) {
            Debug.Log("can try to defend!!");
            this.gameObject.GetComponent<UpdatedCombatChallengeEntity>().setIstargeted(false);
            if (ExtRandom<bool>.Chance(this.gameObject.GetComponent<UpdatedCombatChallengeEntity>().DefendChance)) {
                Debug.Log("will defend!");
                ability = InstancedMonoBehaviour<AbilityData>.Instance.GetAbility("DEFEND");
            }
        }
        canSelectSpecialAbility = true;
        return PrepareContext(ability);
    }

    protected virtual AbilityContext PrepareContext(Ability ability) {
        if (ability != null) {
            var context = ability.GetContext(Owner);
            context.Challenge = this.Owner.Challenge;
            var mustTargetTlob = ability.AddAITargets(context);
            // When AddAITargets returns true no target is added here; otherwise a target is added
            // only if TargetCount is positive.
            if (!mustTargetTlob) {
                if (context.TargetCount > 0) {
                    var target = GetValidTarget(this.ChanceToAttackNateOutsideOfTutorial);
                    Debug.Log(target);
                    // When no target is found, the turn is marked as skipped instead of returning
                    // an untargeted context.
                    if (target == null) {
                        context.SkipTurn = true;
                        return context;
                    }
                    context.AddNewTarget(target);
                }
            }

            return context;
        }
        return null;
    }

    protected virtual UpdatedCombatChallengeEntity GetValidTarget(float chanceToAttackNateOutsideOfTutorial) {
        var shouldAttackTlob = ExtRandom<bool>.Chance(ChanceToAttackNateOutsideOfTutorial);
        Debug.Log("Must target nate: " + shouldAttackTlob);
        // Tlob is returned only when ForceAttackTlob is set and Tlob exists and is alive;
        // otherwise the pick is the weighted random one.
        if (this.ForceAttackTlob && this.Challenge.Tlob && this.Challenge.Tlob.IsAlive) {
            return this.Challenge.Tlob;
        }

        return GetRandomPlayerEntity();
    }

    [System.Serializable]
    public class AISkillData {
        public string SkillId;
        public float ChanceToUse;
    }

    protected virtual Ability GetRandomAbility() {
        int[] chanceList = new int[SkillData.Count];
        for (int i = 0; i < chanceList.Length; i++) {
            chanceList[i] = (int)(SkillData[i].ChanceToUse * 100);
        }
        // Weights are ChanceToUse times 100 truncated, e.g. 0.25 gives 25 and 0.333 gives 33.
        var abilityName = ExtRandom<AISkillData>.WeightedChoice(SkillData, chanceList).SkillId;
        return InstancedMonoBehaviour<AbilityData>.Instance.GetAbility(abilityName);
    }

    protected virtual Ability GetRandomSpecialAbility() {
        var chanceList = new int[SpecialSkillData.Count];
        var totalValidAbilities = 0;
        for (int i = 0; i < chanceList.Length; i++) {
            if (ValidateAbility(SpecialSkillData[i].SkillId)) {
                chanceList[i] = (int)(SpecialSkillData[i].ChanceToUse * 100);
            }
            else {
                chanceList[i] = 0;
            }
            totalValidAbilities += chanceList[i];
        }
        // Invalid skills get weight 0. When every weight is 0, including ChanceToUse values below
        // 0.01 that truncate to 0, no special ability is returned.
        if (totalValidAbilities > 0) {
            var abilityName = ExtRandom<AISkillData>.WeightedChoice(SpecialSkillData, chanceList).SkillId;
            return InstancedMonoBehaviour<AbilityData>.Instance.GetAbility(abilityName);
        }
        return null;
    }

    protected virtual UpdatedCombatChallengeEntity GetRandomPlayerEntity() {

        // Targets the team opposite the owner's.
        var isPlayerTeam = !this.Owner.OnPlayerTeam;
        var list = this.Challenge.GetEntities(isPlayerTeam, true).ToList();

        if (this.Challenge == null) {
            Debug.LogError(this.name + " :@@@ Has a Null Challenge Object!!!!");
        }

        if (list == null || list.Count == 0) {
            Debug.LogError(this.name + " could not find any targets to select from!!!!");
        }

        var chanceList = new int[list.Count];
        for (int i = 0; i < list.Count; i++) {
            // Null or dead entries stay in the list with weight 0.
            if (list[i] != null && list[i].IsAlive) {
                chanceList[i] = (int)(list[i].getAttackedProbability * 100);
            }
            else {
                chanceList[i] = 0;
            }
        }

        // An empty list returns null, which PrepareContext turns into a skipped turn.
        if (list.Count == 0) {//was erroring out at null reference
            return null;
        }
        return ExtRandom<UpdatedCombatChallengeEntity>.WeightedChoice(list, chanceList);
    }

    protected virtual bool ValidateAbility(string abilityName) {
        return true;
    }

    /// <summary>
    /// Rebuilds both lists without entries whose SkillId is empty or whitespace only.
    /// </summary>
    private void CleanSkillLists() {
        if (this.SkillData != null && this.SkillData.Count > 0) {
            var temp = new List<AISkillData>();
            foreach (var item in this.SkillData) {
                if (item.SkillId.Trim() != string.Empty) {
                    temp.Add(item);
                }
            }
            this.SkillData = temp;
        }

        if (this.SpecialSkillData != null && this.SpecialSkillData.Count > 0) {
            var temp = new List<AISkillData>();
            foreach (var item in this.SpecialSkillData) {
                if (item.SkillId.Trim() != string.Empty) {
                    temp.Add(item);
                }
            }
            this.SpecialSkillData = temp;
        }
    }

}
