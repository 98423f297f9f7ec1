/*
 * Once-only comic event that opens the TutorialBox entry named TutorialId and then finishes at
 * once.
 */
using UnityEngine;

public class TutorialEvent : ComicPanelEvent
{
	public string TutorialId;

	public override void Execute ()
	{
		//must only run once!
		if(Started) return;
		Started = true;

		TutorialBox.Instance.StartTutorialEntry(TutorialId);

		Finish();
	}
}
