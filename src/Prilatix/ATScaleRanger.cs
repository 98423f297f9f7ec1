/*
 * Maps a float from one range onto another as an extension method. Either range may run high to
 * low, and the result is not clamped.
 */
using UnityEngine;

namespace Prilatix
{
	public static class ATScaleRanger 
	{

		public static float ATScaleRange(this float value, float oldMin, float oldMax, float newMin, float newMax)
		{
			bool isOldRangeReversed = false;
			float oldRangeMin = Mathf.Min(oldMin, oldMax);
			float oldRangeMax = Mathf.Max(oldMin, oldMax);
			
			if(oldRangeMin != oldMin)
			{
				isOldRangeReversed = true;
			}
			
			bool isNewRangeReversed = false;
			float newRangeMin = Mathf.Min(newMin, newMax);
			float newRangeMax = Mathf.Max(newMin, newMax);
			
			if(newRangeMin != newMin)
			{
				isNewRangeReversed = true;
			}
			
			float newValue = (value-oldRangeMin) * (newRangeMax - newRangeMin) / (oldRangeMax - oldRangeMin);
			
			if(isOldRangeReversed)
			{
				// A reversed old range measures from its top, so 2 mapped from 10..0 to 0..100
				// gives (10-2)*100/10 = 80.
				newValue = (oldRangeMax-value) * (newRangeMax - newRangeMin) / (oldRangeMax - oldRangeMin);
			}
			
			float finalNewValue = newValue + newRangeMin;
			
			if(isNewRangeReversed)
			{
				// A reversed new range counts down from its top, so 2 mapped from 0..10 to 100..0
				// gives 100-20 = 80.
				finalNewValue = newRangeMax - newValue;
			}
			
			return finalNewValue;
		}

	}
}
