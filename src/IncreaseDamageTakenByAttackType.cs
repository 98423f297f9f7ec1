/*
 * Scales the damage of one chosen type that its owner takes.
 */
using UnityEngine;

public class IncreaseDamageTakenByAttackType : BaseBuff
{
    public DamageType IncreasedType;
    /// <summary>
    /// Duration returns this field, so the default of -1 stays unless it is set.
    /// </summary>
    public int TotalDuration = -1;
    public float Modifier = 1f;

    public override string Name
    {
        get { return "Takes increased damage"; }
    }

    /// <summary>
    /// The buff stays on its owner through death.
    /// </summary>
    public override bool RemoveOnDeath
    {
        get
        {
            return false;
        }
    }

    public override int Duration
    {
        get
        {
            return TotalDuration;
        }
    }
     

    public override int OwnerAttacked(UpdatedCombatChallengeEntity attackedBy, int amount, DamageType damageType, bool isRangeAttack = false, bool isUnblockable = false)
    {
        Debug.Log("Increased damge taken buff: " + damageType + " " + amount);
        if (damageType == IncreasedType)
        {
            // Matching damage is multiplied by Modifier and rounded, so 10 damage with a Modifier
            // of 1.5 becomes 15. Other damage types pass through as they are.
            return Mathf.RoundToInt(amount * Modifier);
        }

        return amount;
    }
}
