/*
 * Replaces renderer materials on changeObject, or on its children, when triggered.
 */
using UnityEngine;

public class TriggerActionChangeMaterial : GenericTriggerAction
{
	public GameObject changeObject;
    public Material changeMaterial;
	public bool includeChildren = true;

    public void Start()
    {

    }

    public override void DoAction(TriggerBase b)
    {
        Debug.Log (this.gameObject + ":DoAction called with b=" + b);
		if(includeChildren){
			// GetComponentInChildren<Transform> returns changeObject's own transform, and
			// iterating a Transform yields its direct children, so the parent itself and deeper
			// descendants keep their material.
			foreach(Transform t in changeObject.GetComponentInChildren<Transform>()){
				Renderer cachedObjectRenderer = t.gameObject.GetComponent<Renderer> ();
				cachedObjectRenderer.material = changeMaterial;
			}
		}else{
			Renderer cachedObjectRenderer = changeObject.GetComponent<Renderer> ();
			cachedObjectRenderer.material = changeMaterial;
		}

    }
}
