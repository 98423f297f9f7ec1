using UnityEngine;

/// <summary>
/// Drives this object's Animator from game events. The State enum is written into the integer
/// parameter "State", and the four On methods play named animation states directly.
/// </summary>
public class Chapter2_MayorsDaughterHandler : MonoBehaviour 
{
    public enum MayorDaughterState
    {
        ADVENTURE_MODE = 0,
        EXCITED = 1,
        SCARED = 2
    }

    public Animator Animator;

    public MayorDaughterState State = MayorDaughterState.ADVENTURE_MODE;

    void Start() 
    {
        // This replaces any Animator assigned in the Inspector with the one on this GameObject. If
        // there is none, the field becomes null and every method below skips the Animator.
        Animator = GetComponent<Animator>();
    }

    public void SetMayorDaughterState(MayorDaughterState state)
    {
        // State is stored even without an Animator, so it always holds the last requested value.
        this.State = state;

        if(Animator)
            Animator.SetInteger("State", (int)this.State);
    }

    public void OnAllyBeingHit()
    {
        if (Animator)
            Animator.Play("OnAllyBeingHit");
    }

    public void OnAllyKilled()
    {
        if (Animator)
            Animator.Play("OnAllyKilled");
    }

    public void OnAllyAttacking()
    {
        if (Animator)
            Animator.Play("OnAllyAttacking");
    }

    public void OnEnemyKilled()
    {
        if (Animator)
            Animator.Play("OnEnemyKilled");
    }
}
