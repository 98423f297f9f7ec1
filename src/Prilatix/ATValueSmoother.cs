/*
 * Smooths a float toward each new target with Mathf.SmoothDamp. The current value and velocity
 * live in static fields that both methods share, so every caller feeds one smoothing state.
 */
using UnityEngine;

namespace Prilatix
{
	public static class ATValueSmoother  
	{
		private static float _smoothedValue;
		private static float _velocity = 0; 

		public static float SmoothValue(float value, float smoothTime)
		{
			_smoothedValue = Mathf.SmoothDamp(_smoothedValue, value, ref _velocity, smoothTime);

			return _smoothedValue;
		}

		//Extension method
		public static float ATSmoothValue(this float value, float smoothTime)
		{
			_smoothedValue = Mathf.SmoothDamp(_smoothedValue, value, ref _velocity, smoothTime);
			
			return _smoothedValue;
		}
	}
}
