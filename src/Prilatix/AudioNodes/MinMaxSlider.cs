/*
 * Property attribute holding a min and a max bound, stored exactly as given.
 */
using UnityEngine;

namespace Prilatix.AudioNodes
{
	public class MinMaxSlider : PropertyAttribute 
	{
		public readonly float min;
		public readonly float max;
		
		public MinMaxSlider (float min, float max) 
		{
			this.min = min;
			this.max = max;
		}
	}
}
