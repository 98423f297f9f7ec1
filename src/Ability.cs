/*
 * Abstract base component for combat abilities. It holds each ability's cost, text, targeting
 * flags, target count and sounds, builds an AbilityContext for a caster and checks targets against
 * the context's targeting flags. Cast stores a completion callback and starts ShowCastSpellEffect.
 * That coroutine waits for the caster's cast effect, then starts the subclass CastChain.
 * Subclasses call Finish when done, which runs the context's cleanup actions and then the stored
 * callback.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Prilatix.SoundClip;

[Serializable]
public abstract class Ability : MonoBehaviour
{
	[SerializeField]
	private int spiritCost;

	public string IconName = "button_round_small";

	public string ID;

	public string spellName;

	public string description = string.Empty;

	public string DisabledIfHaveAbility;

	public bool OnlyIfAvailable;

	public Trait.TraitType TraitType = Trait.TraitType.NONE;

	[EnumFlags]
	public TargetingType TargetingType = TargetingType.FRIENDLY | TargetingType.ENEMY | TargetingType.ALIVE;

	public int TargetCount = 1;

	public bool UsesTurn = true;

	public bool effectsTurnSequence;

	/// <summary>
	/// Set by Cast and read by Finish. There is one slot per component, so a second Cast on the
	/// same instance before Finish replaces the earlier callback.
	/// </summary>
	private Action<AbilityContext> onFinished;

	public AbilityGroup Group;

	[Header("Sound effects")]
	public SoundClip[] UsedSoundEffects;

	public bool GiveTraitToNate;

	public bool GiveTraitToTlob;

	public bool GiveTraitToMya;

	public bool GiveTraitToIxvanix;

	public virtual string QTE_ID
	{
		get
		{
			return string.Empty;
		}
	}

	public string LocalizationIdentifier
	{
		get
		{
			// For example, an ID of "Heal" gives "Ability_Heal".
			return "Ability_" + ID;
		}
	}

	public string LocalizedName
	{
		get
		{
			// Entry 0 of the localization data for this identifier is used as the name.
			return (!(LocalizationIdentifier != string.Empty)) ? SpellName : LocalizationData.GetIndexData(LocalizationIdentifier, 0);
		}
	}

	public string LocalizedActionWheelName
	{
		get
		{
			// Joins entry 0 (name) and entry 1 (description) with ": ".
			return (!(LocalizationIdentifier != string.Empty)) ? (SpellName + ": " + Description) : (LocalizationData.GetIndexData(LocalizationIdentifier, 0) + ": " + LocalizationData.GetIndexData(LocalizationIdentifier, 1));
		}
	}

    public virtual int SpiritCost { get { return spiritCost; } set { spiritCost = value; } }

	public virtual string SpellName
	{
		get
		{
			return spellName;
		}
	}

	public virtual string Description
	{
		get
		{
			return description;
		}
	}

	protected abstract System.Collections.IEnumerator CastChain(AbilityContext context);

	/// <summary>
	/// Plays the clip only when the index is below the array length; otherwise it logs an error
	/// that names this GameObject.
	/// </summary>
	protected void TryPlaySoundEffect(int index = 0)
	{
		if (index < UsedSoundEffects.Length)
		{
			SoundClip.TryPlaySoundClip(UsedSoundEffects[index]);
		}
		else
		{
			Debug.LogError("Sound effect index out of range for ability: " + base.name);
		}
	}

	/// <summary>
	/// NewValidateTarget is virtual, so subclass overrides become the context's validator for
	/// targets picked later.
	/// </summary>
	public virtual AbilityContext GetContext(UpdatedCombatChallengeEntity caster)
	{
		AbilityContext context = new AbilityContext(ID, caster, TargetCount, effectsTurnSequence);
		context.UsesTurn = UsesTurn;
		context.NewTargetValidator = NewValidateTarget;
		return context;
	}

	/// <summary>
	/// Hides this ability when the caster's player-team character has DisabledIfHaveAbility among
	/// its AdditionalAbilities. When OnlyIfAvailable is set, it is hidden only while that other
	/// ability is itself available: the character has it but it is unavailable, so this one returns
	/// true. Casters that GetCharacter does not find are always available here.
	/// </summary>
	public virtual bool NewIsAvailable(UpdatedCombatChallengeEntity caster)
	{
		if (DisabledIfHaveAbility != string.Empty && (bool)InstancedMonoBehaviour<PlayerTeam>.Instance.GetCharacter(caster.Name))
		{
			List<string> additionalAbilities = InstancedMonoBehaviour<PlayerTeam>.Instance.GetCharacter(caster.Name).AdditionalAbilities;
			if (additionalAbilities.Contains(DisabledIfHaveAbility))
			{
				if (OnlyIfAvailable)
				{
					if (InstancedMonoBehaviour<AbilityData>.Instance.GetAbility(DisabledIfHaveAbility).NewIsAvailable(caster))
					{
						return false;
					}
					return true;
				}
				return false;
			}
		}
		return true;
	}

	public virtual bool CanAICast(UpdatedCombatChallengeEntity caster)
	{
		return true;
	}

	/// <summary>
	/// Reads the flags from the context, not this component's field. A target must pass every
	/// applicable check (dead or alive, self, friendly or enemy). So a self target also needs
	/// whichever of FRIENDLY or ENEMY IsFriendly puts it under.
	/// </summary>
	public virtual bool NewValidateTarget(AbilityContext context, UpdatedCombatChallengeEntity target)
	{
		if (!target.IsAlive && !LAHelpers.Contains(context.GetTargetingType, TargetingType.DEAD))
		{
			return false;
		}
		if (target.IsAlive && !LAHelpers.Contains(context.GetTargetingType, TargetingType.ALIVE))
		{
			return false;
		}
		if (context.NewCaster == target && !LAHelpers.Contains(context.GetTargetingType, TargetingType.SELF))
		{
			return false;
		}
		if (context.NewCaster.IsFriendly(target) && !LAHelpers.Contains(context.GetTargetingType, TargetingType.FRIENDLY))
		{
			return false;
		}
		if (!context.NewCaster.IsFriendly(target) && !LAHelpers.Contains(context.GetTargetingType, TargetingType.ENEMY))
		{
			return false;
		}
		return true;
	}

	public void Cast(AbilityContext context, Action<AbilityContext> onFinished)
	{
		this.onFinished = onFinished;
		StartCoroutine(ShowCastSpellEffect(context));
	}

	/// <summary>
	/// Cleanup actions run newest-first before the caster's callback, so state changed last, such
	/// as a swapped protector, is undone first.
	/// </summary>
	protected void Finish(AbilityContext context)
	{
		for (int i = context.OnFinished.Count - 1; i >= 0; i--)
		{
			context.OnFinished[i]();
		}
		if (onFinished != null)
		{
			onFinished(context);
		}
	}

	/// <summary>
	/// CastChain is started, not yielded, so this coroutine ends at once. Completion is signalled
	/// only when the chain calls Finish.
	/// </summary>
	protected virtual System.Collections.IEnumerator ShowCastSpellEffect(AbilityContext context)
	{
		UpdatedCombatChallengeEntity caster = context.NewCaster;
		if (caster is IAbilityCaster)
		{
			yield return StartCoroutine(((IAbilityCaster)caster).PlaySpellCastEffect(this));
		}
		yield return null;
		StartCoroutine(CastChain(context));
	}

	public virtual bool AddAITargets(AbilityContext context)
	{
		return false;
	}

	protected virtual void Start()
	{
	}
}
