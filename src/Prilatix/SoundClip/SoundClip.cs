using UnityEngine;
using System;
using System.Collections.Generic;
namespace Prilatix.SoundClip
{
	#region Types
	[Serializable]
	public class ClipSettings//this was usefull since we were using old inspector and could setup this all in a haven of foldout and specifics
	{
		public UnityEngine.Audio.AudioMixerGroup mixergroup;//see http://docs.unity3d.com/Documentation/Manual/AudioMixerAudioSources.html and related scripting components
		public float fadeIn = 0.0f;
		public float fadeOut = 0.0f;
		public bool loop = false;
		public float delay = 0.0f;
		public float volume = 1.0f;
		public float pitch = 1.0f;

	}

#endregion

	[Serializable]
	/* This version of SoundClip was created to support the new sequencers in AA. Functionality remained the
	* same but all the foldouts were moved to a new sequencer.
	* */
	public class SoundClip : ScriptableObject
	{
		[SerializeField] public List<AudioClip> clip = new List<AudioClip>(); //for simple support before we had a better list
		[SerializeField] public List<UnityEngine.Object> sClips = new  List<UnityEngine.Object>();//using new class, but with drag and drop support
		public Texture2D[] triggerModeImages;
		public SoundClipTriggerMode triggerMode;
		public ClipSettings clipSettings;
		public string ID;
		/// <summary>
		/// Sequence position. Being private and unserialized, it starts at 0 when the asset loads.
		/// </summary>
		private int _sequenceIndex;


		public void OnEnable()//this makes the clip created with a unity ID at instatiation, you could also populate this in prefs or other where global manager needs to keep track of asset
		{
			// An existing ID is kept, so a serialized ID survives reloads.
			ID = MakeUniqueID();//everyone gets IDs
		}

		#region BuildIn Support For old version

		public static void TryPlaySoundClip(SoundClip soundClip)
		{
			if(soundClip != null)
			{
				soundClip.Play();
			}
		}

        public static void TryStopSoundClip(SoundClip soundClip)
		{
			if(soundClip  != null  )
			{
				soundClip.Stop();
			}
		}

#endregion

#region Public Methods

		private string MakeUniqueID()
		{
			if (ID == null)
			{
				return Guid.NewGuid().ToString(); //Ugly but working method thanks to untiy guids and guid's to string incompability, generates unique ids which work for all purpouses outside super dupers volume
			}
			return ID;
		}

        /// <summary>
        /// In every mode sClips must be non-empty with no null entries. Entries count only if their
        /// exact type is AudioClip or SoundClip, so other types are skipped.
        /// </summary>
        private void PlayBackDecision(Transform targetTransform)
        {
            #region SFX
            // Only the first entry is played.
            if(triggerMode == SoundClipTriggerMode.SFX)//this is "one shot" mode, and uses the n references from inspector to sounds or other clips
				{
					if(sClips[0].GetType() == typeof(AudioClip))
					{
						var theClip = sClips[0] as AudioClip;
						SoundClipPlaybackManager.Instance.Play(this, targetTransform, theClip);
					}

					if(sClips[0].GetType() == typeof(SoundClip))
				   {
						var nextClip = sClips[0] as SoundClip;
						// Overwrites the child asset's ID so that Stop on this clip also stops the
						// child's voices. A child shared by two parents keeps the last parent's
						// ID.
						nextClip.ID = ID;
                        
                        if(targetTransform != null)
						{
							nextClip.Play(targetTransform);
						}
						else
						{
						nextClip.Play();
						}
					}
				}
			#endregion
			#region MULTI
			// Starts every entry at once, and each AudioClip takes its own voice.
			if(triggerMode == SoundClipTriggerMode.MULTI)
			{
				for (var i = 0; i < sClips.Count; i++ )
				{
					if(sClips[i].GetType() == typeof(AudioClip))
					{
                        var theClip = sClips[i] as AudioClip;
                        SoundClipPlaybackManager.Instance.Play(this, targetTransform, theClip);
					}
					if(sClips[i].GetType() == typeof(SoundClip))
					{
						var nextClip = sClips[i] as SoundClip;
						nextClip.ID = ID;
						if (targetTransform != null)
						{
							nextClip.Play(targetTransform);
						}
						else
						{
							nextClip.Play();
						}
					}
				}
			}
			#endregion
			#region RANDOM
			if(triggerMode == SoundClipTriggerMode.RANDOM)
			{
				// This local is not the _sequenceIndex field, so random play never moves the sequence position.
				var randomIndex = UnityEngine.Random.Range(0, sClips.Count);
				if (sClips[randomIndex].GetType() == typeof(AudioClip))
				{
                    var theClip = sClips[randomIndex] as AudioClip;
                    SoundClipPlaybackManager.Instance.Play(this, targetTransform, theClip);
				}
				if(sClips[randomIndex].GetType() == typeof(SoundClip))
				{
					SoundClip nextClip = sClips[randomIndex] as SoundClip;
					nextClip.ID = ID;
					if (targetTransform != null)
					{
						nextClip.Play(targetTransform);
					}
					else
					{
						nextClip.Play();
					}
				}
			}
			#endregion
			#region SEQUENCE
			if(triggerMode == SoundClipTriggerMode.SEQUENCE)
			{
				// With 3 entries the play order is 0, 1, 2, 0, and so on.
				if(_sequenceIndex >= sClips.Count)
				{
					_sequenceIndex = 0;
				}
				if(sClips[_sequenceIndex].GetType() == typeof(AudioClip))
				{
                    var theClip = sClips[_sequenceIndex] as AudioClip;
                    SoundClipPlaybackManager.Instance.Play(this, targetTransform, theClip);
				}
				if(sClips[_sequenceIndex].GetType() == typeof(SoundClip))
				{
					SoundClip nextClip = sClips[_sequenceIndex] as SoundClip;
					nextClip.ID = ID;
					if (targetTransform != null)
					{
						nextClip.Play(targetTransform);
					}
					else
					{
						nextClip.Play();
					}
				}
				if (_sequenceIndex < sClips.Count)
				{
					_sequenceIndex++;
				}
			}
#endregion
        }

        public void ResetSequence()
        {
            if(triggerMode == SoundClipTriggerMode.SEQUENCE)
            {
                _sequenceIndex = 0;
            }
        }

        public void ResetSequence(int index)
        {
            // An index equal to Count is accepted and wraps to 0 on the next play.
            if (triggerMode == SoundClipTriggerMode.SEQUENCE && index <= sClips.Count)
            {
                _sequenceIndex = index;
            }
        }

        public void Play()
        {
            PlayBackDecision(null);
        }

        public void Play(Transform targetTransform)
        {
            PlayBackDecision(targetTransform);
        }

        public void Stop()
        {
            // Stops every voice carrying this ID, whatever its target.
            SoundClipPlaybackManager.Instance.Stop(ID);
        }

        public void Stop(Transform targetTransform)
        {
            // Stops only voices whose target is this same transform. A null transform matches
            // clips played without a target.
            SoundClipPlaybackManager.Instance.Stop(ID, targetTransform);
        }
        #endregion
    }
}
