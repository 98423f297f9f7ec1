/*
 * Shared shield visual with the same "Exist" call and tint fades as the single shield, plus a list
 * of the entities using it. When the last user is removed, it fades out and destroys itself two
 * seconds later.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;




public class GooTeamShieldScript : MonoBehaviour {
	
	public Renderer Renderer;
	public Animation Animation;

	/// <summary>
	/// Duplicates are allowed: a user added twice has to be removed twice before the count reaches
	/// zero.
	/// </summary>
	public List<UpdatedCombatChallengeEntity> Users = new List<UpdatedCombatChallengeEntity>();

	#region Functionality
	
	#region System
	
	void Awake() {
		this.ExecuteIn(0.85f, () => {
			Animation.Play("Exist");
		});
	}
	
	#endregion

	
	#region Public
	
	public void FadeIn() {
		StartCoroutine(fadeIn());
	}
	
	public void FadeOut() {
		StartCoroutine(fadeOut());
	}

	#endregion
	
	#region Private
	
	private IEnumerator fadeOut() {
		
		while (true) {
			
			Material Material = Renderer.material;
			
			Color color = Material.GetColor("_TintColor");
			color.a -= Time.deltaTime * 5;
			if (color.a <= 0) color.a = 0;
			Material.SetColor("_TintColor", color);
			
			if (color.a <= 0) break;
			
			yield return new WaitForEndOfFrame();
		}
	}
	
	private IEnumerator fadeIn() {
		
		while (true) {
			
			Material Material = Renderer.material;
			
			Color color = Material.GetColor("_TintColor");
			color.a += Time.deltaTime * 5;
			if (color.a >= 1) color.a = 1;
			Material.SetColor("_TintColor", color);
			
			if (color.a >= 1) break;
			
			yield return new WaitForEndOfFrame();
		}
	}
	
	#endregion
	
	public void AddUser(UpdatedCombatChallengeEntity appliedTo)
	{
		Users.Add(appliedTo);
	}

	public void RemoveUser(UpdatedCombatChallengeEntity appliedTo)
	{
		Users.Remove(appliedTo);

		// Removing an entity that was never added from an empty list also reaches this branch.
		if (Users.Count <= 0)
		{
			FadeOut();
			// Two seconds leaves time for the roughly 0.2 s fade to finish before the object is
			// destroyed.
			Destroy(gameObject, 2);
		}
	}
	#endregion
}
