/*
 * Opens the shared BarricadeUI for the BarricadeHandler on this GameObject, and saves the
 * barricade when the UI reports it is done.
 */
using UnityEngine;

public class TriggerActionBarricade : GenericTriggerAction
{

    private BarricadeHandler barricadeHandler;

    public void Awake()
    {
    }

    public void Start() {
		// DoAction and DoneButtonClicked both use this cached handler, so they rely on Start
		// having run first.
		barricadeHandler = GetComponent<BarricadeHandler>();
		if(barricadeHandler == null){
			Debug.LogError("this trigger requires a BarricadeHandler on the GameObject");
		}
	}

    public override void DoAction(TriggerBase b)
    {
		InstancedMonoBehaviour<LevelScript>.Instance.SendMessage("showBarricadeTutorial" , SendMessageOptions.DontRequireReceiver);
		
		InstancedMonoBehaviour<BarricadeUI>.Instance.gameObject.SetActive(true);
		InstancedMonoBehaviour<BarricadeUI>.Instance.UpdateButtonState(barricadeHandler.barricade,gameObject);
    }

    public void DoneButtonClicked(BarricadeUI barricadeUI)
    {
        barricadeHandler.init();
        barricadeHandler.saveBarricade();
    }

}
