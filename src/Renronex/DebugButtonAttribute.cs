/*
 * Marker attribute that carries no data and is applied to MultiNode.Stop.
 */
using UnityEngine;

namespace Renronex
{
	public class DebugButtonAttribute : System.Attribute 
	{
		public DebugButtonAttribute() {}
	}
}
