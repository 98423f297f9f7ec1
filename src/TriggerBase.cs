using System;
using UnityEngine;

public class TriggerBase : MonoBehaviour
{
    [Serializable]
    public class TriggerLock
    {
        public string RequiredInventory;
        
        public string BlockMethod = string.Empty;
        
        public GameObject BlockingUnit;
        
        public string BlockedMessage;
        
        public bool PermanentUnlock;
        
        public string DialogToPlay;
        
        public bool Unlocked;
        
        public class LockParam
        {
            public bool Unlocked;
            public string MessageLocalizationID;
        }
        
        /// <summary>
        /// Returns true when the trigger is blocked. blockMessage and dialogmessage are always set,
        /// to empty if there is nothing to show.
        /// </summary>
        public bool Blocks(TriggerBase triggerBase, out string blockMessage, out string dialogmessage)
        {
            blockMessage = string.Empty;
            dialogmessage = string.Empty;
            if(Unlocked)
            {
                return false;
            }
            
            // When a BlockMethod is set, the LevelScript method decides alone through LockParam,
            // and its result is stored in Unlocked. The inventory and unit checks are skipped.
            if(BlockMethod != string.Empty)
            {
                var param = new LockParam();
                InstancedMonoBehaviour<LevelScript>.Instance.SendMessage(BlockMethod, param, SendMessageOptions.DontRequireReceiver);
                Unlocked = param.Unlocked;
                // A receiver that leaves MessageLocalizationID as null still results in a
                // GetData(null) call.
                blockMessage = LocalizationData.GetData(param.MessageLocalizationID);
                return !Unlocked;
            }
            
            // A lock with no item and no blocking unit opens for good the first time it is
            // checked.
            if(RequiredInventory == string.Empty && BlockingUnit == null)
            {
                Unlocked = true;
                return false;
            }
            // The item only unlocks for good when PermanentUnlock is set; otherwise the check runs
            // again on the next trigger.
            if(RequiredInventory != string.Empty && InstancedMonoBehaviour<PlayerInventory>.Instance.HasQuestItem(RequiredInventory))
            {
                if(PermanentUnlock)
                {
                    Unlocked = true;
                }
                return false;
            }
            
            // The unit blocks only while it is active in the hierarchy, so deactivating it clears
            // the block.
            if(BlockingUnit != null && !BlockingUnit.gameObject.activeInHierarchy)
            {
                if(PermanentUnlock)
                {
                    Unlocked = true;
                }
                return false;    
            }
            dialogmessage = DialogToPlay;
            blockMessage = BlockedMessage;
            return true;
        }
    }

    
    public string TriggerName;

	public bool Enabled = true;
	
	public bool DisabledByDefault = false;

	public bool DisplayMessageIfBlocked = true;

    public bool OneTimeUse = false;
    
    public ComicWaypoint ActiveAtWaypoint;
    
    /// <summary>
    /// Defines the current stage of the trigger.
    /// Can be used to controll each trigger-action's active cycle.
    /// </summary>
    public int Stage = 0;
	
	/// <summary>
	/// Used by actions to give a new stage to the trigger because 
	/// the original stage value should not be changed when no OneTimeUse set.
	/// </summary>
	[HideInInspector]
	public int NewStage = 0;
    
    public TriggerLock Lock;
	
	
	void Start()
	{
		// NewStage starts out equal to Stage, so UpdateStage does not change the stage unless an
		// action sets NewStage.
		NewStage = Stage;
		col = GetComponent<Collider>();
	}

    ///
	///important, do not define a trigger as both a component and a gameobject in the level... just put it in the level and make it components of itself
	///
	public void ForceTrigger(){
		// Runs the unblocked actions without the lock and UI checks that Trigger makes.
		if(TriggerName != string.Empty)
		{
			// new event based system message
			EventMessageSystem.MessageEventEventTriggerClicked.Send(this);
			InstancedMonoBehaviour<LevelScript>.Instance.NamedTriggerClicked(this);
		}
		
		GenericTriggerAction[] triggerActions = GetComponentsInChildren<GenericTriggerAction>();
		foreach(GenericTriggerAction triggerAction in triggerActions)
		{
			// An action with Stage -1 runs in every stage; any other value runs only when it
			// matches the trigger's current Stage.
			if(triggerAction.Stage != -1)
				if(triggerAction.Stage != Stage)
					continue;
				
			//If this action only executes when blocked, don't do it
			if(triggerAction.ExecuteOnBlocked)
				continue;
				
			//If this action has already been triggered one before and is set to execute once, don't do it twice
			if(triggerAction.HasBeenExecuted && triggerAction.OneTimeExecute)
				continue;
				
			triggerAction.DoAction(this);
			triggerAction.HasBeenExecuted = true;
		}
	    // The stage changes only after all actions have run, so every action in one firing sees
	    // the same Stage.
	    UpdateStage();
	    return;
	}
	
	
	void FixedUpdate()
	{
		if(ActiveAtWaypoint == null)
			return;
			
		// Turns the collider off when the player is away from ActiveAtWaypoint, so the trigger
		// cannot be clicked there.
		if(ActiveAtWaypoint != null && InstancedMonoBehaviour<ComicInputHandler>.Instance.CurrentWaypoint != ActiveAtWaypoint)
		{
			if(col != null && col.enabled)
			{
				col.enabled = false;
			}
		}
		else
		{
			if(col != null && !col.enabled)
			{
				col.enabled = true;
			}
		}
	}
	
