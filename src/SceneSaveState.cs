/*
 * Saves and restores per-scene progress in PlayerPrefs: comic lock counts, the active flags of
 * chosen GameObjects, trigger and animation states, seen tutorials, the current comic waypoint and
 * the current exploration room. Every key starts with the loaded level's name, and indexed data
 * appends the array position, so restoring depends on the inspector arrays keeping their order.
 * Trigger and animation state are copied into small serializable classes, written with a
 * BinaryFormatter and stored as Base64 strings; a SerializationBinder limits which types can be
 * read back. SaveState, LoadState and ClearState each run Initialize first, so they work even if
 * called before Awake.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.IO;

public class SceneSaveState : InstancedMonoBehaviour<SceneSaveState> {

    //Specific to scene to save state of
    public GameObject[] GameObjectsToSaveState;
    /// <summary>
    /// The prefixes are built once in Initialize; a key is the prefix plus an index, and the prefix
    /// plus "count" holds the array length at save time.
    /// </summary>
    private string _saveObjectStatePrefix;

    public TriggerBase[] TriggerTreesToSaveState;
    private string _saveTriggerTreePrefix;

    public Animation[] AnimationsToSaveState;
    private string _saveAnimationPrefix;


    private string _saveComicWaypointPrefix;
    /// <summary>
    /// The current waypoint is saved as its position in this array and read back into the same
    /// array.
    /// </summary>
    private ComicWaypoint[] _allComicWaypoints;

    private string _saveTutorialSeenStatePrefix;
    private TutorialEntryDatabase _tutorialEntryData;

    private string _saveCurrentRoomPrefix;
    /// <summary>
    /// Gathered only when a RoomsManager exists; otherwise it stays null.
    /// </summary>
    private Chapter2ExplorationCamera[] _explorationCameras;

    private string _savedLocksPrefix;

    /// <summary>
    /// While this key exists, LoadState clears the scene's save instead of loading it.
    /// </summary>
    private string _shouldClearSaveKey;

    private RoomsManager _roomsManager;

    private bool _hasBeenInitialized;

	// Use this for initialization
	public void Awake () {
        Initialize();
        SetInstance(this);
	}

    private void Initialize()
    {
        // The flag makes Initialize run once, whether reached from Awake or from an earlier
        // SaveState, LoadState or ClearState call.
        if (_hasBeenInitialized == false)
        {
            _hasBeenInitialized = true;
        
            // Every prefix uses the level name read at this moment, so the component keeps this
            // scene's keys afterwards.
            _saveObjectStatePrefix = Application.loadedLevelName + "-ObjectState_";
            _saveTriggerTreePrefix = Application.loadedLevelName + "-BaseTrigger_";
            _saveAnimationPrefix = Application.loadedLevelName + "-Animation_";
            _saveComicWaypointPrefix = Application.loadedLevelName + "-ComicWaypoint";
            _saveCurrentRoomPrefix = Application.loadedLevelName + "-CurrentRoom";
            _saveTutorialSeenStatePrefix = Application.loadedLevelName + "-TutorialSeen_";
            _savedLocksPrefix = Application.loadedLevelName + "-ComicLockState_";
            _tutorialEntryData = FindObjectOfType<TutorialEntryDatabase>();

            _shouldClearSaveKey = Application.loadedLevelName + "_clear_save";

            // Only logged; SaveState, LoadState and ClearState then skip the tutorial entries.
            if (_tutorialEntryData == null)
            {
                Debug.Log("Could not find tutorialdata!");
            }
        
            _allComicWaypoints = FindObjectsOfType<ComicWaypoint>();

            _roomsManager = FindObjectOfType<RoomsManager>();
            if (_roomsManager != null)
            {
                Debug.Log("Rooms manager found in scene");
                _explorationCameras = FindObjectsOfType<Chapter2ExplorationCamera>();
            }
        }
    }

    public void SaveState()
    {
        if (_hasBeenInitialized == false)
            Initialize();

        //save comic Locks
        for (int i = 0; i < InstancedMonoBehaviour<ComicInputHandler>.Instance.lockCounts.Length; i++)
        {
            // One key per lock slot: the prefix plus the slot index.
            PlayerPrefs.SetInt(_savedLocksPrefix + i, InstancedMonoBehaviour<ComicInputHandler>.Instance.lockCounts[i]);
        }
            //save the current state of objects we want to track (ignores objects that are always active or inactive in the scene

        for (int i = 0; i < GameObjectsToSaveState.Length; i++ )
        {
            // Active state is stored as 1 or 0; LoadState treats only 1 as active.
            PlayerPrefs.SetInt(_saveObjectStatePrefix + i, GameObjectsToSaveState[i].activeSelf ? 1 : 0);
        }

        for (int i = 0; i < TriggerTreesToSaveState.Length; i++ )
        {
            string key = _saveTriggerTreePrefix + i;
            // A new TriggerBaseData per trigger captures the trigger and its GenericTriggerAction
            // components before serialization.
            TriggerBaseData triggerBaseSavedState = new TriggerBaseData();
            triggerBaseSavedState.SetData(TriggerTreesToSaveState[i]);


            SaveObjectToPrefs(key, triggerBaseSavedState);

        }

        for (int i = 0; i < AnimationsToSaveState.Length; i++)
        {
            string key = _saveAnimationPrefix + i;
            AnimationData animSaveState = new AnimationData();
            animSaveState.SetData(AnimationsToSaveState[i]);

            SaveObjectToPrefs(key, animSaveState);

        }

        //save whether explorationtutorials have been seen

            
        for (int i = 0; _tutorialEntryData != null && i < _tutorialEntryData.Entries.Count; i++)
        {
            string key = _saveTutorialSeenStatePrefix + i;
            PlayerPrefs.SetInt(key, _tutorialEntryData.Entries[i].HasBeenShown ? 1 : 0);
        }

            //save current waypoint
        int currentWaypoint = Array.FindIndex(_allComicWaypoints, x => x == InstancedMonoBehaviour<ComicInputHandler>.Instance.CurrentWaypoint);
        // FindIndex yields -1 when the current waypoint is not in _allComicWaypoints, and that -1
        // is stored as is. SaveState always writes this key and ClearState deletes it, so
        // LoadState uses it to tell whether a save exists.
        PlayerPrefs.SetInt(_saveComicWaypointPrefix, currentWaypoint);


            //save current room
        if (_roomsManager != null)
        {
            // Same scheme for the room: the position of CurrentRoom in _explorationCameras, or -1.
            int currentRoom = Array.FindIndex(_explorationCameras, x => x == _roomsManager.CurrentRoom);
            PlayerPrefs.SetInt(_saveCurrentRoomPrefix, currentRoom);
        }
        
        //save state counts to know how big arrays will be
        Debug.Log("Saving scene state");
        // LoadState compares these counts with the current array lengths before reading anything
        // else.
        PlayerPrefs.SetInt(_saveObjectStatePrefix + "count", GameObjectsToSaveState.Length);
        PlayerPrefs.SetInt(_saveTriggerTreePrefix + "count", TriggerTreesToSaveState.Length);
        PlayerPrefs.SetInt(_saveAnimationPrefix + "count", AnimationsToSaveState.Length);
        
        // Flushes PlayerPrefs to disk so the state survives quitting.
        PlayerPrefs.Save();
    }

    /// <summary>
    /// The binder sits on the formatter shared by saving and loading, so every Deserialize call
    /// goes through SaveDataBinder.
    /// </summary>
    private BinaryFormatter _binaryFormatter = new BinaryFormatter { Binder = new SaveDataBinder() };

    private void SaveObjectToPrefs(string key, object objectToBeSaved)
    {
        MemoryStream memoryStream = new MemoryStream();

        _binaryFormatter.Serialize(memoryStream, objectToBeSaved);
        // Base64 turns the binary stream into text, since the value is stored with
        // PlayerPrefs.SetString.
        string serializedObject = Convert.ToBase64String(memoryStream.ToArray());
        PlayerPrefs.SetString(key, serializedObject);
    }


    public void LoadState()
    {
        //incase this object is loaded after referincing scripts
        if (_hasBeenInitialized == false)
            Initialize();

        //if we tagged this level to have no save, clear right before loading.
        if (PlayerPrefs.HasKey(_shouldClearSaveKey))
        {
            // The clear replaces loading entirely; nothing saved is restored on this call.
            ClearState();
            return;
        }

        // PlayerPrefs.GetInt returns 0 for a missing key, so an unsaved scene matches only if all
        // three arrays are empty; with 3 GameObjects and no save, 0 differs from 3 and ClearState
        // runs, writing the counts as 0.
        if (PlayerPrefs.GetInt(_saveObjectStatePrefix + "count") != GameObjectsToSaveState.Length ||
            PlayerPrefs.GetInt(_saveTriggerTreePrefix + "count") != TriggerTreesToSaveState.Length ||
            PlayerPrefs.GetInt(_saveAnimationPrefix + "count") != AnimationsToSaveState.Length)
        {
            //if the sizes of stored values and values we want to save have changed, clear saved state as we dont have enough info to load it
            ClearState();
            return;
        }

        // When the counts match, for example with all arrays empty, a missing waypoint key still
        // means nothing was saved.
        if (!PlayerPrefs.HasKey(_saveComicWaypointPrefix))
        {
            Debug.Log("No save data found for this secene");
            return;
        }

            //Load comic locks
        for (int i = 0; i < InstancedMonoBehaviour<ComicInputHandler>.Instance.lockCounts.Length; i++)
        {
            // A slot with no saved key reads as 0.
            InstancedMonoBehaviour<ComicInputHandler>.Instance.lockCounts[i] = PlayerPrefs.GetInt(_savedLocksPrefix + i);
        }

        //load exploration rooms
        int cameraIndex = 0;
        if (_roomsManager != null)
        {
            cameraIndex = PlayerPrefs.GetInt(_saveCurrentRoomPrefix);
            // Relies on a room index saved earlier; a saved -1 (no current room found) restores
            // no room, and a changed camera set would fall outside the array.
            if (cameraIndex >= 0)
                _explorationCameras[cameraIndex].Initialize();
        }

        
        
        //update current comic waypoint; a saved -1 (no current waypoint found) keeps the scene's own
        int waypointIndex = PlayerPrefs.GetInt(_saveComicWaypointPrefix);
        if (waypointIndex >= 0)
        {
            InstancedMonoBehaviour<ComicInputHandler>.Instance.CurrentWaypoint = _allComicWaypoints[waypointIndex];
            //move to current waypoint without camera until scene loads
            LAHelpers.ExecuteIn(2f, () => InstancedMonoBehaviour<ComicInputHandler>.Instance.ComicMoveToPoint(InstancedMonoBehaviour<ComicInputHandler>.Instance.CurrentWaypoint));
            // Both moves are scheduled through LAHelpers.ExecuteIn with 2f, and the lambdas read
            // CurrentWaypoint when they run, not when scheduled.
            LAHelpers.ExecuteIn(2f, () => InstancedMonoBehaviour<ComicInputHandler>.Instance.AdventureMoveToPoint(InstancedMonoBehaviour<ComicInputHandler>.Instance.CurrentWaypoint));
        }

        //load current exploration room (the cameras are only gathered with a RoomsManager)
        if (_explorationCameras != null && cameraIndex >= 0 && GameObject.Find("RTManager") == null)
        { 
            LAHelpers.ExecuteIn(2f, () =>
            {
                _explorationCameras[cameraIndex].Revealed = true;
            });

            LAHelpers.ExecuteIn(2f, () =>
            {
                _explorationCameras[cameraIndex].RoomOpen = true;
            });
        }
        //load game objects
        for (int i = 0; i < GameObjectsToSaveState.Length; i++)
        {
            // Any value other than 1, including a missing key read as 0, deactivates the object.
            GameObjectsToSaveState[i].SetActive(PlayerPrefs.GetInt(_saveObjectStatePrefix + i) == 1);

        }

        //load saved triggers
        for (int i = 0; i < TriggerTreesToSaveState.Length; i++)
        {
            string key = _saveTriggerTreePrefix + i;
            // Each trigger is restored from the entry at its own index, so the inspector order
            // must match the order at save time.
            TriggerBaseData TriggerState = (TriggerBaseData) LoadObjectDataFromPrefs(key);
            TriggerState.LoadData(ref TriggerTreesToSaveState[i]);
        }

        //load saved animataion
        for (int i = 0; i < AnimationsToSaveState.Length; i++)
        {
            string key = _saveAnimationPrefix + i;
            AnimationData animationData = (AnimationData) LoadObjectDataFromPrefs(key);
            animationData.LoadData(ref AnimationsToSaveState[i]);
        }


        //load whether exploration tutorials have been shown
        for (int i = 0; _tutorialEntryData != null && i < _tutorialEntryData.Entries.Count; i++)
        {
            string key = _saveTutorialSeenStatePrefix + i;
            // Only 1 counts as shown; a missing key reads as 0 and marks the entry unseen.
            _tutorialEntryData.Entries[i].HasBeenShown = PlayerPrefs.GetInt(key) == 1;
        }

        Debug.Log("Loaded save state");

    }

    private object LoadObjectDataFromPrefs(string key)
    {
        string serializedData = PlayerPrefs.GetString(key);

        // GetString returns an empty string for a missing key, which is logged and turned into
        // null.
        if (serializedData == string.Empty)
        {
            Debug.Log("Save data not found for key: " + key );
            return null;
        }

        MemoryStream memoryStream = new MemoryStream(Convert.FromBase64String(serializedData));
        // Deserialize asks the binder for each type named in the stream, so data naming any other
        // type throws SerializationException here.
        return _binaryFormatter.Deserialize(memoryStream);
    }

    /// <summary>
    /// Removes this scene's saved locks, object flags, trigger and animation entries, tutorial
    /// flags and waypoint, and stores the three counts as 0 instead of deleting them.
    /// </summary>
    public void ClearState()
    {
        if (_hasBeenInitialized == false)
            Initialize();

        for (int i = 0; i < InstancedMonoBehaviour<ComicInputHandler>.Instance.lockCounts.Length; i++)
        {
            PlayerPrefs.DeleteKey(_savedLocksPrefix + i);
        }
        //clear all data and counts
        for (int i = 0; i < GameObjectsToSaveState.Length; i++)
        {
            PlayerPrefs.DeleteKey(_saveObjectStatePrefix + i);
        }

        for (int i = 0; i < TriggerTreesToSaveState.Length; i++)
        {
            string key = _saveTriggerTreePrefix + i;
            PlayerPrefs.DeleteKey(key);
        }

        for (int i = 0; i < AnimationsToSaveState.Length; i++)
        {
            string key = _saveAnimationPrefix + i;
            PlayerPrefs.DeleteKey(key);
        }

        for (int i = 0; _tutorialEntryData != null && i < _tutorialEntryData.Entries.Count; i++)
        {
            string key = _saveTutorialSeenStatePrefix + i;
            PlayerPrefs.DeleteKey(key);
        }

        PlayerPrefs.DeleteKey(_saveComicWaypointPrefix);

        // After this, LoadState finds either a count mismatch or no waypoint key and restores
        // nothing until SaveState runs again.
        PlayerPrefs.SetInt(_saveObjectStatePrefix + "count", 0);
        PlayerPrefs.SetInt(_saveTriggerTreePrefix + "count", 0);
        PlayerPrefs.SetInt(_saveAnimationPrefix + "count", 0);

        // Removing the tag here makes a tagged clear happen on one load only.
        PlayerPrefs.DeleteKey(_shouldClearSaveKey);

        PlayerPrefs.Save();
    }

    //only lets the save data types through when reading saved state
    private sealed class SaveDataBinder : SerializationBinder
    {
        public override Type BindToType(string assemblyName, string typeName)
        {
            // Resolves the type from the names in the stream; an unknown name or a type that
            // IsAllowed rejects stops deserialization with an exception.
            Type type = Type.GetType(typeName + ", " + assemblyName);
            if (type == null || !IsAllowed(type))
                throw new SerializationException("Unexpected type in save data: " + typeName);
            return type;
        }

        /// <summary>
        /// Example: List&lt;GenericTriggerData&gt; passes because List&lt;&gt; is the only generic
        /// accepted and its argument is listed; int[] passes through its element type;
        /// Dictionary&lt;string,int&gt; fails.
        /// </summary>
        private static bool IsAllowed(Type type)
        {
            if (type.IsArray)
                return IsAllowed(type.GetElementType());

            if (type.IsGenericType)
            {
                if (type.GetGenericTypeDefinition() != typeof(List<>))
                    return false;
                foreach (Type argument in type.GetGenericArguments())
                {
                    if (!IsAllowed(argument))
                        return false;
                }
                return true;
            }

            // Anything else must be a primitive, string or one of the four save classes nested
            // here.
            return type.IsPrimitive || type == typeof(string) ||
                   type == typeof(TriggerBaseData) || type == typeof(GenericTriggerData) ||
                   type == typeof(AnimationData) || type == typeof(AnimationStateData);
        }
    }

    /// <summary>
    /// Snapshot of one TriggerBase: its Stage and Enabled plus one GenericTriggerData per
    /// GenericTriggerAction on the same GameObject, in GetComponents order.
    /// </summary>
    [Serializable]
    public class TriggerBaseData
    {
        public int Stage;
        public bool Enabled;

        /// <summary>
        /// Private but still written, since BinaryFormatter serializes every field of a
        /// [Serializable] class.
        /// </summary>
        private List<GenericTriggerData> triggerChildren = new List<GenericTriggerData>();

        public void SetData(TriggerBase baseTrigger)
        {
            this.Stage = baseTrigger.Stage;
            this.Enabled = baseTrigger.Enabled;

            // Cleared so that calling SetData again does not append a second set of children.
            triggerChildren.Clear();
            GenericTriggerAction[] genericTriggerComponents = baseTrigger.GetComponents<GenericTriggerAction>();
            foreach (GenericTriggerAction child in genericTriggerComponents)
            {
                GenericTriggerData childData = new GenericTriggerData();
                childData.SetData(child);
                triggerChildren.Add(childData);
            }
        }

        public void LoadData(ref TriggerBase triggerBase)
        {
            triggerBase.Stage = this.Stage;
            triggerBase.Enabled = this.Enabled;

            //load children state
            GenericTriggerAction[] genericTriggers = triggerBase.GetComponents<GenericTriggerAction>();
            // Children are matched by position, so the components must come back in the order they
            // were saved.
            for (int i = 0; i < genericTriggers.Length; i++)
            {
                if (triggerChildren[i] != null)
                {
                    triggerChildren[i].LoadData(ref genericTriggers[i]);
                }
            }
        }
    }

    /// <summary>
    /// Copies HasBeenExecuted and Stage to and from one GenericTriggerAction.
    /// </summary>
    [Serializable]
    public class GenericTriggerData
    {
        public bool HasBeenExecuted;
        public int Stage;

        public void SetData(GenericTriggerAction action)
        {
            this.HasBeenExecuted = action.HasBeenExecuted;
            this.Stage = action.Stage;
        }

        public void LoadData(ref GenericTriggerAction action)
        {
            action.Stage = this.Stage;
            action.HasBeenExecuted = this.HasBeenExecuted;
        }
    }

    /// <summary>
    /// Records the Animation's default clip name and one AnimationStateData per state, in the
    /// component's enumeration order.
    /// </summary>
    [Serializable]
    public class AnimationData
    {
        private string ClipName;
        private List<AnimationStateData> StateData = new List<AnimationStateData>();
        public void SetData(Animation animation)
        {
            StateData.Clear();
            ClipName = animation.clip.name;

            foreach (AnimationState state  in animation)
            {
                Debug.Log("Setting");
                AnimationStateData stateData = new AnimationStateData();
                stateData.SetData(state);
                StateData.Add(stateData);

                // IsPlaying is filled in here from the Animation, since AnimationStateData.SetData
                // only sees the state.
                stateData.IsPlaying = animation.IsPlaying(stateData.Name);
            }
        }

        public void LoadData(ref Animation animation)
        {
            int i = 0;
            //we use name because we will index match items in state data, but we want it to do nothing if it doesnt exist
            foreach (AnimationState state in animation)
            {
                // A state is restored only if the saved entry at the same position has the same
                // name and had advanced past normalized time 0; an entry saved at time 1.2 is
                // played and moved to 1.2.
                if (state.name == StateData[i].Name && StateData[i].NormalizedTime > 0f)
                {
                    animation.Play(StateData[i].Name);
                    // The saved time is applied to any state that had progressed past zero.
                    animation[StateData[i].Name].time = StateData[i].Time;
                }

                i++;
            }

            // For components set to play automatically, the default clip is played again after the
            // per-state restore.
            if (animation.playAutomatically)
            {
                animation.Play(ClipName);
            }
        }
    }

    /// <summary>
    /// LoadData reads Name, NormalizedTime and Time; the other fields are captured alongside them.
    /// </summary>
    [Serializable]
    public class AnimationStateData
    {
        public float Speed;
        public float NormalizedTime;
        public float Time;
        public bool Enabled;
        public string Name;
        public float Weight;

        public bool IsPlaying;

        public void SetData(AnimationState state)
        {
            Name = state.name;
            Speed = state.speed;
            NormalizedTime = state.normalizedTime;
            Time = state.time;
            Enabled = state.enabled;
            Weight = state.weight;
        }
    }
}
