/*
 * Drives a falling hazard that can hurt the player. It moves down its own local up axis each
 * frame. When it touches the object named WalkCollider, it stops, records where it landed and
 * slides along its forward axis, then falls again and destroys itself after TimeToLive seconds.
 * When it touches the object named Nate_Ramp, it shows a damage number, subtracts Damage from
 * Nate's hitpoints and destroys itself at once.
 */
using UnityEngine;
using System.Collections;

public class Ch3_DrippingMiniGame_DropEnemy : MonoBehaviour
{
	
	public float Speed;
	public float TimeToLive = 4f;
	public int Damage;
	
	bool SlidingOut = false;
	private PlayerTeam team;
	private Ch3_DrippingMiniGame_GameHandler MiniGH;
	private Vector3 RampHitPosition;
	private bool Moving = true;
	
	private Animation anim;

	void Start ()
	{
		team = FindObjectOfType<PlayerTeam> ();
		MiniGH = FindObjectOfType<Ch3_DrippingMiniGame_GameHandler> ();
		anim = GetComponentInChildren<Animation> ();
	}

	void Update ()
	{
		if (Moving) {
			Vector3 dir = -transform.up;
			dir.Normalize ();
			transform.position += dir * Speed * Time.deltaTime;
		}

		if (SlidingOut && !Moving) {
			Vector3 dir = transform.forward;
			dir.Normalize ();
			transform.position += dir * Speed * Time.deltaTime;
			// The slide ends once x is one unit below the landing x: landing at x 5 ends the slide
			// at x 4 or less.
			if (transform.position.x <= RampHitPosition.x - 1) {
				Moving = true;
				SlidingOut = false;
				StartCoroutine (WaitAndDestroy ());
			} 
		}
	}

	void OnCollisionEnter (Collision collision)
	{
		if (collision.gameObject.name == "Nate_Ramp") {
			HitPlayer (collision.gameObject);
		} else if (collision.gameObject.name == "WalkCollider") {
			RampHitPosition = transform.position;
			Moving = false;
			SlidingOut = true;
		}
	}

	void HitPlayer (GameObject playerObject)
	{
		playerObject.GetComponent<UpdatedCombatChallengeEntity_Nate> ().PlayDamageTakenAnimation (0);
		MiniGH.WaitAndPlayRunAnim (playerObject);
		// Converts the player's position to viewport coordinates and lowers the text by a quarter
		// of the screen height.
		Vector3 textPos = FindObjectOfType<GetCurrentRoomCamera> ().GetCurrentCamera ().WorldToViewportPoint (playerObject.transform.position);
		textPos -= new Vector3 (0f, 0.25f, 0f);
		InstancedMonoBehaviour<DamageTextHandler>.Instance.DisplayTextOutsideChallengeAtPosition (textPos, Damage.ToString (), Color.yellow, 1f, false);
		team.Nate.Hitpoints -= Damage;
		Debug.Log ("Enemy hit Nate for " + Damage + " damage!");
		// At zero hitpoints or fewer, the mini-game restarts and hitpoints are refilled to the
		// maximum, so the player continues at full health.
		if (team.Nate.Hitpoints <= 0) {
			Debug.Log ("Nate died");
			team.Nate.Hitpoints = 0; //just in case
			Debug.Log ("You loose!");
			MiniGH.RestartMiniGame ();
			team.Nate.Hitpoints = team.Nate.MaxHitpoints;
			Debug.Log ("Minigame restarted!");
		}
		Destroy (gameObject);
	}

	void OnTriggerEnter (Collider col)
	{
		if (col.gameObject.name == "Nate_Ramp") {
			HitPlayer (col.gameObject);
		}
		if (col.gameObject.name == "TriggerCollider") {
			// Entering the object named TriggerCollider adds physics gravity on top of the
			// scripted downward motion.
			GetComponent<Rigidbody> ().useGravity = true;
		} else if (col.gameObject.name == "WalkCollider") {
			RampHitPosition = transform.position;
			Moving = false;
			SlidingOut = true;
			anim.Play ("Landing");
			anim.PlayQueued ("Gliding", QueueMode.CompleteOthers);
		}
	}

	void OnTriggerExit (Collider col)
	{
		// This runs on leaving any trigger and queues the falling animation to play after the
		// current one ends.
		anim.PlayQueued ("Falling", QueueMode.CompleteOthers);
	}

	// wait and destroy
	IEnumerator WaitAndDestroy ()
	{
		yield return new WaitForSeconds (TimeToLive);
		Destroy (gameObject);
	}
}
