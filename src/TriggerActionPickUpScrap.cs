/*
 * Adds scrapAmount to the shared Scrap total, plays the get_item UI sound and deactivates this
 * pickup's GameObject.
 */
using UnityEngine;

public class TriggerActionPickUpScrap : GenericTriggerAction 
{
	/// <summary>
	/// Added as is, so a negative value lowers the total.
	/// </summary>
	public int scrapAmount = 1;

	public void Start ()
	{
		
	}

	public override void DoAction(TriggerBase b)
	{
		//Wherever we are currently holding, add scrapAmount to it...
		InstancedMonoBehaviour<Scrap>.Instance.scrapAmount += scrapAmount;
		Debug.Log("Scrap added, now holding " + InstancedMonoBehaviour<Scrap>.Instance.scrapAmount);
		SoundManager.PlaySound("UI", "get_item", .25f);
		gameObject.SetActive(false);
	}
}
