/*
 * Each physics step, places this object at the target's position plus Offset.
 */
using UnityEngine;

public class BindToObject : MonoBehaviour {
	
	public Transform ToTarget;
	public Vector3 Offset;
	
	void FixedUpdate () 
	{
		transform.position = ToTarget.transform.position + Offset;
	}
}
