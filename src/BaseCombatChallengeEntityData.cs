/*
 * Holds per-entity combat settings: AnimationData maps each combat action to the animation name to
 * play, taken from an assigned AnimationClip or from an editable string. EntityStats keeps base
 * and bonus attributes, endurance and chance values. It adds base and bonus fields into totals,
 * turns strength into outgoing damage with a floor of 1, and rolls crits and evasion with
 * UnityEngine.Random. LoadFromTeamMember fills the stats from a PlayerCharacter's combat data and
 * resets endurance and bonuses.
 */
using System;
using UnityEngine;

/// <summary>
/// Entity animation data settings.
/// </summary>
[System.Serializable]
public class AnimationData
{
    /// <summary>
    /// Chooses the source for every Get method below: when true, the name of the matching
    /// AnimationClip field is returned, otherwise the string field of the same action.
    /// </summary>
    public bool UseAnimClips;

    //AnimClips
    public AnimationClip AnimAttack1;
    public AnimationClip AnimAttack2;
    public AnimationClip AnimAttack3;
    public AnimationClip AnimAttack1ToIdle;
    public AnimationClip AnimAttack2ToIdle;
    public AnimationClip AnimAttack3ToIdle;
    public AnimationClip AnimIdle;
    public AnimationClip AnimIdleCritical;
    public AnimationClip AnimDeath;
    public AnimationClip AnimDefensiveStance;
    public AnimationClip AnimRun;
    public AnimationClip AnimStunned;
    public AnimationClip AnimBeingStunned;
    public AnimationClip AnimWithdraw;
    public AnimationClip AnimWithdrawToIdle;
    public AnimationClip AnimLightHit;
    public AnimationClip AnimNormalHit;
    public AnimationClip AnimHeavyHit;
    public AnimationClip AnimStunning;
    //AnimStrings
    public string Attack1 = "Attack1"; //BOOM!
    public float Attack1HitPercentage = 0.5f;
    public string AttackToIdle1 = "AttackToIdle1";
    public string Attack2 = "Attack2"; //SWORD SWING BABY
    public float Attack2HitPercentage = 0.5f;
    public string AttackToIdle2 = "AttackToIdle2";
    public string Attack3 = "Attack3"; //DOUBLE TROUBLE
    public float Attack3HitPercentage = 0.5f;
    public string AttackToIdle3 = "AttackToIdle3";
    public string Death = "Death";
    public string DefensiveStance = "DefensiveStance";
    public string Idle = "Idle";
    public string IdleCritical = "IdleCritical";
    public string Run = "Run";
    public string Stunned = "stunned";
    public string BeingStunned = "Being Stunned";
    public string Withdraw = "Withdraw";
    public string WithdrawToIdle = "WithdrawToIdle";
    public string LightHit = "LightHit";
    public string NormalHit = "NormalHit";
    public string HeavyHit = "HeavyHit";
    public string Stunning = "Stunning";

    public string GetAttack1()
    {
        // With UseAnimClips set, each getter reads the clip's name, so the matching clip field has
        // to be assigned.
        return UseAnimClips ? AnimAttack1.name : Attack1;
    }

    public string GetAttack2()
    {
        return UseAnimClips ? AnimAttack2.name : Attack2;
    }

    public string GetAttack3()
    {
        return UseAnimClips ? AnimAttack3.name : Attack3;
    }

    public string GetIdle()
    {
        return UseAnimClips ? AnimIdle.name : Idle;
    }

    public string GetIdleCritical()
    {
        return UseAnimClips ? AnimIdleCritical.name : IdleCritical;
    }

    public string GetDeath()
    {
        return UseAnimClips ? AnimDeath.name : Death;
    }

    public string GetRun()
    {
        return UseAnimClips ? AnimRun.name : Run;
    }

    public string GetStunned()
    {
        return UseAnimClips ? AnimStunned.name : Stunned;
    }

    public string GetDefensiveStance()
    {
        return UseAnimClips ? AnimDefensiveStance.name : DefensiveStance;
    }

    public string GetLightHit()
    {
        return UseAnimClips ? AnimLightHit.name : LightHit;
    }

    public string GetNormalHit()
    {
        return UseAnimClips ? AnimNormalHit.name : NormalHit;
    }

    public string GetHeavyHit()
    {
        return UseAnimClips ? AnimHeavyHit.name : HeavyHit;
    }

    public string GetWithdrawToIdle()
    {
        // Only this getter tolerates an unassigned clip: it returns null rather than reading a
        // name, so callers can receive null here.
        return UseAnimClips ? (AnimWithdrawToIdle == null ? null : AnimWithdrawToIdle.name) : WithdrawToIdle;
    }

    public string GetWithdraw()
    {
        return UseAnimClips ? AnimWithdraw.name : Withdraw;
    }

    public string GetStunning()
    {
        return UseAnimClips ? AnimStunning.name : Stunning;
    }

    public string GetBeingStunned()
    {
        return UseAnimClips ? AnimBeingStunned.name : BeingStunned;
    }

    public string GetAttackToIdle1()
    {
        return UseAnimClips ? AnimAttack1ToIdle.name : AttackToIdle1;
    }

    public string GetAttackToIdle2()
    {
        return UseAnimClips ? AnimAttack2ToIdle.name : AttackToIdle2;
    }

    public string GetAttackToIdle3()
    {
        return UseAnimClips ? AnimAttack3ToIdle.name : AttackToIdle3;
    }
}

/// <summary>
/// Chance fields are fractions from 0 to 1 compared against UnityEngine.Random.value. Each integer
/// attribute has a base value plus a Bonus field, and the Total properties add them together.
/// </summary>
[Serializable]
/// <summary>
/// Stuff that the entities can take with them into battle and what their starting level is.
/// </summary>
public class EntityStats
{
    public float CriticalStrikeChance = 0.05f;
    public float EvadeChance = 0.05f;

