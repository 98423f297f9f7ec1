/*
 * A choice event that runs once and waits for the player. Start hands each button this object as
 * its handler. Execute, guarded by Started, locks comic movement while still allowing events, and
 * fades the listed panels to full alpha over one second. A click reaches ClickedChoice, which acts
 * only once because of the Finished guard: it calls Finish, fades the panels out and releases the
 * same lock.
 */
using System.Collections.Generic;
using UnityEngine;

public class ComicEventChoices : ComicPanelEvent 
{
	public List<ComicChoiceButton> Buttons;
	public List<UIPanel> PanelsToFade;

	void Start()
	{
		foreach(ComicChoiceButton button in Buttons)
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
		if(Finished)
			return;
		
		Finish();

		foreach(UIPanel panel in PanelsToFade)
		{
			TweenAlpha.Begin(panel.gameObject, 1, 0);
		}
		
		InstancedMonoBehaviour<ComicInputHandler>.Instance.Unlock(ComicInputHandler.LockType.COMIC_MOVEMENT_ALLOW_EVENTS);
	}
}
