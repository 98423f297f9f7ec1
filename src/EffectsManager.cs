using UnityEngine;

/// <summary>
/// Spawns the shared effect prefabs, e.g. the caster glow shown while a spell is cast.
/// </summary>
public class EffectsManager : InstancedMonoBehaviour<EffectsManager>
{
	public enum EffectTypes
	{
		DefaultPlayerCasterEffect,
		DefaultEnemyCasterEffect
	}

	public GameObject DefaultPlayerCasterEffectPrefab;

	public GameObject DefaultEnemyCasterEffectPrefab;

	/// <summary>
	/// Places the effect at position and destroys it after seconds. A zero scale keeps the
	/// prefab's own scale.
	/// </summary>
	public void InstantiateEffectForTimeInterval(EffectTypes type, Vector3 position, float seconds, Vector3 scale)
	{
		GameObject prefab = (type == EffectTypes.DefaultPlayerCasterEffect) ? DefaultPlayerCasterEffectPrefab : DefaultEnemyCasterEffectPrefab;
		GameObject effect = (GameObject)Object.Instantiate(prefab, position, prefab.transform.rotation);
		if (scale != Vector3.zero)
		{
			effect.transform.localScale = scale;
		}
		Object.Destroy(effect, seconds);
	}
}
