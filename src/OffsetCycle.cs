/*
 * Starts the named Animator state at the given normalized time when the object wakes.
 */
using UnityEngine;

public class OffsetCycle : MonoBehaviour {

	public string stateName;
	public float normalizedOffsetTime;

	void Awake()
	{
		Animator animator = transform.GetComponent<Animator>();
		animator.Play(stateName, -1, normalizedOffsetTime);
	}
}
