/// <summary>
/// Picks the next negotiation line: LineBeforePool while it is available, otherwise a random
/// available line from Lines. Once every line in Lines has played, it returns LineIfAllFinished if
/// that is set; if not, it clears all played flags so the pool repeats.
/// </summary>
public class NegotiatePool : NegotiateData
{
	public System.Collections.Generic.List<NegotiateLine> Lines;

	public NegotiateLine LineBeforePool;

	public NegotiateLine LineIfAllFinished;

	public override NegotiateLine GetLine()
	{
		if ((bool)LineBeforePool && LineBeforePool.IsAvailable())
		{
			return LineBeforePool;
		}
		bool allPlayed = true;
		foreach (NegotiateLine line in Lines)
		{
			if (!line.HasAlreadyPlayed)
			{
				allPlayed = false;
				break;
			}
		}
		if (allPlayed)
		{
			if (!LineIfAllFinished)
			{
				foreach (NegotiateLine playedLine in Lines)
				{
					playedLine.HasAlreadyPlayed = false;
				}
			}
			else
			{
				return LineIfAllFinished;
			}
		}
		return ExtRandom<NegotiateLine>.Choice(Lines.FindAll((NegotiateLine t) => t.IsAvailable()));
	}
}
