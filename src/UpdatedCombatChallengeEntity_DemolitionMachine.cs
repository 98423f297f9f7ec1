/*
 * Adds an electric shield to a combat entity. While it is alive and HealthInPercent is below
 * critHP, a DemolitionMachineElectricShieldBuff is applied and the optional shield object is
 * shown. The check runs after every idle animation request and every TakeDamage, and death removes
 * both the buff and the object.
 */
using UnityEngine;
using Prilatix.SoundClip;

public class UpdatedCombatChallengeEntity_DemolitionMachine : UpdatedCombatChallengeEntity
{
    //Electric Shield
    [Header("Demolition Machine Object References")]
    [SerializeField]
    private GameObject electricShield;

    /// <summary>
    /// Keeps ActivateElectricShield from applying the buff more than once. Only
    /// DeactivateElectricShield clears it, so the shield stays up until death even if health rises
    /// again.
    /// </summary>
    private bool shieldActive;

    #region Unity
    protected override void Start()
    {
        // Clears any shield state before the base start-up runs.
        DeactivateElectricShield();
        base.Start();
    }

    #endregion

    #region Override

    public override void PlayIdleAnimation(bool contextSensitive, bool queue, float crossFade, bool randomStart, PlayMode mode = PlayMode.StopSameLayer, QueueMode queueMode = QueueMode.CompleteOthers)
    {
        base.PlayIdleAnimation(contextSensitive, queue, crossFade, randomStart, mode, queueMode);
        UpdateElectricShield();
    }

    public override void TakeDamage(int reducedAmount)
    {
        base.TakeDamage(reducedAmount);
        UpdateElectricShield();
    }
    #endregion
    #region Electric Shield

    private void UpdateElectricShield()
    {
        if (!IsAlive)
            DeactivateElectricShield(); //we must be dead deactivate it!!!
        else
        if (HealthInPercent < critHP)
            ActivateElectricShield();
    }

    private void ActivateElectricShield()
    {
        if (shieldActive)
            return;

        shieldActive = true;

        DemolitionMachineElectricShieldBuff shield = GetBuff<DemolitionMachineElectricShieldBuff>();
        if (shield == null)
            BaseBuff.ApplyBuff<DemolitionMachineElectricShieldBuff>(this, this);

        if (electricShield != null)
            electricShield.SetActive(true);
    }

    private void DeactivateElectricShield()
    {
        DemolitionMachineElectricShieldBuff shield = GetBuff<DemolitionMachineElectricShieldBuff>();
        if (shield != null)
            shield.Remove();

        if (electricShield != null)
            electricShield.SetActive(false);

        shieldActive = false;
    }

    #endregion
}
