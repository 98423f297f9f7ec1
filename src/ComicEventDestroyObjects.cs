/*
 * After Delay seconds, scheduled through LAHelpers.ExecuteIn, destroys each listed object. It then
 * asks Unity to unload unused assets and marks the event Finished.
 */
using UnityEngine;

public class ComicEventDestroyObjects : ComicPanelEvent 
{
	public GameObject[] ObjectsToDestroy;
	public float Delay;

	public override void Execute()
	{
		LAHelpers.ExecuteIn(Delay, 
		                  	() => {
								
								foreach(GameObject go in ObjectsToDestroy)
								{
									GameObject.Destroy(go);
								}

								Resources.UnloadUnusedAssets();
								
								Finished = true;
		                  	},
		                  	null);
	}
}
