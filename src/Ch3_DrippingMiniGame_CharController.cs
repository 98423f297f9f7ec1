/*
 * Walks one object toward a target point, turning it to face the walk and switching animations
 * when the walk starts and ends. Move is the entry point: it ignores input while AbleToWalk is
 * false, stops any walk in progress, turns the object 180 degrees around Y if needed, stores the
 * target, then starts the DoPath coroutine. DoPath moves the object each frame until it is within
 * 0.1 units of the target or StopRunning ends it.
 */
using UnityEngine;
using System.Collections;

public class Ch3_DrippingMiniGame_CharController : MonoBehaviour
{
	private Vector3 ToPoint;
	private bool CanMove;
	private IEnumerator MovingCoroutine;
	public GameObject MovingEntity;
	public bool Running = false;
	public float Speed = 2.0f;
	public Animation PlayAnimationOn;
	public string AnimationName;
	public string EndAnimation;
	public bool AbleToWalk = true; //this is so we can prevent walking prematurely
	public void StartPathing ()
	{
		MovingCoroutine = DoPath ();
		StartCoroutine (MovingCoroutine);
	}

	public void StopRunning ()
	{
		// Stopping the coroutine this way skips the end animation; Running is cleared either way.
		if (MovingCoroutine != null)
			StopCoroutine (MovingCoroutine);
		Running = false;
	}

	IEnumerator DoPath ()
	{
		Running = true;
		PlayAnimationOn.Play (AnimationName);
		while (Running) {
			// Within 0.1 units counts as arrived; for example, a target 5 units away at Speed 2
			// takes about 2.5 seconds.
			if (Vector3.Distance (MovingEntity.transform.position, ToPoint) <= 0.1f) {
				break;
			}
			Vector3 dir = ToPoint - MovingEntity.transform.position;
			dir.Normalize ();
			MovingEntity.transform.position += dir * Speed * Time.deltaTime;

			yield return new WaitForEndOfFrame ();
		}
		PlayAnimationOn.Play (EndAnimation);

		Running = false;
	}

	//external calls
	public void Move (Vector3 newPosition, RampLevel.MoveDirections moveDirection)
	{
		if (!AbleToWalk)
			return;
		if (MovingCoroutine != null)
			StopRunning ();
		
		// For Left, the object's Y angle is kept at 180 or below when the target has a higher z,
		// and above 180 when the target has a lower z; Right uses the opposite halves. Equal z or
		// any other direction leaves the rotation alone. Example: Left with Y at 270 and a higher
		// target z turns by 180, giving 90.
		if (moveDirection == RampLevel.MoveDirections.Left) {
			if (newPosition.z > MovingEntity.transform.position.z) {
				if (MovingEntity.transform.eulerAngles.y > 180) {
					MovingEntity.transform.Rotate (new Vector3 (0, 180, 0));
				}
			} else if (newPosition.z < MovingEntity.transform.position.z) {
				if (MovingEntity.transform.eulerAngles.y < 180) {
					MovingEntity.transform.Rotate (new Vector3 (0, -180, 0));
				}
			}
		} else if (moveDirection == RampLevel.MoveDirections.Right) {
			if (newPosition.z > MovingEntity.transform.position.z) {
				if (MovingEntity.transform.eulerAngles.y < 180) {
					MovingEntity.transform.Rotate (new Vector3 (0, 180, 0));
				}
			} else if (newPosition.z < MovingEntity.transform.position.z) {
				if (MovingEntity.transform.eulerAngles.y > 180) {
					MovingEntity.transform.Rotate (new Vector3 (0, -180, 0));
				}
			}
		} 
		ToPoint = newPosition;
	
		StartPathing ();
	}
}
