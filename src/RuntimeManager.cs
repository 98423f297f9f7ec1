/*
 * Pools audio voices: Awake clears old players and creates numberOfVoices RuntimePlayer children
 * in freePlayers, and each player returns from occupiedPlayers to freePlayers through ResetPlayer
 * when its sound ends. The stop and set methods scan occupiedPlayers, match on audio node ID,
 * event node ID, target or mixer group, and act on every match.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.Audio;
using Renronex;

[Prefab("RuntimeManager", true)]
[ExecuteInEditMode]
public class RuntimeManager : SuperSingleton<RuntimeManager> {

	/// <summary>
	/// ResetPlayer moves a player from occupiedPlayers to freePlayers, and ResetManager empties
	/// both lists.
	/// </summary>
	public List<RuntimePlayer> 				freePlayers;
	public List<RuntimePlayer> 				occupiedPlayers;

    public bool                             useLegacy           = true;

	public int								numberOfVoices		= 128;

    public static int                       sequentialPlaybackID = 1;

	//=========================================================================================
	// DEBUG
	//=========================================================================================

	[DebugButton]
	public void LoadLevel()
	{
		Application.LoadLevel("ShabbaTest");
	}
	//=========================================================================================
	// Stop Sounds
	//=========================================================================================
	
	[DebugButton]	
	public void StopAll(){
		// Null slots are skipped, and Stop only fades the player and schedules its end without
		// removing it from occupiedPlayers, so the count and indices hold steady through the loop.
		for(int i=0; i < occupiedPlayers.Count; i++){
			if(occupiedPlayers[i] != null){
				occupiedPlayers[i].Stop();
			}
		} 
	}
	
	public void StopAll(GameObject targetGameObject){
		for(int i=0; i < occupiedPlayers.Count; i++){
			if(occupiedPlayers[i] != null){
				// Unity's overloaded equality means a null target matches players whose target is
				// unset or already destroyed.
				if(occupiedPlayers[i].runtimeParameters.targetGameObject == targetGameObject){
					occupiedPlayers[i].Stop();
				}
			}
		} 
	}
	
	public void Stop(int ID, GameObject targetGameObject){
		for(int i=0; i < occupiedPlayers.Count; i++){
			if(occupiedPlayers[i] != null){
				// Matches the audio node ID, unlike StopEvent, which matches the event node, and
				// every player with that ID on that target is stopped.
				if(occupiedPlayers[i].runtimeParameters.audioNode.uniqueID == ID){
					if(occupiedPlayers[i].runtimeParameters.targetGameObject == targetGameObject){
						occupiedPlayers[i].Stop();
					}
				}
			}
		}
	}
	
	public void Stop(int ID){
		for(int i=0; i < occupiedPlayers.Count; i++){
			if(occupiedPlayers[i] != null){
				if(occupiedPlayers[i].runtimeParameters.audioNode.uniqueID == ID){
					occupiedPlayers[i].Stop();
				}
			}
		} 
	}
	
	public void StopEvent(int ID){
		for(int i=0; i < occupiedPlayers.Count; i++){
			if(occupiedPlayers[i] != null){
				// Matches the event node that started the player rather than the audio node it
				// plays.
				if(occupiedPlayers[i].runtimeParameters.eventNode.uniqueID == ID){
					occupiedPlayers[i].Stop();
				}
			}
		} 
	}
	
	public void StopEvent(int ID, GameObject targetGameObject){
		for(int i=0; i < occupiedPlayers.Count; i++){
			if(occupiedPlayers[i] != null){
				if(occupiedPlayers[i].runtimeParameters.eventNode.uniqueID == ID){
					if(occupiedPlayers[i].runtimeParameters.targetGameObject == targetGameObject){
						occupiedPlayers[i].Stop();
					}
				}
			}
		} 
	}
	
	public void StopMixerGroup(AudioMixerGroup mixerGroup){
		
		// FindMatchingGroups searches the same mixer by this group's name, so players on the
		// matching groups are stopped as well as those routed to mixerGroup.
		AudioMixerGroup[] mixerGroupChildren = mixerGroup.audioMixer.FindMatchingGroups(mixerGroup.name);
		
		// Without a result array the method returns before checking any player, including those on
		// mixerGroup itself.
		if (mixerGroupChildren == null){
			return;
		} 

		for(int i=0; i < occupiedPlayers.Count; i++){
			if(occupiedPlayers[i] != null){
				for(int x=0; x < mixerGroupChildren.Length; x++){
					if(occupiedPlayers[i] != null){
						if(occupiedPlayers[i].runtimeParameters.audioNode.mixerGroupProperties.mixerGroup == mixerGroupChildren[x]){
							occupiedPlayers[i].Stop();
						}
					}
				}
				
				if(occupiedPlayers[i] != null){
					if(occupiedPlayers[i].runtimeParameters.audioNode.mixerGroupProperties.mixerGroup == mixerGroup){
						occupiedPlayers[i].Stop();
					}
				}
			}
		}
	}
	
	public void StopMixerGroup(AudioMixerGroup mixerGroup, GameObject targetGameObject){
		
		AudioMixerGroup[] mixerGroupChildren = mixerGroup.audioMixer.FindMatchingGroups(mixerGroup.name);
		
		if (mixerGroupChildren == null){
			return;
		} 

		for(int i=0; i < occupiedPlayers.Count; i++){
			for(int x=0; x < mixerGroupChildren.Length; x++){
				if(occupiedPlayers[i] != null){
					if(occupiedPlayers[i].runtimeParameters.audioNode.mixerGroupProperties.mixerGroup == mixerGroupChildren[x]){
						if(occupiedPlayers[i].runtimeParameters.targetGameObject == targetGameObject){
							occupiedPlayers[i].Stop();
						}
					}
				}
			}
			
			if(occupiedPlayers[i] != null){
				if(occupiedPlayers[i].runtimeParameters.audioNode.mixerGroupProperties.mixerGroup == mixerGroup){
					if(occupiedPlayers[i].runtimeParameters.targetGameObject == targetGameObject){
						occupiedPlayers[i].Stop();
					}
				}
			}
		}
	}

	//=========================================================================================
	// Modify sounds in runtime
	//=========================================================================================
	public void SetVolume(int ID, GameObject targetGameObject, float volume){
		// Volume is multiplied, not set: a player at 0.8 given 0.5 ends at 0.4, while pitch factor
		// 1 and pan offset 0 leave the rest unchanged.
		for(int i=0; i < occupiedPlayers.Count; i++){
			if(occupiedPlayers[i] != null){
				if(occupiedPlayers[i].runtimeParameters.audioNode.uniqueID == ID){
					if(occupiedPlayers[i].runtimeParameters.targetGameObject == targetGameObject){
						occupiedPlayers[i].ApplyPlaybackSettings(volume, 1f, 0f, 0f);
					}
				}
			}
		}
	}
	
	public void SetPitch(int ID, GameObject targetGameObject, float pitch){
		// The factor multiplies the current pitch, and a negative product is discarded, so pitch 1
		// times -0.5 stays at 1.
		for(int i=0; i < occupiedPlayers.Count; i++){
			if(occupiedPlayers[i] != null){
				if(occupiedPlayers[i].runtimeParameters.audioNode.uniqueID == ID){
					if(occupiedPlayers[i].runtimeParameters.targetGameObject == targetGameObject){
						occupiedPlayers[i].ApplyPlaybackSettings(1f, pitch, 0f, 0f);
					}
				}
			}
		}
	}
	
	public void SetPan(int ID, GameObject targetGameObject, float pan){
		// Pan is added to the current stereo pan, so 0.2 plus 0.3 gives 0.5, and repeated calls
		// accumulate.
		for(int i=0; i < occupiedPlayers.Count; i++){
			if(occupiedPlayers[i] != null){
				if(occupiedPlayers[i].runtimeParameters.audioNode.uniqueID == ID){
					if(occupiedPlayers[i].runtimeParameters.targetGameObject == targetGameObject){
						occupiedPlayers[i].ApplyPlaybackSettings(1f, 1f, pan, 0f);
					}
				}
			}
		}
	}
	//=========================================================================================
	// Unity Functions
	//=========================================================================================
	
	void OnEnable () {
			
	}
	
	void OnDisable() {

	}
	
	void EditorUpdate () {

		if(occupiedPlayers.Count == 0){
			DestroyImmediate(this.gameObject);
		}
	}
	
	void ResetManager () {
		
		// Destroy is deferred to the end of the frame and is used in play mode, while in edit mode
		// DestroyImmediate removes the objects at once.
		for(int i=0; i < freePlayers.Count; i++){

			if(Application.isPlaying){	
				Destroy(freePlayers[i].gameObject);
			}
			
			if(!Application.isPlaying){	
				DestroyImmediate(freePlayers[i].gameObject);
			}
		} 
		
		for(int i=0; i <	occupiedPlayers.Count; i++){

			if(Application.isPlaying){	
				Destroy(occupiedPlayers[i].gameObject);
			}
			
			if(!Application.isPlaying){	
				DestroyImmediate(occupiedPlayers[i].gameObject);
			}
		}
		
		freePlayers.Clear();
		occupiedPlayers.Clear();
	}
	
	void Awake () {
		
		DontDestroyOnLoad(this);
		
		// Clearing first means a repeated Awake rebuilds the pool instead of adding another
		// numberOfVoices players on top.
		ResetManager();

		for(int i=0; i < numberOfVoices; i ++){
			// Each voice is a fresh copy of the RuntimePlayer resource placed at the manager's
			// origin, so the default of 128 loads and instantiates it 128 times.
			GameObject runtimePlayer = (GameObject)Instantiate(Resources.Load<GameObject>("RuntimePlayer"));
			runtimePlayer.transform.SetParent(this.transform);
			runtimePlayer.transform.localPosition = Vector3.zero;
			freePlayers.Add(runtimePlayer.GetComponent<RuntimePlayer>());
		}
	}
}
