/*
 * Execute shows or hides Object. Start clears Blocks so tap progression doesn't wait on this
 * event.
 */
using System;
using UnityEngine;

public class ComicEventSetObjectState : ComicPanelEvent 
{
	public GameObject Object;
	public bool NewState;

	private void Start()
	{
		Blocks = false;
	}

	public override void Execute()
	{
		Started = true;

		if(Finished)
			return;
		Object.SetActive(NewState);
		Finished = true;
	}
}
