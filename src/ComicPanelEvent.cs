using UnityEngine;

public abstract class ComicPanelEvent : MonoBehaviour 
{
	// Decides which tap in the collection this event should be executed on
	public int ExecuteIndex = 0;

	public bool ExecuteOnArrival = false;
	public bool ExecuteOnLeave = false;
	public bool Finished;
	public bool Started = false;
	/// <summary>
	/// Blocking events must finish before the collection advances to the next tap.
	/// </summary>
	public bool Blocks = true;
	
	public ComicPanelEventCollection Collection;

	// Make sure this event is part of the panel event collection manager
	public bool PartOfCollection = true;

	public string DebugMessage;

	public virtual void Execute()
	{
	}

	/// <summary>
	/// Requires Collection to be set, which Create does for events marked PartOfCollection.
	/// </summary>
	public void Finish()
	{
		Finished = true;

		Collection.CheckRemove();
	}

	public override string ToString()
	{
		return string.Format("{0}, Started: {1}, Finished: {2}, Blocks: {3}, DebugMessage: {4}", base.ToString(), Started, Finished, Blocks, DebugMessage);
	}

}
