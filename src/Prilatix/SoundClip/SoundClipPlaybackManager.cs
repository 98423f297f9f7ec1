using System.Collections.Generic;
using UnityEngine;

namespace Prilatix.SoundClip
{
	[ExecuteInEditMode]
	[Prefab("SoundClipPlaybackManager")]
	public class SoundClipPlaybackManager : SuperSingleton<SoundClipPlaybackManager> 
	{
		public List<SoundClipPlayer> freePlayers;
		public List<SoundClipPlayer> occupiedPlayers;//editor script uses these to create the list
		/// <summary>
		/// Read only in Awake, so changing it later has no effect until the next Awake.
		/// </summary>
		public int numberOfVoices = 128;//best to run with altier voice limit but for source audio works well, handling was done with unitys legacy playback in mind
		public static int playbackInstanceID = 1;

		#region Public Functions
		//needed to create new instaces of audiosource with clip. plays a single clip, still very efficient
		public void Play(SoundClip sClip, Transform targetTransform, AudioClip aClip)
		{
			// When every voice is busy the request is dropped with a warning, and no playing voice
			// is taken over.
			if (freePlayers.Count == 0)//yes we need to hard limit a bit, if wanted dynamic than autoinstantiate
			{
				Debug.LogWarning("AUDIONODES: No free RuntimePlayer available, increase the number of Voices on the RuntimeManager Prefab.");//this could be reworked to a breach delay
				return; 
			}
            // Uses the first free voice, while released voices are appended to the end.
            SoundClipPlayer tempPlayer = freePlayers[0];//pop
            freePlayers.Remove(tempPlayer);
            occupiedPlayers.Add(tempPlayer);//swap
            tempPlayer.Play(sClip, targetTransform, aClip);
        }
		
		[Renronex.DebugButton]
		public void StopAll()
		{
			// Stop only starts a fade. Voices leave this list later through their playing check,
			// so the list is not changed during this loop.
			for( int i = 0; i < occupiedPlayers.Count; i++)
			{
				occupiedPlayers[i].Stop();
			}
		}
		
		public void Stop(string ID)
		{
			
			for (int i = 0; i < occupiedPlayers.Count; i++ )
			{
				if (occupiedPlayers[i].runtimeParameters.runtimeID == ID)
				{
                    occupiedPlayers[i].Stop();
				}
			}
		}

        public void Stop(string ID, Transform targetTransform)
        {

            for (int i = 0; i < occupiedPlayers.Count; i++)
            {
                if (occupiedPlayers[i].runtimeParameters.runtimeID == ID && occupiedPlayers[i].runtimeParameters.targetTransform == targetTransform)
                {
                    occupiedPlayers[i].Stop();
                }
            }
        }

		#endregion

		void OnEnable()
		{

		}

        void OnDisable()
        {

        }

        /// <summary>
        /// Destroys the manager as soon as no voice is occupied.
        /// </summary>
        void EditorUpdate()//for edit mode script behavior
		{
			if(occupiedPlayers.Count == 0)
			{
				DestroyImmediate(gameObject);//better than saving the scene
			}
		}

        void ResetManager()
        {
            for (int i = 0; i < freePlayers.Count; i++)
            {
                // Destroy cannot be used outside play mode, hence DestroyImmediate there.
                if (Application.isPlaying)
                {
                    Destroy(freePlayers[i].gameObject);
                }
                if (!Application.isPlaying)//To penatrate playmode to control editor state for editor sanity
                {
                    DestroyImmediate(freePlayers[i].gameObject);
                }

            }

            for (int i = 0; i < occupiedPlayers.Count; i++)
            {
                if (Application.isPlaying)
                {
                    Destroy(occupiedPlayers[i].gameObject);
                }
                if (!Application.isPlaying)
                {
                    DestroyImmediate(occupiedPlayers[i].gameObject);
                }

            }

            freePlayers.Clear();
            occupiedPlayers.Clear();
        }

		void Awake() 
        {
            // Existing children are cleared before the pool is rebuilt. Building it needs a
            // Resources prefab named SoundClipPlayer that carries a SoundClipPlayer component.
            ResetManager();
            //Here we create the runtimeplayers and put them on the freelist, we add the constructed players and behaviour to the gameobject.
            //This should probably not be created untill needed, but it might have an effect on the couroutines, which would need a check on the manager
            //not sure though.
            for (int i = 0; i < numberOfVoices; i++)
			{
                GameObject soundClipPlayer = Instantiate(Resources.Load<GameObject>("SoundClipPlayer"));
				soundClipPlayer.transform.SetParent(transform);
				soundClipPlayer.transform.localPosition = Vector3.zero;
				freePlayers.Add(soundClipPlayer.GetComponent<SoundClipPlayer>());
			}
		}
	}
}