	Collider col;
	
	/// <summary>
	/// The trigger does nothing while any menu, journal, dialog, selected UI object or tutorial is
	/// showing.
	/// </summary>
	public virtual void Trigger()
	{
		if(!Enabled)
		{
			return;
		}
		if(InstancedMonoBehaviour<GameMenu>.Instance && InstancedMonoBehaviour<GameMenu>.Instance.AnyMenuDisplayed)
		{
			return;
		}
		if(Journal.Instance && Journal.Instance.JournalActive)
		{
			return;
		}
		if(InstancedMonoBehaviour<DialogSystem>.Instance.IsShown)
		{
			return;
		}
		if(UICamera.selectedObject != null)
		{
			return;
		}
		if (InstancedMonoBehaviour<TutorialBox>.Instance && InstancedMonoBehaviour<TutorialBox>.Instance.Displaying)
		{
			return;
		}
		bool blocked = false;
		string message = string.Empty;
		string dialogmessage = string.Empty;
		if(Lock != null && Lock.Blocks(this, out message, out dialogmessage))
		{
			blocked = true;
		}
		// TriggerCheating overrides any lock, but Blocks has already run and may have changed
		// Unlocked.
		if(LevelScript.TriggerCheating)
		{
			blocked = false;
		}
		
		if(blocked)
		{
			if(DisplayMessageIfBlocked)
			{
				// This queues the fixed "BlockedMessage" key, not the message returned by the
				// lock.
				InstancedMonoBehaviour<InfoBox>.Instance.AddLocalizedMessageToQueue("BlockedMessage");
			}
			if(dialogmessage != string.Empty)
			{
				InstancedMonoBehaviour<DialogSystem>.Instance.StartDialogTree(dialogmessage);
			}
			// On a block, only actions marked ExecuteOnBlocked run, and named-trigger events are
			// not sent.
			GenericTriggerAction[] triggerActions = GetComponentsInChildren<GenericTriggerAction>();
			foreach(GenericTriggerAction triggerAction in triggerActions)
			{
				if(triggerAction.Stage != -1)
					if(triggerAction.Stage != Stage)
						continue;
					
				//If this action doesn't execute when blocked, don't do it
				if(!triggerAction.ExecuteOnBlocked)
					continue;
					
				//If this action has already been triggered one before and is set to execute once, don't do it twice
				if(triggerAction.HasBeenExecuted && triggerAction.OneTimeExecute)
					continue;
					
				triggerAction.DoAction(this);
				triggerAction.HasBeenExecuted = true;
			}
            UpdateStage();
			return;
		}
		
		if(TriggerName != string.Empty)
		{
			// new event based system message
			EventMessageSystem.MessageEventEventTriggerClicked.Send(this);
			InstancedMonoBehaviour<LevelScript>.Instance.NamedTriggerClicked(this);
		}
		
		GenericTriggerAction[] triggerActions2 = GetComponentsInChildren<GenericTriggerAction>();
		foreach(GenericTriggerAction triggerAction in triggerActions2)
		{
			if(triggerAction.Stage != -1)
				if(triggerAction.Stage != Stage)
					continue;
				
			//If this action only executes when blocked, don't do it
			if(triggerAction.ExecuteOnBlocked)
				continue;
				
			//If this action has already been triggered one before and is set to execute once, don't do it twice
			if(triggerAction.HasBeenExecuted && triggerAction.OneTimeExecute)
				continue;
				
			triggerAction.DoAction(this);
			triggerAction.HasBeenExecuted = true;
		}
        UpdateStage();
	}
	
	public static void CloseOnAnyHandler(object arg1, string arg2)
	{
	}
	
	protected void UpdateStage()
	{
		Stage = NewStage;
	}
	
	public void Use()
	{
		if(OneTimeUse)
		{
			Disable();
		}
	}
	
	public void Disable()
	{
		Enabled = false;
	}
}