    public int Defense = 5;
    public int Intellect = 5;
    public int Speed = 5;
    public int Strength = 5;

    /// <summary>
    /// Endurance is the maximum and CurrentEndurance the remaining amount. LoseEndurance brings
    /// CurrentEndurance back into 0..Endurance only when it goes negative.
    /// </summary>
    public int Endurance = 2;
    public int CurrentEndurance = 2;

    public int BonusDefense;
    public int BonusIntellect;
    public int BonusSpeed;
    public int BonusStrength;

    /// <summary>
    /// A fraction, not a percent, subtracted from outgoing damage in DamageFormula: 0.25 removes a
    /// quarter.
    /// </summary>
    private float damageReductionPercentage;

    public int RushSpeed;
    public int DazeSpeed;

    public int TotalDefense => Defense + BonusDefense;
    public int TotalIntellect => Intellect + BonusIntellect;
    /// <summary>
    /// Rush adds and Daze subtracts, with no clamp: Speed 5, BonusSpeed 2, RushSpeed 3 and
    /// DazeSpeed 4 give 6, and a large DazeSpeed can take the total below zero.
    /// </summary>
    public int TotalSpeed => Speed + BonusSpeed + RushSpeed - DazeSpeed;
    public int TotalStrength => Strength + BonusStrength;

    public float DamageReductionPercentage
    {
        get { return damageReductionPercentage; }
        set { damageReductionPercentage = value; }
    }

    /// <summary>
    /// Returns true only when endurance falls below zero. With Endurance 2 and CurrentEndurance 2,
    /// losing 2 leaves 0 and returns false; losing 3 gives -1, which is clamped to 0 and returns
    /// true. A negative amount raises CurrentEndurance with no upper clamp.
    /// </summary>
    public bool LoseEndurance(int amount)
    {
        CurrentEndurance -= amount;

        if (CurrentEndurance < 0) // negative endurance means the character is unable to combat anymore
        {
            CurrentEndurance = Mathf.Clamp(CurrentEndurance, 0, Endurance);
            return true;
        }

        return false;
    }

    /// <summary>
    /// This is the raw damage a unit will do when it attacks us.
    /// It is dependent on their strength.
    /// </summary>
    public int BaseDamage
    {
        get { return DamageFormula(this); }
    }

    /// <summary>
    /// This is the damage reduction we get to all damage taken.
    /// It is dependent on our defense.
    /// </summary>
    public float DefenseReduction
    {
        get { return DamageTakenFormula(this); }
    }

    /// <summary>
    /// Calculates the base damage this entity inflicts based on their strength.
    /// </summary>
    /// <param name="data">Min damage is always 1</param>
    /// <returns></returns>
    int DamageFormula(EntityStats data)
    {
        // Strength 5 with no bonus gives 10. A reduction of 0.25 gives 7.5, which the int cast
        // truncates to 7. A reduction of 1 or more gives 0 or less, which Math.Max raises to 1.
        // The reduction always comes from this instance's field, whichever data is passed.
        var Damage = data.TotalStrength * 2;
        Damage = (int)(Damage - (Damage * damageReductionPercentage));
        Damage = Math.Max(1, Damage);

        return Damage;
    }

    /// <summary>
    /// Calculates how much damage reduction (as a float multiplier) this unit has based on their defense.
    /// </summary>
    /// <param name="data"></param>
    /// <returns></returns>
    float DamageTakenFormula(EntityStats data)
    {
        // Returns TotalDefense unchanged as a float, so Defense 5 with BonusDefense 2 gives 7.0.
        return data.TotalDefense;
    }

    public bool RollCrit()
    {
        // Random.value lies in [0,1] inclusive, so a chance of 0.05 succeeds about 5% of the time
        // and a chance of 1 or more always succeeds.
        return UnityEngine.Random.value <= CriticalStrikeChance;
    }

    public bool RollCrit(float criticalStrikeBonus)
    {
        // The bonus is added to the base chance as a fraction, so 0.05 plus 0.10 gives 0.15.
        return UnityEngine.Random.value <= (CriticalStrikeChance + criticalStrikeBonus);
    }

    public bool RollEvade()
    {
        return UnityEngine.Random.value <= EvadeChance;
    }

    public void LoadFromTeamMember(PlayerCharacter teamChar)
    {
        // Unity's object bool test treats a null or destroyed character as missing, and the stats
        // are then left untouched.
        if (!teamChar)
        {
            Debug.Log("No teamchar!");
            return;
        }

        // The base fields receive the character's totals and the bonuses are zeroed below, so each
        // Total property starts equal to the copied total. RushSpeed and DazeSpeed are not reset
        // and still change TotalSpeed.
        Strength = teamChar.CombatChallengeData.TotalStrength;
        Speed = teamChar.CombatChallengeData.TotalSpeed;
        Defense = teamChar.CombatChallengeData.TotalDefense;
        Intellect = teamChar.CombatChallengeData.TotalIntellect;

        Endurance = teamChar.CombatChallengeData.Endurance;

        // Crit and evade totals arrive as percentages, so 5 becomes 0.05.
        CriticalStrikeChance = teamChar.CombatChallengeData.TotalCritChance / 100f;
        EvadeChance = teamChar.CombatChallengeData.TotalEvadeChance / 100f;

        // Starts the fight at full endurance.
        CurrentEndurance = Endurance;

        BonusDefense = 0;
        BonusIntellect = 0;
        BonusSpeed = 0;
        BonusStrength = 0;
    }
}
