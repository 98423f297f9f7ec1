/*
 * On a hit, spawns the hit particle effect at the first target's center, destroys it after three
 * seconds, and removes Amount spirit from the player inventory.
 */
using System;
using UnityEngine;

public class MinorDrainSpiritAttack : BaseAttackAbility
{
    public int Amount;
    public GameObject ParticleEffectOnHit;

    protected override void OnAttackExecuted(AbilityContext context, bool hit = true)
    {
        if (hit)
        {
            UnityEngine.Object.Destroy(UnityEngine.Object.Instantiate(this.ParticleEffectOnHit, context.NewGetTarget(0).Center.transform.position, Quaternion.identity), 3f);
            InstancedMonoBehaviour<PlayerInventory>.Instance.RemoveSpirit(this.Amount);
        }
    }
}
