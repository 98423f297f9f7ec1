/*
 * Returns the first unplayed line in list order. Once all lines are played, it asks a fallback
 * source; if no fallback line is set, it marks every line unplayed to start over.
 */
using System.Collections.Generic;
using UnityEngine;

public class NegotiateList : NegotiateData
{
	public List<NegotiateLine> Lines;

	public NegotiateData DataIfAllFinished;

	public NegotiateLine LineIfAllFinished;

	public override NegotiateLine GetLine()
	{
		foreach (NegotiateLine negotiateLine in this.Lines)
		{
			if (negotiateLine.IsAvailable())
			{
				return negotiateLine;
			}
		}
		if (this.DataIfAllFinished != null)
		{
			NegotiateLine line = this.DataIfAllFinished.GetLine();
			if (line != null)
			{
				return line;
			}
		}
		// With no fallback line the list repeats; an empty Lines list finds nothing here and
		// returns null.
		if (this.LineIfAllFinished == null)
		{
			foreach (NegotiateLine negotiateLine2 in this.Lines)
			{
				negotiateLine2.HasAlreadyPlayed = false;
			}
			foreach (NegotiateLine negotiateLine3 in this.Lines)
			{
				if (negotiateLine3.IsAvailable())
				{
					return negotiateLine3;
				}
			}
		}
		return this.LineIfAllFinished;
	}
}
