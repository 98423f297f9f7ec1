/*
 * At start, picks one of two textures for this mesh by comparing the team's warrior and pacifist
 * trait percentages. A tie counts as warrior. If the material or the chosen texture is missing,
 * the object is hidden instead.
 */
using UnityEngine;

public class NateTraitBackground : MonoBehaviour
{
	public Texture NateWariorTexture = null;
	public Texture NatePacifistTexture = null;
	
	Renderer _renderer = null;

	// Use this for initialization
	void Start ()
	{
		// Reading .material gives this renderer its own material instance, so other objects that
		// share the asset keep their texture.
		_renderer = GetComponent<MeshRenderer>();
		
		bool isWarrior = IsMoreWarriorThanPacifist();
		
		if(isWarrior)
		{
			ChangeMaterialTexture(_renderer.material, NateWariorTexture);
		}
		else
		{
			ChangeMaterialTexture(_renderer.material, NatePacifistTexture);
		}
	}

	void ChangeMaterialTexture(Material mat, Texture newTexture)
	{
		if (mat != null && newTexture != null)
		{
			Debug.Log("*************************switch texture********************");
			mat.mainTexture = newTexture;
		}
		else
		{
			Debug.Log("************************Null reference! Hiding object***********************");
			gameObject.SetActive(false);
		}
	}

	bool IsMoreWarriorThanPacifist()
	{
		float warriorPercentage = PlayerTeam.Instance.GetTraitPercentage(Trait.TraitType.WARRIOR);
		float pacifistPercentage = PlayerTeam.Instance.GetTraitPercentage(Trait.TraitType.PACIFIST);
		
		Debug.Log(string.Format("Comparing {0} ({1}) with {2} ({3})",
		                        Trait.TraitType.WARRIOR,
		                        warriorPercentage,
		                        Trait.TraitType.PACIFIST,
		                        pacifistPercentage));

		// Example: 50 against 50 returns true, and 40 against 60 returns false.
		if(warriorPercentage >= pacifistPercentage)
		{
			return true;
		}
		
		return false;
	}
}
