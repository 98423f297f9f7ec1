/*
 * Walks a character through an ordered list of waypoint transforms with a NavMeshAgent. Move
 * starts at index 0 and plays the walk animation. Touching the current waypoint advances the index
 * through incWaypoint, and passing the last one calls StopMove, which plays the end animation and
 * disables the agent. For the object named Nate, stopping also activates ramp 0's Nate and hides
 * this one.
 */
using UnityEngine;
using System.Collections;

public class Ch3_DrippingMiniGame_MoveToWaypoint : MonoBehaviour
{
	
	public float speed = 2f;
	private float stopRange = 0.8f;
	public Transform[] waypoints;
	private NavMeshAgent NavAgent;
	public int currentWaypoint;
	public bool moving = false;
	private bool changeWaypoint = false;
	/// <summary>
	/// The waypoint last reached. While the current waypoint is elsewhere, Update sends its
	/// destination again every frame.
	/// </summary>
	private Vector3 destinationPosition;
	
	public bool smoothWaitMove = true;
	public Animation PlayAnimationOn;
	public string AnimationName;
	public string EndAnimation;
		
	
	void Start()
	{
		NavAgent = GetComponent<NavMeshAgent>();
	}
	
	public void ClearWaypoints()
	{
		// Cleared first so the emptied array does not make Update call StopMove.
		moving = false;
        System.Array.Clear(waypoints, 0, waypoints.Length);
        System.Array.Resize(ref waypoints, 0);
	}
	
	public void Move()
	{
		currentWaypoint = 0;
		
		PlayAnimationOn.Play(AnimationName);
		
		NavAgent.enabled = true;
		NavAgent.SetDestination(waypoints[currentWaypoint].position);
		moving = true;
	}
	
	public void StopMove()
	{
		moving = false;
		PlayAnimationOn.Play(EndAnimation);
		NavAgent.Stop();
		NavAgent.enabled = false;
		if(gameObject.GetComponent<BoxCollider>())
		{
		gameObject.GetComponent<BoxCollider>().enabled = true;
		}
		
		if(gameObject.name == "Nate")
		{
			var gh = FindObjectOfType<Ch3_DrippingMiniGame_GameHandler>();
			//Turn on the ramp Nate once the bottom Nate has reached the ramp
			gh.Ramps[0].NateObject.SetActive(true);
			gh.Ramps[0].CharController.AbleToWalk = true;
			//Deactivate the bottom Nate
			gameObject.SetActive(false);
		}
	}
	
	void Update()
	{
		// Running out of waypoints while moving stops the walk, including when the array is empty.
		if(currentWaypoint < waypoints.Length && moving)
		{
			if(waypoints[currentWaypoint].transform.position != destinationPosition)
				NavAgent.SetDestination(waypoints[currentWaypoint].position);
		
		}else if(moving)
		{
			StopMove();
		}
	}
	
	void OnTriggerEnter(Collider col)
	{	
		// The collider must belong to the current waypoint, so touching a later waypoint early
		// does not skip ahead.
		if(waypoints.Length > currentWaypoint && 
		   System.Array.IndexOf(waypoints, col.gameObject.transform) >= 0 &&
		   col.gameObject == waypoints[currentWaypoint].gameObject &&
		   moving)
		{
			destinationPosition = waypoints[currentWaypoint].position;
			StartCoroutine(incWaypoint(smoothWaitMove));
			// incWaypoint has already advanced the index before its first yield. This flag then
			// makes any new coroutine do nothing until 0.25 seconds, or one frame, later.
			changeWaypoint = true;
		}
	}
	
	IEnumerator incWaypoint(bool wait)
	{
		if(!changeWaypoint)
		{
		currentWaypoint++;
        if (currentWaypoint < waypoints.Length && moving)
		{
			NavAgent.SetDestination(waypoints[currentWaypoint].position);
		}else
		{
			StopMove();
		}
			if(wait)
				yield return new WaitForSeconds(0.25f);
			else
				yield return null;
		changeWaypoint = false;
		}
	}
	
}
