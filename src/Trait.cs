using System;
using System.Collections.Generic;

/// <summary>
/// A character trait and its points. The order of TraitType matters: UpdatedCombatChallenge.GetHighestTrait
/// counts abilities per trait in an array of 10 indexed by the value, with NONE (8) as its baseline.
/// </summary>
[Serializable]
public class Trait
{
	public enum TraitType
	{
		WARRIOR,
		PACIFIST,
		CARETAKER,
		SORCERER,
		DANCER,
		AMAZON,
		HUMAN,
		MONSTER,
		NONE,
		EFFICIENT,
		ECOLOGICAL
	}

	/// <summary>
	/// Sprite name of each trait's icon, "icon_trait_" and the trait's name in lower case; NONE has none.
	/// </summary>
	public static readonly Dictionary<TraitType, string> PortraitIcons = BuildPortraitIcons();

	public TraitType traitName;

	public int traitValue;

	public Trait()
	{
	}

	private static Dictionary<TraitType, string> BuildPortraitIcons()
	{
		Dictionary<TraitType, string> icons = new Dictionary<TraitType, string>();
		foreach (TraitType type in Enum.GetValues(typeof(TraitType)))
		{
			if (type != TraitType.NONE)
			{
				icons.Add(type, "icon_trait_" + type.ToString().ToLowerInvariant());
			}
		}
		return icons;
	}

	public void AddToValue(int amount)
	{
		traitValue += amount;
	}

	/// <summary>
	/// The icon's sprite name, or an empty string for a trait without an icon.
	/// </summary>
	public string PortraitString
	{
		get
		{
			string sprite;
			return PortraitIcons.TryGetValue(traitName, out sprite) ? sprite : string.Empty;
		}
	}

	public string LocalizedName()
	{
		return LocalizationData.GetIndexData("Trait_" + traitName, 0);
	}

	/// <summary>
	/// Writes name and value as "NAME:value", e.g. "WARRIOR:3".
	/// </summary>
	public static string Serialize(Trait trait)
	{
		return trait.traitName + ":" + trait.traitValue;
	}

	public static Trait Deserialize(string data)
	{
		string[] parts = data.Split(':');
		Trait trait = new Trait();
		trait.traitName = (TraitType)Enum.Parse(typeof(TraitType), parts[0]);
		trait.traitValue = int.Parse(parts[1]);
		return trait;
	}
}
