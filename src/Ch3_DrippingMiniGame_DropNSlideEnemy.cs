/*
 * Drives one falling slime enemy through its life. It drops along its own down axis, lands on the
 * walk surface and glides diagonally for a limited time, then slides off to the left and is
 * destroyed after a delay. If it touches the player's ramp object first, it deals damage and can
 * trigger a mini-game restart. The Moving, Sliding and SlidingOut flags choose which branch of
 * Update runs each frame. The collision and trigger callbacks change those flags, and
 * StopSlideAndFall is the shared way out of the glide.
 */
using UnityEngine;
using System.Collections;

public class Ch3_DrippingMiniGame_DropNSlideEnemy : MonoBehaviour
{

    /// <summary>
    /// Seconds the enemy keeps existing after the slide-out ends, before WaitAndDestroy removes it.
    /// </summary>
    public float TimeToLive = 4f;
    /// <summary>
    /// Seconds of gliding after landing before Slide ends the glide. A StopSlide trigger or contact
    /// with another enemy can end it sooner.
    /// </summary>
    public float TimeToSlide = 1.75f;
    public float Speed;
    public int Damage;

    private PlayerTeam team;
    private bool Moving = true;
    private bool Sliding;
    private Ch3_DrippingMiniGame_GameHandler MiniGH;
    /// <summary>
    /// Captured when the glide ends. The slide-out phase finishes once x is 1 unit left of this.
    /// </summary>
    private Vector3 RampFallPosition;
    private bool SlidingOut;
    private Animation anim;


    void Start()
    {
        team = FindObjectOfType<PlayerTeam>();
        MiniGH = FindObjectOfType<Ch3_DrippingMiniGame_GameHandler>();
        anim = GetComponentInChildren<Animation>();
    }


    void Update()
    {
        // Falling phase: moves along the object's own down axis, so a rotated enemy falls along
        // its rotation rather than world down.
        if (Moving && !Sliding)
        {
            var direction = -transform.up;
            direction.Normalize();
            transform.position += direction * Speed * Time.deltaTime;
        }
        // Glide phase: the left and down unit steps are added without normalizing the sum, so the
        // diagonal speed is about 1.41 times Speed (the square root of 2).
        if (Moving && Sliding)
        {
            transform.position += -transform.right.normalized * Speed * Time.deltaTime;
            transform.position += -transform.up.normalized * Speed * Time.deltaTime;
        }
        // Slide-out phase, reached only through StopSlideAndFall, moves along world left. Example:
        // with RampFallPosition.x = 3, the phase ends once x is 2 or less, and the enemy falls
        // again with gravity off while the destroy timer runs.
        if (SlidingOut && !Moving)
        {
            var direction = -Vector3.right;
            direction.Normalize();
            transform.position += direction * Speed * Time.deltaTime;
            if (transform.position.x <= RampFallPosition.x - 1f)
            {
                Moving = true;
                Sliding = false;
                SlidingOut = false;
                // Clearing SlidingOut first means this branch, and so this timer, starts only once
                // per slide-out.
                StartCoroutine(WaitAndDestroy());
            }
        }
    }

    IEnumerator WaitAndDestroy()
    {
        yield return new WaitForSeconds(TimeToLive);
        Sliding = false;
        Destroy(gameObject);
    }

    void OnCollisionEnter(Collision collision)
    {
        // These cases match objects by name, so a renamed ramp, walk or stop object in the scene
        // no longer takes these branches.
        if (collision.gameObject.name == "Nate_Ramp")
        {
            HitPlayer(collision.gameObject);
        }
        else if (collision.gameObject.name == "WalkCollider")
        {
            // Landing plays at once and Gliding is queued after it. Slide then turns gravity on
            // and starts the timed glide.
            anim.Play("Landing");
			anim.PlayQueued("Gliding");
            StartCoroutine(Slide());
        }
        else if (collision.gameObject.GetComponent<Ch3_DrippingMiniGame_DropNSlideEnemy>())
        {
            // On contact with another enemy of this type, this one becomes a trigger so the two
            // stop colliding, and its glide ends at once.
            GetComponent<BoxCollider>().isTrigger = true;
            Sliding = false;
            StopSlideAndFall();
        }
    }

    IEnumerator Slide()
    {
        GetComponent<Rigidbody>().useGravity = true;
        Sliding = true;
        // This call still runs if the glide already ended; StopSlideAndFall then stores the
        // current position again and sets up the slide-out from there.
        yield return new WaitForSeconds(TimeToSlide);
        StopSlideAndFall();
    }

    void OnTriggerEnter(Collider col)
    {
        // Makes the collider solid and turns gravity on, so the enemy can land and raise the
        // WalkCollider collision.
        if (col.gameObject.name == "TriggerCollider")
        {
            GetComponent<BoxCollider>().isTrigger = false;
            GetComponent<Rigidbody>().useGravity = true;
        }

        if (col.gameObject.name == "StopSlide")
        {
            Sliding = false;
            GetComponent<BoxCollider>().isTrigger = true;
            StopSlideAndFall();
        }

        if (col.gameObject.name == "Nate_Ramp")
        {
            HitPlayer(col.gameObject);
        }
    }

    void OnTriggerExit(Collider col)
    {
		// Queues the falling animation on leaving any trigger, whichever collider it was.
		anim.PlayQueued("Falling");
    }

    void HitPlayer(GameObject playerObject)
    {
        playerObject.GetComponent<UpdatedCombatChallengeEntity_Nate>().PlayDamageTakenAnimation(0);
        MiniGH.WaitAndPlayRunAnim(playerObject);

        // Viewport coordinates run from 0 to 1, so subtracting 0.25 in y puts the damage text a
        // quarter of the screen height below the player.
        var pos = FindObjectOfType<GetCurrentRoomCamera>().GetCurrentCamera().WorldToViewportPoint(playerObject.transform.position);
        pos -= new Vector3(0f, 0.25f, 0f);

        InstancedMonoBehaviour<DamageTextHandler>.Instance.DisplayTextOutsideChallengeAtPosition(pos, Damage.ToString(), Color.yellow, 1f, false);
        team.Nate.Hitpoints -= Damage;

        Debug.Log("Enemy hit Nate for " + Damage + " damage!");

        // Example: 10 hit points and Damage 15 give -5. Hit points are clamped to 0, the handler
        // restarts every ramp, and then they are refilled to MaxHitpoints.
        if (team.Nate.Hitpoints <= 0)
        {
            Debug.Log("Nate died");
            team.Nate.Hitpoints = 0;
            Debug.Log("You loose!");
            MiniGH.RestartMiniGame();
            team.Nate.Hitpoints = team.Nate.MaxHitpoints;
            Debug.Log("Ramp restarted!");
        }
        Destroy(gameObject);
    }

    /// <summary>
    /// The enemy becomes a trigger with gravity off so it passes through geometry. Its position is
    /// stored for the slide-out distance check, and the flags switch Update to the slide-out
    /// branch.
    /// </summary>
    void StopSlideAndFall()
    {
        GetComponent<BoxCollider>().isTrigger = true;
        GetComponent<Rigidbody>().useGravity = false;
        RampFallPosition = transform.position;
        Moving = false;
        SlidingOut = true;
        Sliding = false;
		anim.PlayQueued("Falling");
    }

}
