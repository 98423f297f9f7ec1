/*
 * Carries one cast's state: spell id, caster, the targets gathered so far and turn flags. Targets
 * arrive through AddNewTarget, which an optional validator can veto, until NewIsFinished reports
 * enough. Execute then looks the spell up in AbilityData and passes this context to its Cast.
 * AbilityContextSorter orders pending contexts: silence first, then defend- and shield-like
 * spells, then turn-sequence effects, then the faster caster.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class AbilityContext {
	public bool EffectsTurnSequence;
	public bool SkipTurn;
	public bool UsesTurn = true;
	public Vector3 OriginPoint;

	/// <summary>
	/// Protected, but NewAllTargets hands out this same list, so changes made through it show up
	/// here.
	/// </summary>
	protected List<UpdatedCombatChallengeEntity> NewTargets = new List<UpdatedCombatChallengeEntity>();
	public UpdatedCombatChallengeEntity NewCaster;
	public List<Action> OnFinished = new List<Action>();
	public Dictionary<string, object> Data = new Dictionary<string, object>();

	public Func<AbilityContext, UpdatedCombatChallengeEntity, bool> NewTargetValidator;

	public AbilityContext(string spellId, UpdatedCombatChallengeEntity caster, int targetCount) : 
	this(spellId, caster, targetCount, false) {}

	public AbilityContext (string spellId, UpdatedCombatChallengeEntity caster, int targetCount, bool effectsTurnSequence)
	{
		SpellId = spellId;
		TargetCount = targetCount;
		NewCaster = caster;
		EffectsTurnSequence = effectsTurnSequence;
	}

	public string SpellId { get; set; }

	public virtual int TargetCount { get; set; }

	public UpdatedCombatChallenge Challenge { get; set; }

	public bool IsSignatureSkill { get; set; }

	public virtual bool NewIsFinished
	{
		get
		{
			// True when no targets are needed or at least TargetCount have been added. With
			// TargetCount 2, one target gives false and two or more give true.
			return this.TargetCount == 0 || this.NewTargets != null && !(this.NewTargets.Count < this.TargetCount);
		}
	}

	public virtual TargetingType GetTargetingType
	{
		get
		{
			return InstancedMonoBehaviour<AbilityData>.Instance.GetAbility(this.SpellId).TargetingType;
		}
	}

	public void AddNewTarget(UpdatedCombatChallengeEntity combatChallengeEntity)
	{
		// A rejected candidate is dropped without notice. With no validator, every candidate is
		// added, duplicates included.
		if (NewTargetValidator != null && !NewTargetValidator(this, combatChallengeEntity)) return;
		this.NewTargets.Add(combatChallengeEntity);
	}
	public void Execute(Action<AbilityContext> onFinished = null)
	{
		Ability a = InstancedMonoBehaviour<AbilityData>.Instance.GetAbility(this.SpellId);
		a.Cast(this, onFinished);
	}


	public UpdatedCombatChallengeEntity NewGetTarget(int index)
	{
		// Clamps instead of failing: with three targets, index 5 gives the third and -1 gives the
		// first. An empty or null list gives null.
		if (NewTargets == null || NewTargets.Count == 0) return null;
		if (index >= NewTargets.Count) return NewTargets[NewTargets.Count-1];
		if (index <= 0) return NewTargets[0];
		return NewTargets[index];
	}
	public List<UpdatedCombatChallengeEntity> NewAllTargets()
	{
		return NewTargets;
	}

	
	public void ReplaceTarget(int index, UpdatedCombatChallengeEntity newTarget)
	{
		// Unlike NewGetTarget this does not clamp, so index must already lie within the list.
		NewTargets[index] = newTarget;
	}

	public override string ToString()
	{
		return string.Format("[Caster={10}, AbilityContext: SpellId={0}, TargetCount={1}, Challenge={2}, NewIsFinished={3}, GetTargetingType={4}, SpellId={5}, TargetCount={6}, Challenge={7}, NewIsFinished={8}, GetTargetingType={9}]", SpellId, TargetCount, Challenge, NewIsFinished, GetTargetingType, SpellId, TargetCount, Challenge, NewIsFinished, GetTargetingType, NewCaster.Name);
	}
}


public class AbilityContextSorter : IComparer<AbilityContext>
{
	public int Compare(AbilityContext x, AbilityContext y)
	{
		UpdatedCombatChallengeEntity a = x.NewCaster;
		UpdatedCombatChallengeEntity b = y.NewCaster;

		Ability firstAbilityFromContext = InstancedMonoBehaviour<AbilityData>.Instance.GetAbility(x.SpellId); 
		Ability secondAbilityFromContext = InstancedMonoBehaviour<AbilityData>.Instance.GetAbility(y.SpellId); 

		// If both are silence, ordering falls through to the later checks.
		if (firstAbilityFromContext.ID == "TLOB_SILENCE" && secondAbilityFromContext.ID != "TLOB_SILENCE") return -1;
		if (secondAbilityFromContext.ID == "TLOB_SILENCE" && firstAbilityFromContext.ID != "TLOB_SILENCE") return 1;
		
		// When the spells differ, a spell whose id equals defend or contains shield or
		// eggsack_insects, ignoring case, goes ahead of the other.
		if (x.SpellId != y.SpellId)
		{
			if (firstAbilityFromContext.ID.ToLower().Equals("defend") || firstAbilityFromContext.ID.ToLower().Contains("shield") || firstAbilityFromContext.ID.ToLower().Contains("eggsack_insects"))
			{
				return -1;
			}
			if (secondAbilityFromContext.ID.ToLower().Equals("defend") || secondAbilityFromContext.ID.ToLower().Contains("shield") || secondAbilityFromContext.ID.ToLower().Contains("eggsack_insects"))
			{
				return 1;
			}
		}

		
		// Reads the Ability's own flags, not this context's. When both spells leave the turn
		// unused, one that affects turn sequence goes first.
		if (!firstAbilityFromContext.UsesTurn && !secondAbilityFromContext.UsesTurn)
		{
			if (firstAbilityFromContext.effectsTurnSequence && !secondAbilityFromContext.effectsTurnSequence) return -1;
			if (secondAbilityFromContext.effectsTurnSequence && !firstAbilityFromContext.effectsTurnSequence) return 1;
		}
		
		// Last, the faster caster goes first: TotalSpeed 12 against 9 returns -1, so x sorts
		// earlier. Equal speeds return 0.
		if (a.EntityStats.TotalSpeed > b.EntityStats.TotalSpeed) return -1;
		if (x.NewCaster.EntityStats.TotalSpeed < y.NewCaster.EntityStats.TotalSpeed) return 1;
		return 0;
	}
}
