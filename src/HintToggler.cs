/*
 * Shows or hides the particle hints that sit on trigger objects. Start collects hint particles
 * from all loaded objects of six trigger types. Toggle flips one visibility flag and applies it to
 * every particle it has collected.
 */
using UnityEngine;
using System.Collections.Generic;

public class HintToggler : InstancedMonoBehaviour<HintToggler>
{
	private bool _hintsAreVisible;
	private List<GameObject> _hintparticles = new List<GameObject>();

	void Start ()
	{
		AddHintParticles< TriggerActionMoveAdventureCamera > ();
		AddHintParticles< TriggerBaseLink > ();
		AddHintParticles< TriggerActionDisplayTranslatedDialog > ();
		AddHintParticles< TriggerActionPickUpScrap > ();
		AddHintParticles< TriggerBase > ();
		AddHintParticles< GenericTriggerAction > ();
	}

	/// <summary>
	/// An object counts only if it has a BoxCollider and a ParticleSystem on itself or a child. A
	/// particle found twice is listed twice, which is harmless because both entries get the same
	/// value.
	/// </summary>
	void AddHintParticles <T> () where T : MonoBehaviour
	{
		var all = FindObjectsOfType< T > ();
		foreach (var item in all)
		{
			var go = item.gameObject;
			var collider = item.GetComponent< BoxCollider > ();
			if (collider == null) {
				continue;
			}
			var point = collider.bounds.center;

			var particle = go.GetComponentInChildren< ParticleSystem > ();
			if (particle == null) {
				continue;
            }

            _hintparticles.Add( particle.gameObject);
            // Matches new particles to the current flag. This is false when Start runs, so hints
            // begin hidden.
            particle.gameObject.SetActive(_hintsAreVisible);
		}
	}

	public void Toggle ()
	{
        _hintsAreVisible = !_hintsAreVisible;
		foreach (var particle in _hintparticles) {
			particle.SetActive (_hintsAreVisible);
		}
	}
}
