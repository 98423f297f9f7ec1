/*
 * Runs once to set a button's enabled state, then finishes.
 */
using UnityEngine;

public class SetUIButtonState : ComicPanelEvent {

	public UIButton Button;
	public bool State;

	public override void Execute () {
		if (Started) {
			return;
		}
		
		Started = true;

		Button.isEnabled = State;
		Finish();
	}
}
