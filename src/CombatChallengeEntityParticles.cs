/*
 * Turns an entity's movement particles on and off and plays its spell-cast effect. Callers report
 * whether the entity is now moving, and emission follows that flag. Both visuals are optional, and
 * each method returns early when its object is unassigned.
 */
using UnityEngine;

public class CombatChallengeEntityParticles : MonoBehaviour
{
    public ParticleSystem MovingParticles;
    public SpellCastEffect SpellCastEffect;

    private bool isMoving = false;

    /// <summary>
    /// In all four transitions, emission ends up equal to startedMoving. isMoving is stored
    /// afterwards so the next call sees the previous state.
    /// </summary>
    public void MovementUpdate(bool startedMoving)
    {
        if (MovingParticles == null)
        {
            return;
        }

        switch (MovementState(startedMoving))
        {
            case 0: // Not Moving -> Moving
                MovingParticles.enableEmission = true;
                break;
            case 1: // Moving -> Not Moving
                MovingParticles.enableEmission = false;
                break;
            case 2: // Moving -> Moving
                MovingParticles.enableEmission = true;
                break;
            case 3: // Not Moving -> Not Moving
                MovingParticles.enableEmission = false;
                break;
        }
        isMoving = startedMoving;
    }

    /// <summary>
    /// Encodes the previous and new movement state as a number from 0 to 3, matching the case
    /// labels in MovementUpdate.
    /// </summary>
    private int MovementState(bool startedMoving)
    {
        if (!isMoving && startedMoving)
        {
            return 0;   // Not Moving -> Moving
        }
        else if (isMoving && !startedMoving)
        {
            return 1;   // Moving -> Not Moving  
        }
        else if (isMoving && startedMoving)
        {
            return 2;   // Moving -> Moving
        }
        else
        {
            return 3;   // Not Moving -> Not Moving
        }
    }

	public void DisplayCastingParticles()
	{
		if (this.SpellCastEffect == null)
		{
			return;
		}

		if (this.SpellCastEffect == null)
		{
			return;
		}

		this.SpellCastEffect.Play();
	}
}
