/*
 * Ability variant whose per-level table overrides cost, name and description. The level index
 * starts at 0 and is raised by UpgradeToNextLevel, which stops at the last entry. When there are
 * no levels, the base values are used.
 */
using System;
using UnityEngine;

[Serializable]
public class AbilityLevel
{
	public string name;

	public string description;

	public int spiritCost;

	public int unlockCost;
}

public abstract class AbilityWithLevels : Ability
{
	private int currentLevelIndex = 0;

	public abstract AbilityLevel[] Levels { get; }

	protected virtual int CurrentLevelIndex
	{
		get
		{
			return currentLevelIndex;
		}
		// Out-of-range values are ignored, so the index keeps its previous level.
		set
		{
			if (Levels != null && value < Levels.Length && value >= 0)
			{
				currentLevelIndex = value;
			}
		}
	}

	/// <summary>
	/// Only the getter is overridden. Setting SpiritCost still writes the base field, which this
	/// getter ignores while levels exist.
	/// </summary>
	public override int SpiritCost
	{
		get
		{
			if (Levels != null && Levels.Length > 0 && CurrentLevelIndex < Levels.Length)
			{
				return Levels[CurrentLevelIndex].spiritCost;
			}
			return base.SpiritCost;
		}
	}

	public override string SpellName
	{
		get
		{
			if (Levels != null && Levels.Length > 0 && CurrentLevelIndex < Levels.Length)
			{
				// The first level shows its bare name; index 1 gives "name 2", index 2 gives "name
				// 3".
				return Levels[CurrentLevelIndex].name + ((CurrentLevelIndex > 0) ? (" " + (CurrentLevelIndex + 1).ToString()) : string.Empty);
			}
			return LocalizedName;
		}
	}

	public override string Description
	{
		get
		{
			if (Levels != null && Levels.Length > 0 && CurrentLevelIndex < Levels.Length)
			{
				return Levels[CurrentLevelIndex].description;
			}
			return base.Description;
		}
	}

	/// <summary>
	/// Writes the field directly. With an empty table the bound is -1, so nothing changes.
	/// </summary>
	public void UpgradeToNextLevel()
	{
		if (currentLevelIndex < Levels.Length - 1)
		{
			currentLevelIndex++;
		}
	}
}
