/*
 * Gathers the ComicPanelEvent children of this object and runs them against one ComicWaypoint.
 * Create collects the events and subscribes to ComicInputHandler's arrive and leave notifications.
 * On arrival at Waypoint the collection registers itself with the handler, runs ExecuteOnArrival
 * events and checks whether it can unregister. Each later Execute call is one tap: it advances
 * tapIndex once the current stage's blocking events have finished, then runs the events with that
 * ExecuteIndex. Events call back into CheckRemove through Finish, and the collection unregisters
 * once nothing relevant is left unfinished.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class ComicPanelEventCollection : MonoBehaviour 
{
    /// <summary>
    /// Create fills this from child components; entries already listed are kept and duplicates are
    /// skipped. The loops below skip null entries and events on inactive objects.
    /// </summary>
    public List<ComicPanelEvent> Events;
    public ComicWaypoint Waypoint;
    /// <summary>
    /// When true, Start does not call Create; it must be called elsewhere or from the context menu,
    /// and it then checks arrival against the current waypoint at once.
    /// </summary>
    public bool Conditional;

    /// <summary>
    /// -1 is the arrival stage. Example: with every arrival event finished, the first Execute
    /// raises it to 0 and runs the ExecuteIndex 0 events.
    /// </summary>
    private int tapIndex = -1;
    // You really only need this when debugging "Remove not removing bug". Will help finding out why a certain collection is removed/not removed
    // Use it along the context menu function "OutputState"
    private bool _debugRemoveCheck = false; 

    void Start()
    {
        if(!Conditional)
            Create();

        // Runs after 0.1 s. If the comic already sits on this waypoint, no arrival notification
        // will come for it, so arrival is handled directly here.
        LAHelpers.ExecuteIn(0.1f, () => {

            if(InstancedMonoBehaviour<ComicInputHandler>.Instance.CurrentWaypoint == Waypoint)
            {
                ArrivedAtWaypoint(InstancedMonoBehaviour<ComicInputHandler>.Instance.CurrentWaypoint);
            }
        }, null);
    }

   	// Adds all events of this collection to the ComicInputHandler and only activates the collection when CurrentWaypoint == Waypoint
    // This allows you to use the event collection to time certain events outside a page/waypoint/move
    public void Create()
    {
        if(Conditional)
            Debug.Log("Starting conditional: " + name);

        // Without a Waypoint nothing is subscribed, but the events are still gathered below.
        if(Waypoint != null)
        {
            if(InstancedMonoBehaviour<ComicInputHandler>.Instance)
            {
                InstancedMonoBehaviour<ComicInputHandler>.Instance.ArrivedAtWaypoint += ArrivedAtWaypoint;
                InstancedMonoBehaviour<ComicInputHandler>.Instance.MovingFromWaypoint += MovingFromWaypoint;
            }
        }
        else
        {
            Debug.Log("Waypoint is null for event");
        }

        // Without an includeInactive argument this returns only active components, and it also
        // includes components on this GameObject itself.
        foreach(ComicPanelEvent panelEvent in GetComponentsInChildren<ComicPanelEvent>())
        {
            if(panelEvent == null)  
                continue;

            if(!panelEvent.PartOfCollection)
                continue;

            // Collection is set before the duplicate check, so events already listed in the
            // inspector also get the back-reference that Finish relies on.
            panelEvent.Collection = this;
            if(Events.Contains(panelEvent))
                continue;

            Events.Add(panelEvent);
        }

        // A conditional collection may subscribe after the arrival has already happened, so it
        // checks the current waypoint at once.
        if(Conditional)
            ArrivedAtWaypoint(InstancedMonoBehaviour<ComicInputHandler>.Instance.CurrentWaypoint);
    }

    // Removes all events of this collection from the ComicInputHandler
    public void Stop()
    {
        if(Conditional)
            Debug.Log("Stopping conditional: " + name);

        // Removing a handler that is no longer subscribed does nothing for a C# event, so Stop is
        // harmless after arrival and leave have removed themselves.
        InstancedMonoBehaviour<ComicInputHandler>.Instance.ArrivedAtWaypoint -= ArrivedAtWaypoint;
        InstancedMonoBehaviour<ComicInputHandler>.Instance.MovingFromWaypoint -= MovingFromWaypoint;
    }

    /// <summary>
    /// Unsubscribes itself after the first matching arrival, so arrival events run at most once per
    /// subscription. The leave subscription stays until the matching departure.
    /// </summary>
    private void ArrivedAtWaypoint(ComicWaypoint wp)
    {
        if(wp == Waypoint) /* Events registered to always activate check if the waypoint's current waypoint is their own */
        {
            // Registering before executing lets CheckRemove below unregister at once when nothing
            // is left to wait for, for example when the only events are non-blocking arrival
            // events.
            InstancedMonoBehaviour<ComicInputHandler>.Instance.RegisterEvent(this);

            InstancedMonoBehaviour<ComicInputHandler>.Instance.ArrivedAtWaypoint -= ArrivedAtWaypoint;

            ExecuteArrivalEvents();

            CheckRemove();
        }
    }

    /// <summary>
    /// Runs the leave events once, on departure from Waypoint. CheckRemove ignores ExecuteOnLeave
    /// events, so they never keep the collection registered.
    /// </summary>
    private void MovingFromWaypoint(ComicWaypoint wp)
    {
        if(wp == Waypoint) /* Events registered to always activate check if the waypoint's current waypoint is their own */
        {
            InstancedMonoBehaviour<ComicInputHandler>.Instance.MovingFromWaypoint -= MovingFromWaypoint;

            ExecuteLeaveEvents();

            CheckRemove();
        }
    }

    /// <summary>
    /// Index -1 hands off to the arrival stage. Other indices run only events that are neither
    /// arrival nor leave events, so an arrival event with ExecuteIndex 0 does not run again on tap
    /// 0.
    /// </summary>
    private void ExecuteIndex(int index)
    {
        if(index == -1)
        {
            ExecuteArrivalEvents();
            return;
        }

        foreach(var panelEvent in Events)
        {
            if(panelEvent == null)
                continue;
            
            if(!panelEvent.gameObject.activeInHierarchy)
                continue;

            if(panelEvent.ExecuteIndex == index && !panelEvent.ExecuteOnArrival && !panelEvent.ExecuteOnLeave)
            {
                if(panelEvent.DebugMessage != string.Empty)
                    Debug.Log(panelEvent.DebugMessage);

                // This is called even on events that have already started or finished; each event
                // subclass decides how to handle repeat calls.
                panelEvent.Execute();
            }
        }
    }

    private void ExecuteLeaveEvents()
    {
        foreach(var panelEvent in Events)
        {
            if(panelEvent == null)
                continue;
            
            if(!panelEvent.gameObject.activeInHierarchy)
                continue;

            if(panelEvent.ExecuteOnLeave)
            {
                if(panelEvent.DebugMessage != string.Empty)
                    Debug.Log(panelEvent.DebugMessage);
                
                panelEvent.Execute();
            }
        }
    }

    private void ExecuteArrivalEvents()
    {
        foreach(var panelEvent in Events)
        {
            if(panelEvent == null)
                continue;
            
            if(!panelEvent.gameObject.activeInHierarchy)
                continue;

            if(panelEvent.ExecuteOnArrival)
            {
                if(panelEvent.DebugMessage != string.Empty)
                    Debug.Log(panelEvent.DebugMessage, panelEvent.gameObject);

                panelEvent.Execute();
            }
        }
    }

    /// <summary>
    /// Skips null entries, inactive events, non-blocking events that have started, and leave
    /// events. Any other unfinished event keeps the registration. Example: with A blocking and
    /// finished, B non-blocking, started and unfinished, and C a leave event, the collection
    /// unregisters; if A were unfinished it would stay.
    /// </summary>
    public void CheckRemove()
    {
        if(_debugRemoveCheck)
            Debug.Log("Checking remove");

        // Starts true, so an empty or fully skipped list unregisters at once.
        bool remove = true;
        foreach(var panelEvent in Events)
        {
            if(panelEvent == null)
            {
                if(_debugRemoveCheck)
                    Debug.Log("Event is null, dont remove");
                continue;
            }
            
            if(!panelEvent.gameObject.activeInHierarchy)
            {
                if(_debugRemoveCheck)
                    Debug.Log("Event is not active, dont remove");
                continue;
            }
            
            // Ignore any events that doesn't block and that have been started
            if(!panelEvent.Blocks && panelEvent.Started)
            {
                if(_debugRemoveCheck)
                    Debug.Log("Event is doesnt block and has been started, dont remove");
                continue;
            }
            
            // DONT remove if there are any events that will trigger after MovingFromWaypoint is called
            if(panelEvent.ExecuteOnLeave)
            {
                if(_debugRemoveCheck)
                    Debug.Log("Event will execute on leave, dont remove");
                continue;
            }
            
            if(!panelEvent.Finished)
            {
                if(_debugRemoveCheck)
                    Debug.Log("Event isnt finished, dont remove");
                remove = false;
                // One unfinished event is enough to keep the registration, so the scan stops here.
                break;
            }
        }

        if(remove)
        {
            // This can run more than once, because every later Finish call comes back through
            // CheckRemove.
            InstancedMonoBehaviour<ComicInputHandler>.Instance.UnregisterEvent(this);
        }
    }

    // Checks whether the tap for a certain events tapIndex is done
    private bool IsTapIndexDone(int index)
    {
        // Only active, blocking events count. At index -1, any unfinished arrival event holds the
        // stage. At any index, an unfinished non-leave event with that ExecuteIndex holds it.
        foreach(var panelEvent in Events)
        {
            if(panelEvent == null)
                continue;
            
            if(!panelEvent.gameObject.activeInHierarchy)
                continue;
            
            if(!panelEvent.Blocks)
                continue;
            
            if(index == -1 && panelEvent.ExecuteOnArrival && !panelEvent.Finished)
                return false;

            if(panelEvent.ExecuteIndex == index && !panelEvent.ExecuteOnLeave && !panelEvent.Finished)
                return false;
        }

        return true;
    }

    public void Execute()
    {
        // Example: at tapIndex 0 with a blocking index-0 event still unfinished, the counter stays
        // at 0 and that stage's events get Execute again. Once past the highest ExecuteIndex,
        // nothing runs and each tap only increments the counter.
        if(IsTapIndexDone(tapIndex))
            tapIndex++;

        ExecuteIndex(tapIndex);

        CheckRemove();
    }

	/// <summary>
	/// Lets a Conditional collection be started from the inspector context menu.
	/// </summary>
	[ContextMenu("Start (only for conditional testing)")]
	private void ConditionalStart()
	{
		Create();
	}

	[ContextMenu("Add Black Quad Event")]
	private void RenameAndSetWaypoint()
	{
		// Loads a prefab from Resources by name and parents it here at the local origin, so Create
		// picks it up as a child event.
		var evt = (GameObject)Instantiate(Resources.Load("Black Event"));
		evt.transform.parent = transform;
		evt.transform.localPosition = Vector3.zero;
	}

	[ContextMenu("Add Speech Bubble Event")]
	private void CreateSB()
	{
		var evt = (GameObject)Instantiate(Resources.Load("Bubble Event"));
		evt.transform.parent = transform;
		evt.transform.localPosition = Vector3.zero;
	}

	[ContextMenu("Add First Speech Bubble Event")]
	private void CreateSBFirst()
	{
		var evt = (GameObject)Instantiate(Resources.Load("Bubble Event"));
		// Marks the new bubble as an arrival event, so it runs on arrival instead of on a tap.
		evt.GetComponent<SpeechBubbleEvent>().ExecuteOnArrival = true;
		evt.name += "(First)";
		evt.transform.parent = transform;
		evt.transform.localPosition = Vector3.zero;
	}

	[ContextMenu("Output State")]
	private void OutputState()
	{
		// Logs every event's state, then repeats the CheckRemove decision without unregistering
		// anything.
		foreach(var panelEvent in Events)
		{
			Debug.Log(panelEvent.ToString());
		}

		Debug.Log("Checking remove");

		bool remove = true;
		foreach(var panelEvent in Events)
		{
			if(panelEvent == null)
				continue;
			
			if(!panelEvent.gameObject.activeInHierarchy)
				continue;
			
			// Ignore any events that doesn't block and that have been started
			if(!panelEvent.Blocks && panelEvent.Started)
				continue;
			
			// DONT remove if there are any events that will trigger after MovingFromWaypoint is called
			if(panelEvent.ExecuteOnLeave)
				continue;
			
			if(!panelEvent.Finished)
			{
				remove = false;
				break;
			}
		}

		Debug.Log("Remove: " + remove);
	}
}
