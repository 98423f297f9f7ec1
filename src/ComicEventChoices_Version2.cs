/*
 * Same flow as ComicEventChoices, but wired to ComicChoiceButton_Version2. Start registers this as
 * every button's handler. Execute runs once, guarded by Started: it locks comic movement while
 * allowing events and fades the panels in over one second. ClickedChoice also acts once, guarded
 * by Finished: it calls Finish, fades the panels out and unlocks.
 */
using System.Collections.Generic;
using UnityEngine;

public class ComicEventChoices_Version2 : ComicPanelEvent 
{
	public List<ComicChoiceButton_Version2> Buttons;
	public List<UIPanel> PanelsToFade;
    public ComicWaypoint waypoint;
	

	void Start()
	{
		foreach(ComicChoiceButton_Version2 button in Buttons)
		{
			button.ChoiceHandler = this;
		}
	}

	public override void Execute()
	{
		if(Started)
			return;
		
		Started = true;

		InstancedMonoBehaviour<ComicInputHandler>.Instance.Lock(ComicInputHandler.LockType.COMIC_MOVEMENT_ALLOW_EVENTS);

		foreach(UIPanel panel in PanelsToFade)
		{
			TweenAlpha.Begin(panel.gameObject, 1, 1);
		}
		
		base.Execute();
	}

	public void ClickedChoice()
	{
		Debug.Log("CLicked choice");
		if (Finished)
			return;

        Finish();

        foreach(UIPanel panel in PanelsToFade)
		{
			TweenAlpha.Begin(panel.gameObject, 1, 0);
		}
		
		InstancedMonoBehaviour<ComicInputHandler>.Instance.Unlock(ComicInputHandler.LockType.COMIC_MOVEMENT_ALLOW_EVENTS);
	}
}
