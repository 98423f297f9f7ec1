/*
 * Pairs a candidate line with the level script message name that gates it.
 */
using System;

[Serializable]
public class NegotiateBranchEntry
{
	public NegotiateLine Data;

	public string LevelScriptConditional;
}
