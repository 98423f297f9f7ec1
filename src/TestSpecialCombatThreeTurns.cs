/*
 * A scripted combat challenge that ends after a set number of player turns or when either side
 * runs out of units. currentTurn starts at 1 and rises each time a player turn starts. With the
 * default endTurn of 3 it therefore ends at the first finished context after the second player
 * turn starts. Every ending unlocks input, closes the challenge GUI and reports PLAYER_WIN, and
 * can move the comic to the next waypoint.
 */
using System.Collections;
using UnityEngine;

public class TestSpecialCombatThreeTurns : UpdatedCombatChallenge
{
	public bool MoveToNextWaypointOnEnd;

	public int endTurn = 3;

	public int currentTurn = 1;

	protected override void contextFinished(AbilityContext obj)
	{
		// Contexts that do not meet an end condition go to the base handling.
		if (TurnHigherThan(endTurn) || TeamUnitsLeft(true) <= 0 || TeamUnitsLeft(false) <= 0)
		{
			InstancedMonoBehaviour<ComicInputHandler>.Instance.Unlock(ComicInputHandler.LockType.ALL);
			InstancedMonoBehaviour<ChallengeGUI>.Instance.End(this);
			UpdatedCombatChallenge.ActiveChallenge = null;
			InputEnabled = false;
			OutcomePanelHandler.HandleOutcome(ChallengeOutcome.PLAYER_WIN, true);
			InstancedMonoBehaviour<GameMenu>.Instance.ChallengeShow();
			if (MoveToNextWaypointOnEnd)
			{
				InstancedMonoBehaviour<ComicInputHandler>.Instance.MoveToNextPoint(false);
			}
		}
		else
		{
			base.contextFinished(obj);
		}
	}

	protected override IEnumerator PlayerTurnStarted()
	{
		currentTurn++;
		return base.PlayerTurnStarted();
	}

	/// <summary>
	/// The empty override stops any per-frame logic in the base class from running.
	/// </summary>
	protected override void Update()
	{
	}

	private bool TurnHigherThan(int amount)
	{
		if (currentTurn >= endTurn)
		{
			return true;
		}
		return false;
	}
}
