/*
 * Opens an object: sets IsOpen, plays the named animation and starts the particles, either when
 * called or by itself at Start.
 */
using UnityEngine;




public class Openable : MonoBehaviour {
	
	public string AnimationToPlay;
	public Animation PlayAnimationOn;
	public ParticleSystem OpenParticles;
	
	public bool PlayOpenOnAwake = false;
	public bool IsOpen = false;
	
	#region System

	void Start() {
		if (OpenParticles) {
			// Emission starts off so that particles appear only once Open runs.
			OpenParticles.enableEmission = false;
		}
		
		if (PlayOpenOnAwake) {
			Open();
		}
	}
	
	#endregion
	
	
	#region Public
	
	public void Open() {
		IsOpen = true;
		
		if (PlayAnimationOn != null) {
			PlayAnimationOn.Play(AnimationToPlay);
		}
		
		if (OpenParticles != null) {
			OpenParticles.enableEmission = true;
			OpenParticles.Play();
		}
	}
	
	#endregion
	
}
