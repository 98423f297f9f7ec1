/*
 * Holds one party member's progression: level, XP, hitpoints, traits, abilities and equipment.
 * Level-dependent values come from the PlayerCharacterData row for the current Level, and LevelUp
 * applies them and refills hitpoints. Awake applies StartingLevel. LoadLevelData can later
 * overwrite that from P31Prefs keys prefixed with Name and an underscore, which SaveLevelData
 * writes. Party membership flips when ComicInputHandler reports a move to the matching waypoint.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PlayerCharacter : MonoBehaviour
{
	public string signatureAbilityId = string.Empty;

	public List<string> AdditionalAbilities = new List<string>();

	public CombatChallengeEntityStats CombatChallengeData;

	public string MenuPortrait = string.Empty;

	public int Hitpoints;

	public int Level;

	public int MaxHitpoints;

	public string Name;

	public string Description;

	public bool IsNotInParty;

	public int StartingLevel = 1;

	public EquipmentSlot WeaponSlotType = EquipmentSlot.JITTE;

	public CharacterEquipment Equipment = new CharacterEquipment();

	public List<Trait> Traits;

	/// <summary>
	/// GiveXP stops at this level and drops any remaining XP.
	/// </summary>
	public static readonly int MAX_CHARACTER_LEVEL = 30;

	private int currentXp;

	public ComicWaypoint AddToPartyAtWaypoint;

	public ComicWaypoint RemoveFromPartyAtWaypoint;

	private void CheckActivationRequirements(ComicWaypoint waypoint)
	{
		// Each waypoint field is cleared once matched, so it fires once. If both fields hold the
		// same waypoint, the add runs first and the remove second, leaving the character out of
		// the party.
		if (waypoint == AddToPartyAtWaypoint)
		{
			AddToPartyAtWaypoint = null;
			IsNotInParty = false;
		}
		if (waypoint == RemoveFromPartyAtWaypoint)
		{
			RemoveFromPartyAtWaypoint = null;
			IsNotInParty = true;
		}
	}

	public void Start()
	{
		// Without a ComicInputHandler in the scene, waypoints never change party membership.
		if (InstancedMonoBehaviour<ComicInputHandler>.Instance != null)
		{
			InstancedMonoBehaviour<ComicInputHandler>.Instance.MovingToWaypoint += CheckActivationRequirements;
		}
	}

	public int CurrentXp
	{
		get
		{
			return currentXp;
		}
		private set
		{
			// One set causes at most one level up, judged against the old level's requirement.
			// With requirement 100 and value 250, currentXp becomes 150 and Level rises by one,
			// even if 150 exceeds the next requirement.
			if (value >= XPRequiredForLevelUp)
			{
				currentXp = value - XPRequiredForLevelUp;
				LevelUp(Level + 1);
				Debug.Log(Name + " Level up to " + Level + " new percent: " + ExperiencePercent);
			}
			else
			{
				currentXp = value;
			}
		}
	}

	/// <summary>
	/// Returns the number of levels gained. Each pass adds only as much XP as the bar still needs,
	/// so leftover XP rolls toward the next level. With requirement 100, currentXp 80 and amount
	/// 50: 20 fills the bar, the level rises, and the other 30 counts toward the new level. Zero or
	/// negative amounts change nothing.
	/// </summary>
	public int GiveXP(int amount)
	{
		int levelUps = 0;
		int remaining = amount;
		while (remaining > 0)
		{
			int needed = XPRequiredForLevelUp - currentXp;
			int gained = Mathf.Min(remaining, needed);
			remaining -= gained;
			currentXp += gained;
			// A bar still below full means remaining was smaller than needed and is now 0, so the
			// loop ends.
			if (ExperiencePercent < 1f)
			{
				continue;
			}
			levelUps++;
			currentXp = 0;
			LevelUp(Level + 1);
			if (Level == MAX_CHARACTER_LEVEL)
			{
				remaining = 0;
				break;
			}
		}
		return levelUps;
	}

	public int XPRequiredForLevelUp
	{
		get
		{
			// Reads the table row for the current Level, so the value changes as soon as Level
			// does.
			return PlayerCharacterData.GetDataForCurrentLevel(this).XPRequiredForNext;
		}
	}

	public float ExperiencePercent
	{
		get
		{
			// For example, 30 XP out of 120 required gives 0.25.
			return (float)currentXp / (float)XPRequiredForLevelUp;
		}
	}

	public static PlayerCharacter Nate
	{
		get
		{
			return InstancedMonoBehaviour<PlayerTeam>.Instance.Nate;
		}
	}

	public static PlayerCharacter Tlob
	{
		get
		{
			return InstancedMonoBehaviour<PlayerTeam>.Instance.Tlob;
		}
	}

	public static PlayerCharacter Mya
	{
		get
		{
			return InstancedMonoBehaviour<PlayerTeam>.Instance.Mya;
		}
	}

	public static PlayerCharacter Ixvanix
	{
		get
		{
			return InstancedMonoBehaviour<PlayerTeam>.Instance.Ixvanix;
		}
	}

	private void Awake()
	{
		// The owner is set before LevelUp applies the starting level's stats.
		Equipment.SetOwner(this);
		LevelUp(StartingLevel);
		Debug.Log(Name + " experience percent : " + ExperiencePercent);
	}

	/// <summary>
	/// Changes the first trait of that type. A missing type is created with amount as its starting
	/// points.
	/// </summary>
	public void AddPointToTrait(Trait.TraitType type, int amount)
	{
		Trait trait = Traits.Find((Trait x) => x.traitName == type);
		if (trait != null)
		{
			trait.AddToValue(amount);
			return;
		}
		Debug.LogError("Did not find the wanted trait, creating it");
		Trait newTrait = new Trait();
		newTrait.traitName = type;
		newTrait.AddToValue(amount);
		Traits.Add(newTrait);
	}

	public int GetTraitPoints(Trait.TraitType type)
	{
		Trait trait = Traits.Find((Trait x) => x.traitName == type);
		if (trait != null)
		{
			return trait.traitValue;
		}
		return 0;
	}

	/// <summary>
	/// Can jump to any level, not only the next. Level is assigned first because the table lookup
	/// reads it. If no row exists, the old level is restored and nothing else changes; otherwise
	/// hitpoints refill to the new maximum.
	/// </summary>
	public void LevelUp(int newLevel)
	{
		int level = Level;
		Level = newLevel;
		PlayerCharacterData.PCData dataForCurrentLevel = PlayerCharacterData.GetDataForCurrentLevel(this);
		if (dataForCurrentLevel == null)
		{
			Level = level;
			Debug.Log("reached max level");
			return;
		}
		MaxHitpoints = dataForCurrentLevel.MaxHealth;
		Hitpoints = MaxHitpoints;
		CombatChallengeData.GetBaseDataFromLevel(dataForCurrentLevel);
	}

	public void AddAdditionalSkill(string skillID)
	{
		// Empty IDs are ignored, and an ID already listed is not added again.
		if (!(skillID == string.Empty))
		{
			if (AdditionalAbilities == null)
			{
				AdditionalAbilities = new List<string>();
			}
			if (!AdditionalAbilities.Contains(skillID))
			{
				AdditionalAbilities.Add(skillID);
			}
		}
	}

	public void SetSignatureSkill(string skillID)
	{
		if (!(skillID == string.Empty))
		{
			// With no additional abilities, a "BLANK_ABILITY" entry is added. Otherwise the new
			// signature is removed from the additional list so it is not held twice.
			if (AdditionalAbilities == null || AdditionalAbilities.Count == 0)
			{
				AddAdditionalSkill("BLANK_ABILITY");
			}
			else if (AdditionalAbilities.Contains(skillID))
			{
				AdditionalAbilities.Remove(skillID);
			}
			signatureAbilityId = skillID;
		}
	}

	public void SaveLevelData()
	{
		// A character named "Mya" writes "Mya_Level", "Mya_CurrentXP", "Mya_Trait_0" onward,
		// "Mya_Abilities" and "Mya_equipment".
		string prefix = Name + "_";
		P31Prefs.setInt(prefix + "Level", Level);
		P31Prefs.setInt(prefix + "CurrentXP", currentXp);
		P31Prefs.setInt(prefix + "TraitCount", Traits.Count);
		for (int i = 0; i < Traits.Count; i++)
		{
			string serializedTrait = Trait.Serialize(Traits[i]);
			P31Prefs.setString(prefix + "Trait_" + i, serializedTrait);
		}
		string[] value = AdditionalAbilities.ToArray();
		P31Prefs.setStringArray(prefix + "Abilities", value);
		P31Prefs.setString(prefix + "SignatureAbility", signatureAbilityId);
		SaveEquipmentData(prefix);
	}

	public void SaveEquipmentData()
	{
		string prefix = Name + "_";
		SaveEquipmentData(prefix);
	}

	public void SaveEquipmentData(string prefix)
	{
		if (Debug.isDebugBuild)
		{
			Debug.Log(Name + " saving equipped items: ");
		}
		Hashtable hashtable = new Hashtable();
		// An empty slot is stored as UID 0.
		hashtable.Add("weapon", (Equipment.Weapon == null) ? 0 : Equipment.Weapon.UID);
		hashtable.Add("armor", (Equipment.Armor == null) ? 0 : Equipment.Armor.UID);
		hashtable.Add("helmet", (Equipment.Helmet == null) ? 0 : Equipment.Helmet.UID);
		hashtable.Add("acc0", (Equipment.Accessory0 == null) ? 0 : Equipment.Accessory0.UID);
		hashtable.Add("acc1", (Equipment.Accessory1 == null) ? 0 : Equipment.Accessory1.UID);
		hashtable.Add("acc2", (Equipment.Accessory2 == null) ? 0 : Equipment.Accessory2.UID);
		P31Prefs.setDictionary(prefix + "equipment", hashtable);
	}

	public void LoadEquipmentData(string prefix)
	{
		// Without saved equipment, the current equipment is kept.
		if (P31Prefs.hasKey(prefix + "equipment"))
		{
			IDictionary dictionary = P31Prefs.getDictionary(prefix + "equipment");
			Equipment.InitializeFromLoadedData(dictionary);
		}
	}

	/// <summary>
	/// Does nothing unless a saved level exists. Loaded trait points replace the values of traits already present,
	/// and abilities merge without duplicates.
	/// </summary>
	public void LoadLevelData()
	{
		Debug.Log("Loading " + Name);
		string prefix = Name + "_";
		if (!P31Prefs.hasKey(prefix + "Level"))
		{
			Debug.Log("No character data available for: " + Name);
			return;
		}
		// Falls back to the current values if these keys are missing.
		int loadedLevel = P31Prefs.getInt(prefix + "Level", Level);
		int loadedXp = P31Prefs.getInt(prefix + "CurrentXP", currentXp);
		Debug.Log("Level load : " + loadedLevel);
		Debug.Log("current xp load : " + currentXp);
		int traitCount = P31Prefs.getInt(prefix + "TraitCount");
		Debug.Log("Trait Count: " + traitCount);
		for (int i = 0; i < traitCount; i++)
		{
			string traitString = P31Prefs.getString(prefix + "Trait_" + i);
			Debug.Log("Trait Load: " + traitString);
			AddTraitByTraitString(traitString);
		}
		string[] stringArray = P31Prefs.GetStringArray(prefix + "Abilities");
		string[] array = stringArray;
		foreach (string item in array)
		{
			if (!AdditionalAbilities.Contains(item))
			{
				AdditionalAbilities.Add(item);
			}
		}
		string signatureAbility = P31Prefs.getString(prefix + "SignatureAbility");
		// Runs after the abilities merge, so the signature is taken out of the merged list.
		SetSignatureSkill(signatureAbility);
		// Assigned directly rather than through LevelUp, so the stats below are refreshed from the
		// table here, with hitpoints refilled.
		Level = loadedLevel;
		currentXp = loadedXp;
		LoadEquipmentData(prefix);
		PlayerCharacterData.PCData dataForCurrentLevel = PlayerCharacterData.GetDataForCurrentLevel(this);
		MaxHitpoints = dataForCurrentLevel.MaxHealth;
		Hitpoints = MaxHitpoints;
		CombatChallengeData.GetBaseDataFromLevel(dataForCurrentLevel);
	}

	private void AddTraitByTraitString(string trait)
	{
		Trait loadedTrait = Trait.Deserialize(trait);
		// Passes the difference so the trait ends at the saved value. An existing 3 with a saved 5
		// adds 2, and an absent trait counts as 0 and gets all 5.
		AddPointToTrait(loadedTrait.traitName, loadedTrait.traitValue - GetTraitPoints(loadedTrait.traitName));
	}

	/// <summary>
	/// Share of the total trait points held by trait i: values 2, 3 and 5 with i = 1 give 0.3.
	/// Returns 0 when there are no traits or the total is not positive.
	/// </summary>
	public float GetTraitPercent(int i)
	{
		if (Traits.Count <= 0)
		{
			return 0f;
		}
		float total = 0f;
		foreach (Trait trait in Traits)
		{
			total += (float)trait.traitValue;
		}
		if (total <= 0f)
		{
			return 0f;
		}
		Trait selectedTrait = Traits[i];
		return (float)selectedTrait.traitValue / total;
	}

	/// <summary>
	/// The same share for a trait passed in, divided by the list's total whether or not the trait
	/// is in the list.
	/// </summary>
	public float GetTraitPercent(Trait t)
	{
		if (Traits.Count <= 0)
		{
			return 0f;
		}
		float total = 0f;
		foreach (Trait trait in Traits)
		{
			total += (float)trait.traitValue;
		}
		if (total <= 0f)
		{
			return 0f;
		}
		return (float)t.traitValue / total;
	}

	public float GetTraitPercentFromIndex(int i)
	{
		// Indexes at or past the count return 0. After this check, i holds the trait's value, not
		// the index.
		if (i >= Traits.Count)
		{
			return 0f;
		}
		i = Traits[i].traitValue;
		if (Traits.Count <= 0)
		{
			return 0f;
		}
		float total = 0f;
		foreach (Trait trait in Traits)
		{
			total += (float)trait.traitValue;
		}
		if (total <= 0f)
		{
			return 0f;
		}
		return (float)i / total;
	}

	public override string ToString()
	{
		return "PlayerCharacter: name=" + Name + ", level=" + Level + ", hp/max=" + Hitpoints + "/" + MaxHitpoints;
	}
}
