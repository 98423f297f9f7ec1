/*
 * On a successful base attack, plays the first configured sound if there is one, spawns a 3-second
 * particle at the target's center, and removes the current level's amount from the player's spirit
 * in PlayerInventory. A miss does nothing. Missing levels log an error and stop before the sound
 * or drain.
 */
using System;
using Prilatix.SoundClip;
using UnityEngine;

public class DrainSpiritAttack : BaseAttackAbility
{
    public GameObject ParticleEffectOnHit;

    public DrainSpiritAttack.DrainSpiritAttackAbilityLevel[] levels;
    public override AbilityLevel[] Levels { get { return levels; } }

    protected override void OnAttackExecuted(AbilityContext context, bool hit = true)
    {
        SoundClip sc = null;
        if (UsedSoundEffects != null && UsedSoundEffects.Length >= 1)
            sc = UsedSoundEffects[0];
        if (levels == null || levels.Length == 0)
        {
            Debug.LogError("Levels not set for Ability: " + ID);
            return;
        }

        // The amount comes from the level at CurrentLevelIndex and is subtracted as a whole number
        // of spirit.
        int ammount = levels[CurrentLevelIndex].amount;
        // Play the sound
        if (hit)
        {
            if (sc != null)
                sc.Play();

            // The effect is placed at the Center transform of the first target and destroyed after
            // 3 seconds.
            GameObject particle = (GameObject)GameObject.Instantiate(ParticleEffectOnHit, context.NewGetTarget(0).Center.transform.position, Quaternion.identity);
            Destroy(particle, 3);

            Debug.Log("Draining: " + ammount + "-" + PlayerInventory.Instance.CurrentSpirit);
            PlayerInventory.Instance.RemoveSpirit(ammount);
            Debug.Log("After " + PlayerInventory.Instance.CurrentSpirit);
        }
    }

    [Serializable]
    public class DrainSpiritAttackAbilityLevel : AbilityLevel
    {
        public int amount;
    }

}
