/*
 * Every frame, this sweeps the attached AudioSource's pitch back and forth between min and max.
 */
using UnityEngine;

public class PitchSineAnimator : MonoBehaviour {

    private AudioSource _audioSource;
    public float min = 0.5f;
    public float max = 1.5f;
    public float time = 1f;
    private void OnEnable() {
        _audioSource = GetComponent<AudioSource>();   
    }

	void Start () {
	
	}
	
	void Update () {
        // With the defaults, pitch rises from 0.5 to 1.5 in one second, then falls back.
        _audioSource.pitch = Mathf.PingPong(Time.time * time, max - min) + min;
	}
}
