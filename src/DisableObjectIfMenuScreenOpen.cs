/*
 * Each physics step, hides the target object while a GameMenu instance exists and shows any menu,
 * otherwise shows it.
 */
using UnityEngine;

public class DisableObjectIfMenuScreenOpen : MonoBehaviour {
	
	public GameObject GameObject = null;

	void FixedUpdate () 
	{
		if (InstancedMonoBehaviour<GameMenu>.Instance && InstancedMonoBehaviour<GameMenu>.Instance.AnyMenuDisplayed)
		{
			GameObject.SetActive(false);
		}
		else 
		{
			GameObject.SetActive(true);
		}
	}
}
