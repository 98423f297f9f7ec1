/*
 * Groups the SpeechBubbleScript children of one comic panel. Awake collects them and links each
 * one back to this collection. Editor context-menu commands name the waypoint and add bubbles with
 * the next free tap index. ArrivedAtWaypoint activates the group once. DisplayAndFinishAll shows
 * any unfinished bubbles instantly, releases the input handler's bubble lock and disables this
 * component.
 */
using UnityEngine;

public class SpeechBubbleCollection : MonoBehaviour
{
	public System.Collections.Generic.List<SpeechBubbleScript> SpeechBubbles;
	public ComicWaypoint SpeechBubbleWaypoint;
	public bool Active;
	public int TapIndex;
	[ContextMenu("Rename and Set Waypoint")]
	void RenameAndSetWaypoint ()
	{
		ComicWaypoint wp = transform.parent.GetComponentInChildren<ComicWaypoint>();
		// The parent's name must contain an underscore. For example "Panel_12" gives
		// "Waypoint_12". A name without "_" makes index 1 throw.
		string number = transform.parent.name.Split('_')[1];
		wp.name = "Waypoint_"+number;
		SpeechBubbleWaypoint = wp;
		transform.localPosition = Vector3.zero;
	}
	
	[ContextMenu("Create Bubble")]
	void CreateBubble ()
	{
		SpeechBubbleScript[] bubbles = GetComponentsInChildren<SpeechBubbleScript>();
		// Starting at -1 gives the first bubble index 0. Existing indexes 0, 1 and 2 give the new
		// bubble 3.
		int maxIndex = -1;

		for(int i = bubbles.Length - 1; i >= 0; i --)
		{
			if(bubbles[i].TapIndex > maxIndex)
			{
				maxIndex = bubbles[i].TapIndex;
			}
		}

		Object prefab = Resources.Load("Bubble");
		GameObject go = (GameObject) Instantiate(prefab,Vector3.zero,Quaternion.identity);
		SpeechBubbleScript script = go.GetComponent<SpeechBubbleScript>();
		go.transform.parent = transform;
		go.transform.localPosition = Vector3.zero;
		go.transform.localRotation = Quaternion.identity;
		go.transform.localScale = Vector3.one;
		go.name = "Bubble_"+(maxIndex+1);
		script.TapIndex = maxIndex + 1;
	}

	[ContextMenu("Create 2 Bubbles")]
	void CreateTwoBubble ()
	{
		for(int i = 0; i < 2; ++ i)
		{
			CreateBubble();
		}
	}

	
	[ContextMenu("Create 3 Bubbles")]
	void CreateThreeBubbles ()
	{
		for(int i = 0; i < 3; ++ i)
		{
			CreateBubble();
		}
	}

	void Awake ()
	{
		SpeechBubbleScript [] subs = GetComponentsInChildren<SpeechBubbleScript>();
		foreach(SpeechBubbleScript sub in subs)
		{
			// Appends to the serialized list, so it must not be null. Any bubbles already in it
			// stay there.
			SpeechBubbles.Add(sub);
			sub.Collection = this;
		}
		TapIndex = -1;
	}

	public void ArrivedAtWaypoint (object [] data)
	{
		Active = true;
		// Unregisters itself, so only the first arrival activates the collection.
		EventMessageSystem.MessageEventEventCustomEvent.UnregisterHandler("Comic:ArrivedAtWaypoint",ArrivedAtWaypoint);
	}

	
	void Update ()
	{
	}

	public void DisplayAndFinishAll ()
	{
		foreach(SpeechBubbleScript bubble in SpeechBubbles)
		{
			if(!bubble.IsFinished)
			{
				bubble.DisplayInstant();
			}
		}
		
		NewComicInputHandler.Instance.SpeechBubbleLock = false;
		enabled = false;
	}


}
