using System.Collections.Generic;

/// <summary>
/// Random picks over UnityEngine.Random.
/// </summary>
public static class ExtRandom<T>
{
	/// <summary>
	/// True with the given probability: 1 always passes, 0 never does.
	/// </summary>
	public static bool Chance(float probability)
	{
		// Random.value includes 1, so 1 always passes; 0 is refused before the roll.
		return probability > 0f && UnityEngine.Random.value <= probability;
	}

	public static T Choice(params T[] choices)
	{
		return Choice((IList<T>)choices);
	}

	/// <summary>
	/// A uniformly chosen element, or the default value for an empty list.
	/// </summary>
	public static T Choice(IList<T> choices)
	{
		if (choices.Count == 0)
		{
			return default(T);
		}
		return choices[UnityEngine.Random.Range(0, choices.Count)];
	}

	/// <summary>
	/// An element chosen with probability weight / total weight; zero weights are never chosen.
	/// Gives the default value when no weight is above zero.
	/// </summary>
	public static T WeightedChoice(IList<T> choices, int[] weights)
	{
		int total = 0;
		for (int i = 0; i < weights.Length; i++)
		{
			total += weights[i];
		}
		if (total <= 0)
		{
			return default(T);
		}
		int roll = UnityEngine.Random.Range(0, total);
		for (int i = 0; i < weights.Length; i++)
		{
			if (roll < weights[i])
			{
				return choices[i];
			}
			roll -= weights[i];
		}
		return default(T);
	}
}
