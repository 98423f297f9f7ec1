/*
 * Plays the "SpellCharge" animation once on Start; Play rewinds it, plays it again from the
 * beginning and restarts the particle system, so the effect can be fired repeatedly.
 */
using UnityEngine;

public class SpellCastEffect : MonoBehaviour
{
	#region Variables
	#region Properties (SerializeField)
	[SerializeField]
    protected Animation Animation;

    [SerializeField]
    protected ParticleSystem Particles;
	#endregion
	#endregion

	#region Functions
	#region MonoBehaviour
	// Use this for initialization
	private void Start ()
    {
        Animation.Play("SpellCharge");
    }
	#endregion

	public void Play()
    {
        Animation.Rewind();
        Animation.Play("SpellCharge");
        Particles.Play();
    }
	#endregion
}
