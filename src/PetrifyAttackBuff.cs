/*
 * Petrifies a target for two turns. It gains 15 bonus defense, is silenced, and has its Animation
 * component stopped. On each skinned mesh, the first material whose name contains ch3 is swapped
 * for a petrified material loaded from Resources. The replaced material and its slot are kept in
 * dictionaries keyed by renderer. Removed uses them to put the originals back, restarts the
 * animation and lifts the silence.
 */
using UnityEngine;
using System.Collections.Generic;
using SolnoVik.V3.Gameplay.CombatChallenge.EntityImplementations;

public class PetrifyAttackBuff : BaseBuff
{
	private int value;
	private Material basicMaterial, petrifiedMaterial;
	private int index;
	/// <summary>
	/// Keyed by renderer so each mesh's original material returns to its own slot. The single
	/// basicMaterial and index fields only hold the last mesh handled.
	/// </summary>
	private Dictionary<SkinnedMeshRenderer, Material> basicMaterials = new Dictionary<SkinnedMeshRenderer, Material>();
	private Dictionary<SkinnedMeshRenderer, int> indices = new Dictionary<SkinnedMeshRenderer, int>();
	
	public PetrifyAttackBuff () { }
	
	public override string IconName {
		get { return "icon_buff_petrified"; }
	}

	public override int Duration {
		get { return 2; }
	}

	public override string Name {
		get { return "Petrified"; }
	}

	public override void Applied (UpdatedCombatChallengeEntity to, UpdatedCombatChallengeEntity by) {
		base.Applied (to, by);
		value = 15;
		to.EntityStats.BonusDefense +=value;
		to.ActivateSilence(Duration);
		
		//Disable Animator
		Animation animator = to.GetComponentInChildren<Animation>();
		animator.enabled = false;
		
		//Change Shader
		SkinnedMeshRenderer[] skinMeshes = to.GetComponentsInChildren<SkinnedMeshRenderer>();
		foreach(SkinnedMeshRenderer smr in skinMeshes)
		{
			Material[] materials = smr.sharedMaterials;
			int tempIndex = 0;
			foreach(Material material in materials)
			{
				if(material.name.ToLower().IndexOf("ch3")!=-1)
				{
					basicMaterial = material;
					index = tempIndex;
					
					// The petrified material name defaults to the original name plus _petrified.
					// The Nate, Tlob and Mya entity types use fixed names instead.
					string materialName=basicMaterial.name+"_petrified";
					if(to is UpdatedCombatChallengeEntity_Nate)
						materialName = "mat_nate_ch3_petrified";
					else if(to is UpdatedCombatChallengeEntity_Tlob)
						materialName = "mat_tlob_ch3_petrified";
					else if(to is UpdatedCombatChallengeEntity_Mya)
						materialName = "mat_mya_ch3_petrified";
					Debug.Log(materialName);
					petrifiedMaterial = (Material)Resources.Load(materialName,typeof(Material));
					
					Debug.Log(petrifiedMaterial.ToString());
					
					materials[index] = petrifiedMaterial;
					// sharedMaterials hands back a copy of the array, so the edited array must be
					// assigned back for the swap to take effect.
					smr.sharedMaterials = materials;
					basicMaterials[smr] = basicMaterial;
					indices[smr] = index;
					break;
				}
				tempIndex++;
			}
		}
	}
	
	protected override void Removed () {
		AppliedTo.EntityStats.BonusDefense -= value;
		
		Animation animator = AppliedTo.GetComponentInChildren<Animation>();
		
		// Silence is lifted up to Duration − currentDuration + 1 times, stopping early once the
		// owner is no longer silenced. With Duration 2 and one turn passed, that is at most two
		// calls.
		int leftOver = Duration-currentDuration;
		while(AppliedTo.IsSilenced == true && leftOver >=0)
		{
			leftOver--;
			//Decrements silence until fully destroyed.
			AppliedTo.DeactivateSilence();
		}		
		
		animator.enabled = true;
		
		SkinnedMeshRenderer[] skinMeshes = AppliedTo.GetComponentsInChildren<SkinnedMeshRenderer>();
		foreach(SkinnedMeshRenderer smr in skinMeshes)
		{
			Material[] materials = smr.sharedMaterials;
			foreach(Material material in materials)
			{
				// Renderers that were not recorded in Applied are skipped by the dictionary check.
				if(material.name.ToLower().IndexOf("ch3")!=-1 && basicMaterials.ContainsKey(smr))
				{
					// Writes back the material and index stored for this mesh when the buff
					// was applied.
					materials[indices[smr]] = basicMaterials[smr];
					smr.sharedMaterials = materials;
					break;
				}
			}
		}
	}
}
