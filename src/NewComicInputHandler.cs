using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class NewComicInputHandler : InstancedMonoBehaviour<NewComicInputHandler> 
{
	public delegate void ComicWaypointHandler(ComicWaypoint wp);
	public event ComicWaypointHandler ArrivedAtWaypoint;
	public event ComicWaypointHandler MovingFromWaypoint;
	public event ComicWaypointHandler MovingToWaypoint;

	public int Page;
	public Camera ComicCamera;
	public ComicWaypoint CurrentWaypoint;
	public bool IsMoving;

	public bool SpeechBubbleLock;
	
	public int movementLockCount;
	public bool IsAdventureLocked;

	/// <summary>
	/// Locks the movement.
	/// </summary>
	public void LockMovement()
	{
		// The count is capped at 1, so any number of LockMovement calls is undone by a single
		// UnlockMovement.
		movementLockCount++;
		if(movementLockCount > 1)
			movementLockCount = 1;
	}

	/// <summary>
	/// Unlocks the movement.
	/// </summary>
	public void UnlockMovement()
	{
		movementLockCount--;
		// Clamping keeps an extra unlock from driving the count negative, which would otherwise
		// need an extra lock before movement locked again.
		movementLockCount = Mathf.Clamp(movementLockCount, 0, 10000);
	}

	// Called when the camera arrives at a new waypoint
	public void OnArrivedAtWaypoint(ComicWaypoint wp)
	{
		// Copying the delegate first means a handler unsubscribing during the null check cannot
		// leave a null to invoke.
		ComicWaypointHandler handler = ArrivedAtWaypoint;
		if(handler != null)
			handler(wp);
	}

	// Called when the camera leaves a waypoint
	public void OnMovingFromWaypoint(ComicWaypoint wp)
	{
		ComicWaypointHandler handler = MovingFromWaypoint;
		if(handler != null)
			handler(wp);
	}

	// Called when the camera starts moving to a new waypoint
	public void OnMovingToWaypoint(ComicWaypoint wp)
	{
		ComicWaypointHandler handler = MovingToWaypoint;
		if(handler != null)
			handler(wp);
	}

	// Returns true when movement on the comic page is locked
	public bool IsMovementLocked
	{
		get
		{
			// Any one of an active move, a held lock, a shown dialog or the speech bubble lock
			// blocks movement.
			return IsMoving || movementLockCount > 0 || InstancedMonoBehaviour<DialogSystem>.Instance.IsShown || SpeechBubbleLock;
		}
	}

	public bool IsMovementLockedIgnoreLock
	{
		get
		{
			// Same test as IsMovementLocked but ignoring movementLockCount and SpeechBubbleLock.
			return IsMoving || InstancedMonoBehaviour<DialogSystem>.Instance.IsShown;
		}
	}

	void Start () 
	{
		Debug.Log(CurrentWaypoint);
		if(CurrentWaypoint != null)
			this.ComicCamera.transform.position = CurrentWaypoint.transform.position + Vector3.up * 3.5f;
	}

	void Update ()
	{
	}

	/// <summary>
	/// Moves the bubblecamera to the next point.
	/// </summary>
	/// <param name='speed'>
	/// Not used.
	/// </param>
	public bool MoveToNext(float speed)
	{
		Debug.Log("A");
		// Do nothing if already moving
		if(IsMoving)
			return false;

		// Do nothing at the end of the chain
		if(CurrentWaypoint.Next == null)
			return false;

		// Set before the coroutine starts so a second call in the same frame is rejected.
		IsMoving = true;

		// Notify that we are moving out of this waypoint
		EventMessageSystem.MessageEventEventCustomEvent.Send("Comic:MovingFromWaypoint", CurrentWaypoint);

		// Move to the next point (comic panel)
		StartCoroutine (MoveToPoint (CurrentWaypoint.Next, CurrentWaypoint.MovementCurve, null));
		// CurrentWaypoint and Page advance at once, before the camera arrives, so readers of them
		// during the glide already see the destination.
		CurrentWaypoint = CurrentWaypoint.Next;
		Page++;

		return true;
	}

	/// <summary>
	/// Moves the bubblecamera to the next point.
	/// </summary>
	/// <param name='OnFinishedMoving'>
	/// Called once the bubblecamera has arrived.
	/// </param>
	public bool MoveToNext(System.Action OnFinishedMoving = null)
	{
		Debug.Log("A");
		// Do nothing if already moving
		if(IsMoving)
			return false;

		// Do nothing at the end of the chain
		if(CurrentWaypoint.Next == null)
			return false;
		
		IsMoving = true;
		
		// Notify that we are moving out of this waypoint
		EventMessageSystem.MessageEventEventCustomEvent.Send("Comic:MovingFromWaypoint", CurrentWaypoint);
		
		// Move to the next point (comic panel)
		StartCoroutine (MoveToPoint (CurrentWaypoint.Next, CurrentWaypoint.MovementCurve, OnFinishedMoving));
		CurrentWaypoint = CurrentWaypoint.Next;
		Page++;
		
		return true;
	}

	/// <summary>
	/// Moves the bubblecamera to the previous point.
	/// </summary>
	/// <param name='OnFinishedMoving'>
	/// Called once the bubblecamera has arrived.
	/// </param>
	public bool MoveToPrevious(System.Action OnFinishedMoving = null)
	{
		Debug.Log("A");
		// Do nothing if already moving
		if(IsMoving)
			return false;

		IsMoving = true;

		// Waypoints hold only a Next link, so the previous one is found by searching siblings for
		// the waypoint whose Next is the current one.
		ComicWaypoint[] possibleWaypoints = this.transform.parent.gameObject.GetComponentsInChildren<ComicWaypoint>();
		ComicWaypoint desiredWp = Array.Find(possibleWaypoints, x => x.Next == CurrentWaypoint);

		// When no waypoint points here nothing moves, IsMoving is cleared and false is
		// returned.
		if(desiredWp != null)
		{
			// Notify that we are moving back from this waypoint
			EventMessageSystem.MessageEventEventCustomEvent.Send("Comic:MovingBackFromWaypoint", CurrentWaypoint);
			
			// Move to the previous point (comic panel)
			StartCoroutine (MoveToPreviousPoint (desiredWp, desiredWp.MovementCurve, OnFinishedMoving));
			CurrentWaypoint = desiredWp;
			// Page never goes below 0 on a backward move.
			if(Page > 0)
				Page--;
			else if(Page < 0)
				Page = 0;
		return true;
	}
		IsMoving = false;
		return false;
	}

	// Uses the curve to move between page/waypoints
	private IEnumerator MoveToPreviousPoint(ComicWaypoint point, AnimationCurve curve, System.Action onFinishedMoving)
	{
		Debug.Log("A");
			// A fixed 0.2 second pause before the camera starts moving.
			yield return new WaitForSeconds(0.2f);
		
		float time = 0f;
		var startPos = ComicCamera.transform.position;
		var endPos = point.transform.position + Vector3.up * 3.5f; // adding small offset on Y axis to account for camera offset from camera switch module
		var moveDirection = endPos - startPos;
		
		while(true)
		{
			time += Time.deltaTime;
			// The curve value is the fraction of the path covered: 0 stays at start, 1 lands on
			// the waypoint, values above 1 overshoot.
			float multiplier = curve.Evaluate(time); // Get the multiplier of the value of the animation curve
			
			var pos = startPos + moveDirection * multiplier;
			
			// Position the camera
			ComicCamera.transform.position = pos;
			
			
			// Break if the animcurve is done
			if(time >= curve.keys[curve.length-1].time)
			{
				// Notify we have arrived
				EventMessageSystem.MessageEventEventCustomEvent.Send("Comic:ArrivedAtWaypoint", point);
				
				break;
			}
			
			yield return new WaitForEndOfFrame();
	}
		
		// Cleared only after the arrival message, so handlers of that message still see IsMoving
		// as true.
		IsMoving = false;

		if(onFinishedMoving != null)
			onFinishedMoving();
		
	yield return null;
	}

	/// <summary>
	/// Gets the current waypoint.
	/// </summary>
	/// <returns>
	/// The current waypoint.
	/// </returns>
	public ComicWaypoint GetCurrentWaypoint()
	{
		return CurrentWaypoint;
	}

	/// <summary>
	/// Only decreases the page counter.
	/// </summary>
	/// <param name='speed'>
	/// Not used.
	/// </param>
	public void MoveToPrevious(float speed)
	{
		Debug.Log("A");
		// Unlike the other overload, only the counter changes; the camera and CurrentWaypoint stay
		// put.
		Page--;
	}

	/// <summary>
	/// Moves the bubblecamera.
	/// </summary>
	/// <param name='name'>
	/// Moves to the bubblecamera waypoint with this name. 
	/// </param>
	public void MoveToPoint(string name)
	{
		Debug.Log("A");
		if (IsMoving) { return; }

		Debug.Log ("Moving to " + name);

		// Find the point
		Transform destPoint = CurrentWaypoint.transform.parent.FindChild(name);
		ComicWaypoint comicPoint = null;

				// If we can't find the point try the sub-canvases
		if(destPoint == null)
		{
			// The scene-wide search takes the first waypoint with a matching name, so duplicate
			// names elsewhere give an arbitrary pick.
			ComicWaypoint[] waypoints = (ComicWaypoint[])FindObjectsOfType(typeof(ComicWaypoint));

			foreach(ComicWaypoint waypoint in waypoints)
			{
				if(waypoint.name == name)
				{
					comicPoint = waypoint;
					break;
				}
			}
		}
		else // Found it!
		{
			comicPoint = CurrentWaypoint.transform.parent.FindChild(name).GetComponent<ComicWaypoint>();
		}

		if(comicPoint == null)
		{
			Debug.Log("Could not find waypoint " + name);
			return;
		}

		IsMoving = true;

		// Notify that we are moving out of this waypoint
		EventMessageSystem.MessageEventEventCustomEvent.Send("Comic:MovingFromWaypoint", CurrentWaypoint);

		// Move to the next point (comic panel)
		StartCoroutine (MoveToPoint(comicPoint, 4f));
		CurrentWaypoint = comicPoint;
	}

	public void MoveToPoint (ComicWaypoint wp)
	{
		Debug.Log ("A");
		Debug.Log("Moving to " + wp);
		if (IsMoving) {
			return;
		}
		if(wp == null)
		{
			Debug.Log("wp nulL!");
			return;
		}
		
		IsMoving = true;
		
		// Notify that we are moving out of this waypoint
		EventMessageSystem.MessageEventEventCustomEvent.Send("Comic:MovingFromWaypoint", CurrentWaypoint);

		// Move to the next point (comic panel)
		StartCoroutine (MoveToPoint (wp, 4f));
		CurrentWaypoint = wp;
	}

	public void MoveToPoint(int pageIndex)
	{
	}

	// Uses Linear interpolation to move between page/waypoints
	private IEnumerator MoveToPoint(ComicWaypoint point, float speed)
	{
		Debug.Log("A");
	yield return new WaitForSeconds(0.2f);
		// Position the camera
		while(true)
		{
				// Each frame covers speed times deltaTime of the remaining gap, so the camera
				// slows as it nears; at speed 4 and 60 fps about 6.7% per frame.
				ComicCamera.transform.position = Vector3.Lerp (ComicCamera.transform.position, point.transform.position + Vector3.up * 3.5f, speed * Time.deltaTime);
			
			// Check if we have reached our waypoint
			if(Vector3.Distance(ComicCamera.transform.position, point.transform.position + Vector3.up * 3.5f) <= 0.01f)
			{
				// Notify that we have arrived at the new waypoint
				EventMessageSystem.MessageEventEventCustomEvent.Send("Comic:ArrivedAtWaypoint", point);
				
				break;
			}
			
					yield return new WaitForEndOfFrame();
			}
		
		IsMoving = false;
		yield break;
	}
	
	private IEnumerator MoveToPoint(ComicWaypoint point, AnimationCurve curve, System.Action onFinishedMoving)
	{
		Debug.Log("A");
		// MoveToNext never passes a null target; it stops at the end of the Next chain.
		if(point == null)
		{
			yield break;
		}

			yield return new WaitForSeconds(0.2f);
		
		float time = 0f;
		var startPos = ComicCamera.transform.position;
		var endPos = point.transform.position + Vector3.up * 3.5f; // adding small offset on Y axis to account for camera offset from camera switch module
		var moveDirection = endPos - startPos;
		
		while(true)
		{
			time += Time.deltaTime;
			float multiplier = curve.Evaluate(time); // Get the multiplier of the value of the animation curve
			
			var pos = startPos + moveDirection * multiplier;
			
			// Position the camera
			ComicCamera.transform.position = pos;
			
			
			// Break if the animcurve is done
			if(time >= curve.keys[curve.length-1].time)
			{
				// Notify we have arrived
				EventMessageSystem.MessageEventEventCustomEvent.Send("Comic:ArrivedAtWaypoint", point);
				
				break;
			}
			
			yield return new WaitForEndOfFrame();
		}

			IsMoving = false;
			if(onFinishedMoving != null)
				onFinishedMoving();

		yield return null;
	}

	public void LockAdventureMovement()
	{
		IsAdventureLocked = true;
	}
	
	public void UnlockAdventureMovement()
	{
		IsAdventureLocked = false;
	}
}
