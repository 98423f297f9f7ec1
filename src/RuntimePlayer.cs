/*
 * Acts as one pooled voice wrapping an AudioSource. Update, or the polled IsPlayingCheck, marks
 * the start of playback by setting canReset and renaming the object, then calls ResetPlayer at the
 * first check after playback ends. OnAudioFilterRead scales every sample by a gain that fade-ins
 * raise and fade-outs lower.
 */
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
[ExecuteInEditMode]

public class RuntimePlayer : MonoBehaviour, IPlaybackSettings {
	
	public AudioSource 		audioSource;

	public RuntimeParameters runtimeParameters;

	[Range(0f, 15f)]
	public float			fadeIn				= 0;

	[Range(0f, 15f)]
	public float			fadeOut				= 0;

	[HideInInspector]		public float			initialVolume;

	[HideInInspector]		public float			initialPitch;

	[HideInInspector]		public float			initialPan	= 0;

	private RuntimeManager 	runtimeManager;

	private bool 			canReset;

	private bool			fadingIn;

	private bool			fadingOut;

	private float			timeInSamples;

	private double			gain;
	
	private int				counter;
	
	public void ApplyPlaybackSettings (float volume, float pitch, float pan, float delay) {
		// Volume and pitch are multiplied and pan is added, and a negative pitch product is
		// dropped, which leaves the pitch unchanged.
		audioSource.volume *= volume;
		var tempPitch = audioSource.pitch * pitch;
		if(tempPitch >= 0)
			audioSource.pitch = tempPitch;
		audioSource.panStereo += pan;
	}

	void OnEnable () {
		audioSource = GetComponent<AudioSource>();
		runtimeManager = RuntimeManager.Instance;
	}
	
	void OnDestroy() {

	}
	
	void OnDisable() {

	}
	
	void EditorUpdate () {
		
		if(audioSource == null){
			return;
		}
		
		if(audioSource.isPlaying && !canReset){
			canReset = true;
			this.gameObject.name = runtimeParameters.runtimeName;
			if(runtimeParameters.targetGameObject != null){
				transform.SetParent(runtimeParameters.targetGameObject.transform);
				transform.localPosition = Vector3.zero;
			}
		}
		
		if(!audioSource.isPlaying && canReset){
			canReset = false;
			ResetPlayer();
		}
	}
	
	public void StartIsPlayingCheck(){
		InvokeRepeating("IsPlayingCheck", 0, 0.3f);
	}
	
	void IsPlayingCheck () {
		
		if(audioSource.isPlaying && !canReset){
			canReset = true;
			this.gameObject.name = runtimeParameters.runtimeName;
		}
		
		if(!audioSource.isPlaying && canReset){
			canReset = false;
			ResetPlayer();
			// Polling stops once the player has been returned.
			CancelInvoke();
		}
	}
	
	void Update () {
		
		if(!canReset && audioSource.isPlaying){
			canReset = true;
			this.gameObject.name = runtimeParameters.runtimeName;
		}
		
		if(canReset && !audioSource.isPlaying){
			canReset = false;
			ResetPlayer();
		}
	}

	public void Stop(){
		// The scheduled end falls fadeOut seconds ahead on the DSP clock, so the ramp can finish
		// before Update sees that playback has stopped and resets the player.
		StartFadeOut();
		
		if(audioSource != null)
			audioSource.SetScheduledEndTime(AudioSettings.dspTime + fadeOut);
	}
	
	public void ResetPlayer(){
		// Moves the player back to the pool, then restores its name, parent and neutral volume,
		// pitch and pan.
		runtimeManager.occupiedPlayers.Remove(this);
		runtimeManager.freePlayers.Add(this);
		
		this.gameObject.name = "RuntimePlayer (Clone)";
		
		runtimeParameters.ResetParameters();
		
		transform.SetParent(runtimeManager.transform);
		transform.localPosition = Vector3.zero;
		
		audioSource.Stop();
		audioSource.volume = 1;
		audioSource.pitch = 1;
		audioSource.panStereo = 0;
	}

	public void StartFadeIn(){
		// Counts one step per interleaved sample, which matches fadeIn seconds for stereo: 48000
		// Hz and 1 s give 96000 steps. A zero fade makes the step infinite, so gain snaps to its
		// limit on the first sample.
		timeInSamples = AudioSettings.outputSampleRate * 2 * fadeIn;
		
		gain = 0.0;
		counter = 0;
		
		fadingOut = false;
		fadingIn = true;
	}
	
	public void StartFadeOut(){
		timeInSamples = AudioSettings.outputSampleRate * 2 * fadeOut;
		
		// Gain is not reset, so the fade-out ramps down from wherever gain currently is.
		counter = 0;

		fadingIn = false;
		fadingOut = true;
	}

	public void OnAudioFilterRead(float[] data, int channels) {
		for (int i = 0; i < data.Length; i++) {

			if(fadingIn){
				// fade in
				gain += 1f / timeInSamples;   
				counter++;
				if (gain > 1.0) {
					gain = 1.0;
					fadingIn = false;
				}
			}

			if(fadingOut){
				// fade  out
				gain -= 1f / timeInSamples;   
				counter++;
				if (gain < 0.0) {
					gain = 0.0;
					fadingOut = false;
				}
			}

			data[i] = Mathf.Clamp(data[i] * (float)gain, -1f, 1f) ;
		}  
	}
}
