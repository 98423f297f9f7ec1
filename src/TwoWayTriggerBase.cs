using UnityEngine;

public class TwoWayTriggerBase : TriggerBase
{
	
	public TwoWayTriggerBase LinkedTo;
	
	/// <summary>
	/// Fires the linked partner first with linked=true, then this trigger's own actions with
	/// linked=false.
	/// </summary>
	public override void Trigger ()
	{
		if(!Enabled){
			return;
		}
		Debug.Log("Two way trigger start " + Stage, gameObject);
		
		if(LinkedTo != null)
		{
			// LinkedTrigger is not checked for Enabled at this point; TriggerActions checks the
			// partner's own Enabled later.
			LinkedTo.LinkedTrigger(this);
		}
		
		TriggerActions(false);
	}
	
	/// <summary>
	/// linked is true when the call came through a partner. It filters actions by ExecuteOnLinked
	/// and otherwise follows the same rules as TriggerBase.Trigger.
	/// </summary>
	private void TriggerActions(bool linked)
	{
		Debug.Log("Two way trigger actions " + linked +" " + Stage, gameObject);
		if(!Enabled){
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
		// TutorialBox.Instance is used without a null check here, unlike in TriggerBase.
		if(InstancedMonoBehaviour<TutorialBox>.Instance.Displaying)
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
		if(LevelScript.TriggerCheating)
		{
			blocked = false;
		}
		
		if(blocked)
		{
			// Unlike TriggerBase, this shows the lock's own message, which is already localized or
			// plain text, rather than a fixed key.
			if(message != string.Empty)
			{
				InstancedMonoBehaviour<InfoBox>.Instance.AddMessageToQueue(message);
			}
			if(dialogmessage != string.Empty)
			{
				InstancedMonoBehaviour<DialogSystem>.Instance.StartDialogTree(dialogmessage);
			}
			GenericTriggerAction[] triggerActions = GetComponentsInChildren<GenericTriggerAction>();
			foreach(GenericTriggerAction triggerAction in triggerActions)
			{
				
				//If this action depends on the link state, check it
				if(triggerAction.ExecuteOnLinked != GenericTriggerAction.ExecuteOnLinkedType.EXECUTE_ANY)
				{
					//If not linked, don't execute actions that only execute linked
					if(triggerAction.ExecuteOnLinked == GenericTriggerAction.ExecuteOnLinkedType.EXECUTE_ONLY_LINKED && !linked)
						continue;
						
					//If linked, don't execute actions that can't be executed linked
					if(triggerAction.ExecuteOnLinked == GenericTriggerAction.ExecuteOnLinkedType.EXECUTE_NEVER_LINKED && linked)
						continue;
				}
				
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
			
			//If this action depends on the link state, check it
			if(triggerAction.ExecuteOnLinked != GenericTriggerAction.ExecuteOnLinkedType.EXECUTE_ANY)
			{
				//If not linked, don't execute actions that only execute linked
				if(triggerAction.ExecuteOnLinked == GenericTriggerAction.ExecuteOnLinkedType.EXECUTE_ONLY_LINKED && !linked)
					continue;
					
				//If linked, don't execute actions that can't be executed linked
				if(triggerAction.ExecuteOnLinked == GenericTriggerAction.ExecuteOnLinkedType.EXECUTE_NEVER_LINKED && linked)
					continue;
			}
			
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
			Debug.Log("Executing " + triggerAction + " " + TriggerName, gameObject);
			triggerAction.HasBeenExecuted = true;
		}
        UpdateStage();
	}
	
	public virtual void LinkedTrigger(TwoWayTriggerBase from)
	{
		Debug.Log("Two way linked trigger actions " + from + " " + Stage, gameObject);
		TriggerActions(true);
	}
}
