using System;
using System.Xml.Serialization;

[Serializable]
public class CombatChallengeEntityWeapon
{
    /// <summary>
    /// Stat value of the weapon's damage.
    /// </summary>
    public int WeaponDamage;    // Kind of Base Attack
}
