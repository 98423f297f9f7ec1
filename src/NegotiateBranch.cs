/*
 * Picks a dialogue line by condition, trying entries in list order: the first whose conditional is
 * empty, or whose level script handler sets the passed flag true, wins.
 */
using System.Collections.Generic;
using UnityEngine;

public class NegotiateBranch : NegotiateData
{
	public List<NegotiateBranchEntry> Entries;

	public override NegotiateLine GetLine()
	{
		foreach (NegotiateBranchEntry negotiateBranchEntry in this.Entries)
		{
			if (negotiateBranchEntry.LevelScriptConditional == string.Empty)
			{
				return negotiateBranchEntry.Data;
			}
			BoolValue boolValue = new BoolValue();
			InstancedMonoBehaviour<LevelScript>.Instance.SendMessage(negotiateBranchEntry.LevelScriptConditional, boolValue, SendMessageOptions.DontRequireReceiver);
			if (boolValue.Value)
			{
				return negotiateBranchEntry.Data;
			}
		}
		// Null when no entry qualifies or the list is empty.
		return null;
	}
}
