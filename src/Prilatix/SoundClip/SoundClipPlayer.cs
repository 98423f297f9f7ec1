using UnityEngine;
namespace Prilatix.SoundClip
{
    [RequireComponent(typeof(AudioSource))]
    [ExecuteInEditMode]
	public class SoundClipPlayer : MonoBehaviour
	{
		public AudioSource audioSource;
		public RuntimeParameters runtimeParameters;
		[Range(0,15)] public float fadeIn;
		[Range(0,15)] public float fadeOut;
        
		private SoundClipPlaybackManager runtimeManager;
		/// <summary>
		/// Release needs a playing then stopped transition, so a voice is freed only after it has
		/// been seen playing.
		/// </summary>
		private bool canReset;
		private bool fadingIn;
		private bool fadingOut;
		private float timeInSamples;
		private double gain;
		private int counter;

		#region Functions
		
		void OnEnable()
		{
			audioSource = GetComponent<AudioSource>();
			runtimeManager = SoundClipPlaybackManager.Instance;
		}

        void OnDisable()
        {

        }

		void EditorUpdate()//weird this was in Update before, but some bug made it turn into this on recompile
		{
			if(audioSource.isPlaying && canReset == false)
			{
				canReset = true;
				gameObject.name = runtimeParameters.runtimeName;//wow bug: dont set this on instantiation as playtime changes editor renders etc, but rather when sound actually plays
				if (runtimeParameters.targetGameObject != null)
				{
					transform.SetParent(runtimeParameters.targetGameObject.transform);//not very efficitent, could be replaced with a more fixed hierarchy of playbackmanager and only manage localpos and playback, where this was a dirty solution resulting in possibly transform heaven
					transform.localPosition = Vector3.zero;
				}
				
			}

            if(!audioSource.isPlaying && canReset == true)
            {
                canReset = false;
                ResetPlayer();
            }
		}
		
		public void StartIsPlayingCheck()
		{
		  // Polls every 0.3 s starting immediately. The poll is cancelled only when the voice is
		  // released.
		  InvokeRepeating("IsPlayingCheck", 0,0.3f);
		}
		
		private void IsPlayingCheck()
		{
			if(audioSource.isPlaying && canReset == false)
			{
				canReset = true;
				gameObject.name = runtimeParameters.runtimeName;
				if (runtimeParameters.targetTransform != null)
				{
					transform.SetParent(runtimeParameters.targetTransform);
					transform.localPosition = Vector3.zero;
				}
			}
			if(!audioSource.isPlaying && canReset == true)
			{
				canReset = false;
				ResetPlayer();
				CancelInvoke();
			}
		}
		
		//this is used for legacy playback, new version should do it different in my opinion, ie check if already someone of this clip played, and use the temp gameobject as pointer
        public void Play(SoundClip sClip, Transform targetTransform, AudioClip aClip)
		{
			runtimeParameters.runtimeName = sClip.name;
			runtimeParameters.targetTransform = targetTransform;//place runtimeplayer in targets hierarchy
			// The manager's Stop(ID) finds this voice through this ID.
			runtimeParameters.runtimeID = sClip.ID;
			fadeIn = sClip.clipSettings.fadeIn;
			fadeOut = sClip.clipSettings.fadeOut;
            // Fade state is set before playback starts, so the first buffer begins at gain 0.
            StartFadeIn();//a soft start on volume to get rid of the clicks black magic, see OnaudioReadFilter
            audioSource.clip = aClip;
			audioSource.loop = sClip.clipSettings.loop;
            audioSource.volume = sClip.clipSettings.volume;
            audioSource.pitch = sClip.clipSettings.pitch;
            audioSource.outputAudioMixerGroup = sClip.clipSettings.mixergroup;
            // The delay is measured on the DSP clock, so a delay of 0.5 starts the clip half a
            // second after this call.
            audioSource.PlayScheduled(AudioSettings.dspTime + sClip.clipSettings.delay);//delay the beginning, possibly from 0.1 up to highest float precision
            StartIsPlayingCheck();//a super poll mehcanism
		}

		public void Stop()
		{
            StartFadeOut();//the fun begins 0.5 is an eternity, contemplate knowing what you hear in zero to 0.01 sec?
            // The source ends exactly when the fade completes. With fadeOut 0 the gain drops to 0
            // at the next sample.
            audioSource.SetScheduledEndTime (AudioSettings.dspTime + fadeOut);
		}
		
		public void ResetPlayer()
		{
			// Returns the voice to the free list and clears its name, parent, position and source
			// settings for reuse.
			runtimeManager.occupiedPlayers.Remove(this);
			runtimeManager.freePlayers.Add(this);
			gameObject.name = "SoundClipPlayer(Clone)";
			transform.SetParent(runtimeManager.transform);
			transform.localPosition = Vector3.zero;
			audioSource.Stop();
			audioSource.volume = 1;
            audioSource.pitch = 1;
			audioSource.panStereo = 0;
		}
		#endregion

		#region AudioFilter Functions
		public void StartFadeIn()
		{
			// Counts interleaved values assuming two channels: 48000 Hz and fadeIn 1 gives 96000
			// values, one second of stereo.
			timeInSamples = AudioSettings.outputSampleRate * 2 * fadeIn;
			gain = 0;
			counter = 0;
			fadingOut = false;
			fadingIn = true;
		}

        public void StartFadeOut()
		{
			// Gain is not reset, so fading out from 0.5 reaches silence in half of fadeOut.
			timeInSamples = AudioSettings.outputSampleRate * 2 * fadeOut;
			counter = 0;
			fadingIn = false;
			fadingOut = true;
		}

        public void OnAudioFilterRead(float[] data, int channels)//this literally does nothing but make process calls on data we write to the bus this ends up on, not very expensive rather efficient
        {
            for (int index = 0; index < data.Length; index++)
			{
				if(fadingIn)
				{
					// With fadeIn 0 the step is infinite and gain reaches 1 on the first sample.
					gain += 1.0f / timeInSamples;
					counter++;
					if(gain > 1.0f)
					{
						gain = 1.0f;
						fadingIn = false;
					}
				}

				if(fadingOut)
				{
					gain -= 1.0f / timeInSamples;
					counter++;
					if(gain < 0.0f)
					{
						gain = 0.0f;
						fadingOut = false;
					}
				}

				// The gain scales every interleaved sample, and the result is clamped to the range
				// -1 to 1.
				data[index] = Mathf.Clamp(data[index] * (float)gain, -1f, 1f);
			}
        }
		#endregion
    }
}
