using System;
using System.Xml.Serialization;

[Serializable]
public class CombatChallengeEntityStats
{
    public int Strength;                                        // Stat value of total strength before equipment or potions
    public int Defense;                                         // Stat value of total defense before equipment or potions
    public int Speed;                                           // Stat value of total speed before equipment or potions
    public int Intellect;                                       // Stat value of total intellect before equipment or potions
    public float BaseCritChance;                                // Stat value of critical strike chance
    public float BaseEvadeChance;                               // Stat value of evade chance
    public int Resistance;                                      // Stat value of resistance

    public int StrengthBonusFromEquipment;
    public int DefenseBonusFromEquipment;
    public int SpeedBonusFromEquipment;
    public int IntellectBonusFromEquipment;

    public int StrengthBonusFromWeapon;
    public int DefenseBonusFromWeapon;
    public int SpeedBonusFromWeapon;
    public int IntellectBonusFromWeapon;

    public float CriticalStrikeChanceBonusFromEquipment;		// Stat value of critical strike chance from equipment
    public float EvadeChanceBonusFromEquipment;					// Stat value of evade chance from equipment

    [XmlIgnore] public int Endurance
    { get { return Resistance/5; } private set { Endurance = value; } }

    [XmlIgnore] public int TotalStrength
    { get { return Strength + StrengthBonusFromEquipment + StrengthBonusFromWeapon; } }

    [XmlIgnore] public int TotalDefense
    { get { return Defense * 3 + DefenseBonusFromEquipment + DefenseBonusFromWeapon; } }

    [XmlIgnore] public int TotalSpeed
    { get { return Speed + SpeedBonusFromEquipment + SpeedBonusFromWeapon; } }

    [XmlIgnore] public int TotalIntellect
    { get { return Intellect + IntellectBonusFromEquipment + IntellectBonusFromWeapon; } }
    
    #region HomeMenu
    /// <summary>
    /// Menu totals leave out weapon bonuses and use Defense without the triple weight, so they
    /// differ from the combat totals.
    /// </summary>
    [XmlIgnore] public int TotalStatMenuStrength
	{ get { return Strength + StrengthBonusFromEquipment; } }

    [XmlIgnore] public int TotalStatMenuDefense
    { get { return Defense + DefenseBonusFromEquipment; } }

    [XmlIgnore] public int TotalStatMenuSpeed
    { get { return Speed + SpeedBonusFromEquipment; } }

    [XmlIgnore] public int TotalStatMenuIntellect
    { get { return Intellect + IntellectBonusFromEquipment; } }
    #endregion

    [XmlIgnore] public float TotalCritChance
    { get { return BaseCritChance + CriticalStrikeChanceBonusFromEquipment; } }

    [XmlIgnore] public float TotalEvadeChance
    { get { return BaseEvadeChance + EvadeChanceBonusFromEquipment; } }

    /// <summary>
    /// Only the base stats are overwritten; equipment, weapon, crit and evade fields are kept.
    /// </summary>
    public void GetBaseDataFromLevel(PlayerCharacterData.PCData data)
    {
        Strength = data.StrengthAtLevel;
        Defense = data.DefenseAtLevel;
        Speed = data.SpeedAtLevel;
        Intellect = data.IntelligenceAtLevel;
        Resistance = data.ResistanceAtLevel;
    }

}
