/*
 * One dialogue line with its steps and outcome; it stays available only until it is marked as
 * played.
 */
using System.Collections.Generic;
using UnityEngine;

public class NegotiateLine : MonoBehaviour
{
	public string LocalizationID;

	public List<NegotiateEntry> Entries;

	public NegotiateOutcome Outcome;

	public bool HasAlreadyPlayed;

	public string NegotiateStatus = "Correct";

	public bool IsAvailable()
	{
		return !this.HasAlreadyPlayed;
	}
}
