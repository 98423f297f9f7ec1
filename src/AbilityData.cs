/*
 * Scene-wide instance that holds shared hit and status effect prefabs and hit sounds, and looks
 * abilities up by ID. Start caches every Ability on this object and its children. Until that cache
 * is filled, or if it is empty, lookups search only the components on this object itself.
 */
using System;
using UnityEngine;
using Prilatix.SoundClip;

public class AbilityData : InstancedMonoBehaviour<AbilityData>
{
	[HideInInspector]
	public Ability[] abilities;

	public GameObject HitParticlesWeak;

	public GameObject HitParticlesNormal;

	public GameObject HitParticlesHard;

	public GameObject StunnedParticle;

	public GameObject EnduranceLossParticle;

	public GameObject CenterSuccessfulStunParticles;

	public GameObject BashEffect;

	public GameObject TauntEffect;

	public GameObject Rush_CasterEffect;

	public GameObject RushedEffect;

	public GameObject Silence_CasterEffect;

	public GameObject Silence_TargetEffect;

	public GameObject SilencedEffect;

	public GameObject Daze_CasterEffect;

	public GameObject Daze_TargetEffect;

	public GameObject Dazed_Effect;

	public GameObject Charmed_CasterEffect;

	public GameObject Charmed_TargetEffect;

	public GameObject CharmedEffect;

	public GameObject smashEffect;

	public GameObject SetOnFireEffect;

	public GameObject DrainLifeStartPointEffect;

	public GameObject DrainLifeMiddlePointEffect;

	public GameObject DrainLifeEndPointEffect;

	public SoundClip GenericGettingHitSound;

	public SoundClip GenericGettingCritcallyHitSound;

	/// <summary>
	/// Returns the first match in array order, so with duplicate IDs the earlier component wins.
	/// Returns null when nothing matches.
	/// </summary>
	public Ability GetAbility(string id)
	{
		if (abilities != null && abilities.Length > 0)
		{
			return Array.Find(abilities, (Ability x) => x != null && x.ID == id);
		}
		return Array.Find(GetComponents<Ability>(), (Ability x) => x != null && x.ID == id);
	}

	/// <summary>
	/// The cast through object passes null through. A match of another Ability subtype throws
	/// InvalidCastException.
	/// </summary>
	public T GetAbility<T>(string id) where T : Ability
	{
		if (abilities != null && abilities.Length > 0)
		{
			return (T)(object)Array.Find(abilities, (Ability x) => x != null && x.ID == id);
		}
		return (T)(object)Array.Find(GetComponents<Ability>(), (Ability x) => x != null && x.ID == id);
	}

	private void Start()
	{
		abilities = GetComponentsInChildren<Ability>();
	}
}
