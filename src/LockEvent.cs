/*
 * Applies one input-lock change, then finishes.
 */
using UnityEngine;

public class LockEvent : ComicPanelEvent {

	public ComicInputHandler.LockType LockType;
	public bool Lock;
	public bool ClearAllLocks;

	public override void Execute() {
		Started = true;

		if (Finished)
			return;

		// ClearAllLocks takes precedence; otherwise Lock chooses between locking and unlocking
		// LockType.
		if (ClearAllLocks) {
			ComicInputHandler.Instance.ClearAllLocks();
		} else if (Lock)
		{
			ComicInputHandler.Instance.Lock(LockType);
		}
		else
		{
			ComicInputHandler.Instance.Unlock(LockType);
		}

		Finish();
	}
}
