/*
 * Runs a timing minigame in which a ball sweeps back and forth along a horizontal or vertical bar,
 * and a mouse click turns the ball's position into a hit zone. On the horizontal bar the zone
 * picks where Nate throws the cork: the guard, the scrap or the parrot. A cog hit switches to the
 * vertical bar, where a rod hit reels in scrap, raises the level and speeds up the ball. Each
 * frame, Update handles input, the parrot, guard and Nate state machines, cork flight, guard
 * awareness decay and ball movement. Guard awareness is shared by the click handling and the
 * decay, and reaching its maximum ends the game as lost, while passing the level target wins it.
 * OnEnable schedules the intro dialog and then GameStart, which resets all play state.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MinigameFishManager : MonoBehaviour
{

	[Header("Sounds")]
	 public AudioSource UsedAudioSource; 
	public AudioClip ThrowingOutSound;
	public AudioClip ReelingInSound;
	public AudioClip ParotSqueakSound;
	public AudioClip GuardSnoringSound;
	public AudioClip HuhSound;

	public enum gameStateOptions { inactive, active, won, lost };
	public gameStateOptions gameState;

	public GameObject ZzzParticleSystem;
	[Header("Level Settings")]
	public int horiLevelNumber;
	/// <summary>
	/// The game is won when horiLevelNumber exceeds this, so with 6 it takes seven successful
	/// reels.
	/// </summary>
	public int horiLevelTarget = 6;
	public int vertScore;
	public int vertTargetScore = 5;
	/// <summary>
	/// Seconds since GameStart, advanced only while the game is active; guardTime is stamped
	/// against it.
	/// </summary>
	public float minigameTimer;

	[Header("Track Settings")]
	public GameObject horizontalBoard;
	public GameObject verticalBoard;
	Image activeBoard;
	float boardHeight;
	public enum minigameOrient { vertical, horizontal };
    public minigameOrient orientation;

	public enum hitZonePossibilities { None, Bird, Scrap, Cog, Guard, Rod, Failure };
	public hitZonePossibilities hitZone;
	float topLimit;
	float bottomLimit;
	[Header("Ball Settings")]
	public Image HorizontalBall;
	public Image VerticalBall;
	/// <summary>
	/// Progress along the bar in seconds, counting up in one direction and down in the other; timer
	/// divided by currentMoveBarTime gives the 0 to 1 position.
	/// </summary>
	float timer;
	float currentMoveBarTime = 1f;
    /// <summary>
    /// Seconds for one full sweep at each level, indexed by horiLevelNumber and capped at the last
    /// entry, so level 6 and above use 0.2.
    /// </summary>
    float[] timeToMoveWholeBar = { 1f, 0.9f, 0.6f, 0.5f, 0.4f, 0.3f, 0.2f };
	enum ballDirection { right, left, up, down, none };
	ballDirection ballDir;
	[Header("Guard Settings")]
	public GameObject guardObject;
	Animation guardAnim;

	/// <summary>
	/// Raised by GuardIncrease and decayed in Update; at guardAwarenessMax the guard wakes and the
	/// game is lost, so with a max of 2 two misses in quick succession lose.
	/// </summary>
	public int guardAwareness;
	public int guardAwarenessMax = 2;
	/// <summary>
	/// minigameTimer value at the last awareness change; decay fires once guardSleepTime has passed
	/// since then.
	/// </summary>
	public float guardTime;
	public float guardSleepTime = 2f;

	enum guardStates { sleeping, alarmed, awake};
	guardStates guardState;
	[Header("Parrot Settings")]
	public GameObject parrotObject;

	enum parrotStates { inactive, entering, exiting, waiting, alarmed, landing};
	parrotStates parrotState;

	public Animation parrotAnim;
	public float parrotSpeed;
	public Transform parrotWaypoint;
	public Transform parrotStartPosition;

	[Header("Nate Settings")]
	public GameObject nateObject;
	enum nateStates { waiting, fishing, casting, retrieve };
	nateStates nateState;
	 Animation nateAnim;

	[Header("Scrap Settings")]
	public GameObject corkObject;
	Rigidbody corkBody;
	public float corkSpeed;

	public Transform guardTarget;
	public Transform scrapTarget;
	public Transform parrotTarget;
	/// <summary>
	/// Set by ReceiveTarget before the throw animation and used by tossCork at frame 16 of it;
	/// fishingRodTip as the target means the cork is coming back.
	/// </summary>
	Transform corkCurrentTarget;

	public Transform fishingRodTip;
	Renderer corkRenderer;
	enum rodStates{ waiting, casting, fishing, retriving};
    rodStates rodState;

	[Header("Cork Settings")]
	public List<GameObject> scrapList;

	public GameObject plusOne;
	Renderer plusOneRenderer;

	struct ScrapStruct
    {
        public GameObject scrapObject;
        public Vector3 originPos;
        public Quaternion originRotation;
    };

    /// <summary>
    /// The scrap currently being caught; SpinningScrap animates it while it is non-null, and
    /// CatchScrap clears it after two seconds.
    /// </summary>
    ScrapStruct scrap = new ScrapStruct();
	
	[Header("Other")]
	public TriggerBase IntroDialog;
	public TriggerBase IntroFirstTimeDialog;
	public TriggerBase returnTriggerWon;
	public TriggerBase returnTriggerLost;

	/// <summary>
	/// Selects the first-time intro only on the first enable of this instance.
	/// </summary>
	bool _havePlayedGameBefore;
	public Transform cam;
	void Start ()
	{
		// Shows the board for the serialized orientation; GameStart later forces the horizontal
		// board. The cork starts kinematic, gravity-free and hidden, so it stays put until
		// tossCork.
		BoardChoice();

		guardAnim = guardObject.GetComponent<Animation>();
		nateAnim = nateObject.GetComponent<Animation>();
		corkBody = corkObject.GetComponent<Rigidbody>();

		corkBody.useGravity = false;
		corkBody.isKinematic = true;

		corkRenderer	= corkObject.GetComponent<Renderer>();
		corkRenderer.enabled = false;

		plusOneRenderer = plusOne.GetComponent<Renderer>();
	}

	void OnEnable()
	{
		if (!_havePlayedGameBefore)
		{
			LAHelpers.ExecuteIn(2f, IntroFirstTimeDialog.Trigger);
			_havePlayedGameBefore = true;
		}
		else
		{
			LAHelpers.ExecuteIn (2f, IntroDialog.Trigger);
		}

		// GameStart runs 0.1 s after the intro dialog is triggered; while the dialog is shown,
		// Controls and ball movement are held back by the IsShown checks.
		LAHelpers.ExecuteIn (2.1f, GameStart);
	}
	// Update is called once per frame
	void Update ()
	{
		if(!gameObject.activeInHierarchy)
		{
			return;
		}
		Controls();
		AnimationHandler();
		// Cork flight is handled before the gameState check, so a cork already in the air still
		// finishes after a win or loss.
		if(rodState == rodStates.casting || rodState == rodStates.retriving)
		{
			// On arrival within 0.5 units: back at the rod tip, the cork is hidden and the rod
			// waits; at the scrap it stays there and the rod is fishing; at the guard or parrot it
			// turns back to the rod tip with the retrieve animation. Physics is then frozen so the
			// cork stops falling.
			if(Vector3.Distance(corkObject.transform.position, corkCurrentTarget.position) < 0.5f)
			{
				if(corkCurrentTarget == fishingRodTip && corkRenderer.enabled)
				{
					corkRenderer.enabled = false;
					rodState = rodStates.waiting;
					corkCurrentTarget = null;
				}

				else if(corkCurrentTarget == scrapTarget){
					rodState = rodStates.fishing;
				}

				else
				{
					rodState = rodStates.retriving;
					corkCurrentTarget = fishingRodTip;
					nateState = nateStates.retrieve;
					nateAnim.Play ("Fishing (retreave line)");
					Debug.Log("Retriving fishing line");
				}

				corkBody.velocity = Vector3.zero;
				corkBody.isKinematic = true;
				corkBody.useGravity = false;
			}
			// A returning cork moves kinematically at ten times corkSpeed per second; an outbound
			// cork flies under physics, so its rotation follows its velocity.
			if(corkCurrentTarget == fishingRodTip)
			{
				corkObject.transform.position = Vector3.MoveTowards(corkObject.transform.position, fishingRodTip.position, corkSpeed*Time.deltaTime * 10);
				corkObject.transform.LookAt(fishingRodTip.position);
				corkObject.transform.rotation *= Quaternion.Euler(90,90,90);
			}
			else
			{
				Quaternion lookRotation = Quaternion.LookRotation(corkBody.velocity);
				lookRotation *= Quaternion.Euler (90, 90, 90);
				corkObject.transform.rotation = lookRotation;
			}

		}

		if(gameState != gameStateOptions.active)
		{
			return;
		}

		minigameTimer+= Time.deltaTime;
             
		// Awareness drops by one each time guardSleepTime passes without an increase.
		if(minigameTimer - guardTime >= guardSleepTime) //If enough time has passed
		{
			if(guardAwareness > 0) //Guard slowly forgets about his theft.
			{
				guardAwareness--;
				guardTime = minigameTimer;
			}
		}
		// Runs after the decay, so awareness that is still at max this frame ends the game before
		// the ball moves.
		GuardAlert();
		SpinningScrap();
		// The ball, and with it timer, is frozen while Nate throws or reels, while the cork flies,
		// or while a tutorial or dialog is shown.
		if(!(nateState == nateStates.casting || nateState == nateStates.retrieve ||
			rodState == rodStates.casting || rodState == rodStates.retriving || InstancedMonoBehaviour<TutorialBox>.Instance.Displaying || InstancedMonoBehaviour<DialogSystem>.Instance.IsShown))
		{
			if(orientation == minigameOrient.horizontal)
			{
				MoveHorizontal();
			}
			else if (orientation == minigameOrient.vertical)
			{
				MoveVertical();
			}
		}

		if(horiLevelNumber > horiLevelTarget)
		{
			GameStop(gameStateOptions.won);
		}
	}

	/// <summary>
	/// Called every frame, even when the game is not active. Each of the three independent state
	/// machines either replays a looping clip or waits for a one-shot clip to finish and then moves
	/// to its next state.
	/// </summary>
	void AnimationHandler()
	{

		switch(parrotState)
		{
			case parrotStates.entering:
			{
				parrotAnim.Play("flying");

				parrotObject.transform.position = Vector3.MoveTowards(parrotObject.transform.position, parrotWaypoint.position, parrotSpeed*Time.deltaTime);
				parrotObject.transform.LookAt(parrotWaypoint.position);
				// Within 0.2 units the parrot snaps to the waypoint's position, rotation and scale
				// and starts landing.
				if(Vector3.Distance(parrotObject.transform.position, parrotWaypoint.position) < 0.2f)
				{
					parrotState = parrotStates.landing;
					parrotAnim.Play("land");
					parrotObject.transform.position = parrotWaypoint.position;
					parrotObject.transform.rotation = parrotWaypoint.rotation;
					parrotObject.transform.localScale = parrotWaypoint.localScale;

				

				}

			break;
			}
			case parrotStates.landing:
			{
				if(!parrotAnim.IsPlaying("land"))
				{
					parrotState = parrotStates.waiting;
				}

				break;
			}

			case parrotStates.waiting:
			{
				parrotAnim.Play("idle");
				break;
			}

			case parrotStates.alarmed:
			{
				// ReceiveTarget has already started the screech, so nothing happens until it ends;
				// then it is played again with the squeak sound and the parrot goes back to
				// waiting.
				if(!parrotAnim.IsPlaying("screek"))
				{

					parrotAnim.Play("screek");
					UsedAudioSource.clip = ParotSqueakSound;
					UsedAudioSource.Play();

					parrotState = parrotStates.waiting;
				}
				break;
			}

			case parrotStates.exiting:
			{

				parrotAnim.Play("flying");

				parrotObject.transform.position = Vector3.MoveTowards(parrotObject.transform.position, parrotStartPosition.position, parrotSpeed*Time.deltaTime);
				parrotObject.transform.LookAt(parrotStartPosition.position);
				if(Vector3.Distance(parrotObject.transform.position, parrotStartPosition.position) < 1f)
				{
					Debug.Log("Parrot reached starting position");
					parrotState = parrotStates.inactive;
					parrotAnim.Play ("idle");

				}
				break;
			}
			default:
				break;
		}
		switch(guardState)
		{
			case guardStates.alarmed:
			{
				// Once the wake-up clip has finished, the guard stays in battle idle.
				if(!guardAnim.IsPlaying("ss_Wakeup"))
				{
					guardAnim.Play("b_idle (battle)");
					ZzzParticleSystem.SetActive(false);
				}
				break;
			}

			case guardStates.sleeping:
			{
				guardAnim.Play("ss_Sleeping");
				// Snoring restarts whenever the shared audio source goes idle, so it resumes after
				// other clips. The 0.1 volume also stays for later clips played through this
				// source.
				if(!UsedAudioSource.isPlaying)
				{
					UsedAudioSource.volume = 0.1f;
					UsedAudioSource.clip = GuardSnoringSound;
					UsedAudioSource.Play();

				}
				break;
			}

			default:
			 break;
		}

		switch(nateState)
		{
			case nateStates.waiting:
			{
				nateAnim.Play ("Fishing idle");

				break;
			}

			case nateStates.casting:
			{
				if(!nateAnim.IsPlaying("Fishing (throw)"))
				{
					nateAnim.Play ("Fishing idle");
					nateState = nateStates.fishing;
				}

				else if (rodState == rodStates.waiting && getFrameTime(nateAnim, 16, "Fishing (throw)") < nateAnim["Fishing (throw)"].time){

					rodState = rodStates.casting;
					tossCork(corkCurrentTarget);
					UsedAudioSource.clip =ThrowingOutSound;
					UsedAudioSource.Play();

				}
				break;
			}

			case nateStates.fishing:
			{

				nateAnim.Play ("Fishing idle");

				break;
			}

			case nateStates.retrieve:
			{
				if(!nateAnim.IsPlaying("Fishing (retreave line)"))
				{
					nateAnim.Play ("Fishing idle");
					nateState = nateStates.waiting;
				}
				break;
			}
			default :
				break;
		}
	}

	/// <summary>
	/// Shows the ball and board for the current orientation and sets the starting direction. timer
	/// is not reset here, so the new ball continues from the same fraction of its bar.
	/// </summary>
	void BoardChoice()
	{
		switch (orientation)
		{
			case minigameOrient.horizontal: 
			{
				VerticalBall.gameObject.SetActive(false);
				HorizontalBall.gameObject.SetActive(true);
				verticalBoard.gameObject.SetActive(false);
				horizontalBoard.gameObject.SetActive(true);
				ballDir = ballDirection.right;
				break;

			}

			case minigameOrient.vertical:
			{
				VerticalBall.gameObject.SetActive(true);
				HorizontalBall.gameObject.SetActive(false);
				horizontalBoard.gameObject.SetActive(false);
				verticalBoard.gameObject.SetActive(true);
				ballDir = ballDirection.up;

				break;
			}

				

		}

	}
	
	/// <summary>
	/// Ping-pongs the vertical ball. In the up direction timer grows, and lerp 0 to 1 maps y from 3
	/// to -3; for example, timer 0.5 with a bar time of 1 gives y = 0.
	/// </summary>
	void MoveVertical()
	{
		float lerpValue = 0;
		if(ballDir == ballDirection.up)
		{
			timer += Time.deltaTime;
			lerpValue = timer/currentMoveBarTime;


			// The direction flips on the frame the lerp reaches 1, so timer can overshoot by one
			// frame; the clamp below keeps the ball on the bar.
			if(lerpValue >= 1)
			{
				ballDir = ballDirection.down;
			}

		}

		
		else if(ballDir == ballDirection.down)
		{
			timer -= Time.deltaTime;
			lerpValue = timer/currentMoveBarTime;

			if(lerpValue <= 0)
			{
				ballDir = ballDirection.up;
			}

		}
		lerpValue = Mathf.Clamp(lerpValue, 0f, 1f);
		Vector2 move = VerticalBall.rectTransform.anchoredPosition;

		move.y = Mathf.Lerp(3f, -3f, lerpValue);

		VerticalBall.rectTransform.anchoredPosition = move;
	}

	/// <summary>
	/// Same ping-pong on x from -165 to 165; for example, timer 0.25 with a bar time of 1 gives x =
	/// -82.5.
	/// </summary>
	void MoveHorizontal()
	{
		float lerpValue = 0;
		if(ballDir == ballDirection.right)
		{
			timer += Time.deltaTime;
			lerpValue = timer/currentMoveBarTime;


			if(lerpValue >= 1)
			{
				ballDir = ballDirection.left;
			}

		}

		
		else if(ballDir == ballDirection.left)
		{
			timer -= Time.deltaTime;
			lerpValue = timer/currentMoveBarTime;

			if(lerpValue <= 0)
			{
				ballDir = ballDirection.right;
			}

		}
		lerpValue = Mathf.Clamp(lerpValue, 0f, 1f);
		Vector2 move = HorizontalBall.rectTransform.anchoredPosition;

		move.x = Mathf.Lerp(-165f, 165f, lerpValue);

		HorizontalBall.rectTransform.anchoredPosition = move;
	}

	void Controls()
	{
		// A click only acts while the game is active and no tutorial or dialog is displayed.
		if(Input.GetMouseButtonDown(0))
		{
			if (!InstancedMonoBehaviour<TutorialBox>.Instance.Displaying &&
				!InstancedMonoBehaviour<DialogSystem>.Instance.IsShown)
			{
				if (gameState != gameStateOptions.inactive)
				{
					if (gameState == gameStateOptions.active)
					{
						BallClick();
					}

				}
			}
		}
	}

	void ChangeBoard()

	{
		hitZone = hitZonePossibilities.None;
		if (orientation == minigameOrient.horizontal)
		{
			orientation = minigameOrient.vertical;
		}
		else if (orientation == minigameOrient.vertical)
		{
			orientation = minigameOrient.horizontal;
		}
		BoardChoice();
	}

	void BallClick()
	{
		if (orientation == minigameOrient.horizontal)
		{
			// Horizontal zones: x of 84 or more is Bird, -84 or less is Guard, and anything
			// between is Cog.
			if (HorizontalBall.rectTransform.anchoredPosition.x >= 84)
			{
				hitZone = hitZonePossibilities.Bird;
			}
			else if (HorizontalBall.rectTransform.anchoredPosition.x <= -84)
			{
				hitZone = hitZonePossibilities.Guard;
			}
			else
			{
				hitZone = hitZonePossibilities.Cog;
			}
		}

		if (orientation == minigameOrient.vertical)
		{
			// Rod needs y of 1.5 or more, which is the first quarter of the sweep from 3 toward
			// -3.
			if (VerticalBall.rectTransform.anchoredPosition.y >= 1.5f)
			{
				hitZone = hitZonePossibilities.Rod;
			}
			else
			{
				hitZone = hitZonePossibilities.Failure;
			}
		}

		ReceiveTarget();

	}

	void ReceiveTarget()
	{
		if (orientation == minigameOrient.horizontal)
		{
			// Horizontal clicks are ignored while a throw or retrieval is under way; otherwise
			// every click starts a throw, whatever the zone.
			if(!(nateState == nateStates.casting || nateState == nateStates.retrieve || rodState == rodStates.casting || rodState == rodStates.retriving))
			{
				nateState = nateStates.casting;
				nateAnim.Play ("Fishing (throw)");

				switch(hitZone)
				{
					case hitZonePossibilities.Guard:
					{
						GuardIncrease(1);
						corkCurrentTarget = guardTarget;
						break;
					}

					case hitZonePossibilities.Cog:
					{	
						// A cog hit switches to the vertical board at once, while the cork flies
						// to the scrap.
						ChangeBoard();
						corkCurrentTarget = scrapTarget;

						break;
					}

					case hitZonePossibilities.Bird:
					{
						corkCurrentTarget = parrotTarget;
						// The parrot only counts from level 3, and only while it is waiting or
						// landing.
						if(horiLevelNumber >2)
						{
							if(parrotState == parrotStates.waiting || parrotState == parrotStates.landing)
							{
								Debug.Log("Parrot alerted!");
								GuardIncrease(1);
								parrotAnim.Play("screek");
								parrotState = parrotStates.alarmed;
							}
						}
						break;
					}
				}
			}
			
		}

		else if(orientation == minigameOrient.vertical)
		{
			// Vertical clicks only count once Nate is fishing, which the casting state sets when
			// the throw animation ends.
			if(nateState == nateStates.fishing)
			{
				switch(hitZone)
				{
					case hitZonePossibilities.Rod: 
					{
						ChangeBoard();
						horiLevelNumber ++;
						// Example: after the first reel horiLevelNumber is 1, giving a 0.9 s
						// sweep; at level 7 the index becomes min(7, 6) = 6, giving 0.2 s.
						currentMoveBarTime = timeToMoveWholeBar[Mathf.Min(horiLevelNumber, timeToMoveWholeBar.Length - 1)];
						vertScore = 0;
						nateAnim.Play ("Fishing (retreave line)");
						UsedAudioSource.PlayOneShot(ReelingInSound);
						nateState = nateStates.retrieve;
						// Only the first active scrap in the list is caught per reel; if none is
						// active, nothing is caught.
						foreach(GameObject scrapObj in scrapList)
						{
							if(scrapObj.activeSelf)
							{
								plusOne.SetActive(true);
								StartCoroutine(CatchScrap(scrapObj));
								break;
							}
						}

						// Sets the cork to return: Update moves it to the rod tip, hides it there
						// and sets the rod back to waiting.
						rodState = rodStates.casting;
						corkCurrentTarget = fishingRodTip;
						corkObject.transform.LookAt(fishingRodTip.position);
						// From level 3 on, each reel brings in the parrot if it is not already
						// present.
						if(horiLevelNumber > 2)
						{
							if(parrotState == parrotStates.inactive)
							{
								parrotState = parrotStates.entering;
							}
						}
						break;
					}

					case hitZonePossibilities.Failure:
					{
						GuardIncrease(1);
					break;
					}
				}
			}
		}
	}

	/// <summary>
	/// Records the scrap's pose and waits two seconds while SpinningScrap moves and fades it. It
	/// then restores full alpha, position and rotation and deactivates the scrap and the plus-one
	/// marker.
	/// </summary>
	IEnumerator CatchScrap(GameObject o)
	{
		scrap.scrapObject = o;
		scrap.originPos = o.transform.position;
		scrap.originRotation = o.transform.rotation;
		yield return  new WaitForSeconds(2f);
		Renderer renderer = scrap.scrapObject.GetComponent<Renderer>();
		Color color = renderer.material.color;
		color.a = 1;
		renderer.material.color = color;
		plusOneRenderer.material.color = color;
		scrap.scrapObject.transform.position = scrap.originPos;
		scrap.scrapObject.transform.rotation = scrap.originRotation;
		scrap.scrapObject.SetActive(false);
		scrap.scrapObject = null;
		plusOne.SetActive(false);

	}

	/// <summary>
	/// Drifts the caught scrap toward Nate and upward while spinning it. Alpha drops 0.015 per
	/// frame, so the fade speed depends on frame rate, and the plus-one marker shares the color.
	/// </summary>
	void SpinningScrap()
	{
		if(scrap.scrapObject != null)
		{

			Transform scrapObject = scrap.scrapObject.transform;

			scrapObject.position = Vector3.MoveTowards(scrapObject.position, nateObject.transform.position, Time.deltaTime * 0.2f);

			scrapObject.position = new Vector3(scrapObject.position.x, scrapObject.position.y + 0.5f * Time.deltaTime, scrapObject.position.z); 
			scrapObject.RotateAround(scrapObject.position, Vector3.forward, 0.2f);

			Renderer scrapColor = scrap.scrapObject.GetComponent<Renderer>();
			Color color = scrapColor.material.color;
			color.a -= 0.015f;
			scrapColor.material.color = color;
			plusOneRenderer.material.color = color;

		}

	}

	/// <summary>
	/// Places the cork at the rod tip and launches it ballistically. corkSpeed is passed as the
	/// flight time in seconds. VelocityChange sets the velocity regardless of the cork's mass.
	/// </summary>
	void tossCork(Transform targetTransform)
	{
		
		corkCurrentTarget = targetTransform;
		corkObject.transform.position = fishingRodTip.position;
		Vector3 velocity = calculateBestThrowSpeed(corkObject.transform.position, 
			targetTransform.position, corkSpeed); 
		corkBody.isKinematic = false;
		corkBody.useGravity = true;
		corkBody.AddForce(velocity, ForceMode.VelocityChange);
		corkRenderer.enabled = true;
	}

	/// <summary>
	/// Adds to awareness, clamped at the max; for example, with a max of 2, awareness 1 plus 1
	/// gives 2. Stamping guardTime restarts the decay countdown.
	/// </summary>
	void GuardIncrease(int inc)
	{
		if(guardAwareness + inc < guardAwarenessMax)
		{
			guardAwareness += inc;

		}
		else
		{
			guardAwareness = guardAwarenessMax;
		}
		guardTime = minigameTimer;
	}

	void GuardAlert()
	{
		// Checking for the active state makes this fire once, since GameStop changes gameState.
		if(guardAwareness >=guardAwarenessMax)
		{
			if(gameState == gameStateOptions.active) 
			{
				Debug.Log("Guard woke up!");
				guardState = guardStates.alarmed;
				ZzzParticleSystem.SetActive(false);
				UsedAudioSource.Stop();
				UsedAudioSource.PlayOneShot(HuhSound);
				guardAnim.Play("ss_Wakeup");
				parrotState = parrotStates.exiting;
				GameStop(gameStateOptions.lost);
			}
		}
	}

	/// <summary>
	/// Resets all play state. timer is set to half the sweep time, so the ball starts mid-bar; for
	/// example, 1/2 = 0.5 gives x = 0. All scrap is reactivated.
	/// </summary>
	void GameStart()
	{
		gameState = gameStateOptions.active;
		cam.gameObject.SetActive(true);
		guardAwareness =0;

		minigameTimer = 0;
		currentMoveBarTime = timeToMoveWholeBar[0];
		timer = currentMoveBarTime/2;
		horiLevelNumber = 0;
		orientation = minigameOrient.horizontal;

		vertScore = 0;
		hitZone = hitZonePossibilities.None;
		guardTime = 0;
		guardState = guardStates.sleeping;
		ZzzParticleSystem.SetActive(true);
		parrotState = parrotStates.inactive;
		parrotObject.transform.position = parrotStartPosition.position;

		BoardChoice();
		foreach(GameObject scrapObj in scrapList)
		{

			scrapObj.SetActive(true);

		}
	}

	/// <summary>
	/// A win destroys this object after 2 s and adds 20 scrap. A loss only triggers the return, so
	/// the object stays, and enabling it again reruns OnEnable and GameStart.
	/// </summary>
	void GameStop(gameStateOptions gState)
	{
		gameState = gState;
		switch(gameState)
		{
			case gameStateOptions.lost:
			{
				Debug.Log("You lost");
				returnTriggerLost.Trigger();
				break;
			}

			case gameStateOptions.won:
			{
				Debug.Log("You won");
				returnTriggerWon.Trigger();
					
					LAHelpers.ExecuteIn(2f, () => Destroy(gameObject));

				InstancedMonoBehaviour<Scrap>.Instance.scrapAmount +=20; //temp amount hack
                
				break;
			}
		}
	}
	/// <summary>
	/// Launch velocity that reaches target after timeToTarget seconds under gravity. Example:
	/// horizontal distance 4, height -1, t = 1 and g = 9.81 give v0xz = 4 and v0y = -1 + 4.905 =
	/// 3.905.
	/// </summary>
	Vector3 calculateBestThrowSpeed(Vector3 origin,Vector3 target,float timeToTarget) {  
        // calculate vectors
        Vector3 toTarget = target - origin;  
        Vector3 toTargetXZ = toTarget;  
        toTargetXZ.y = 0;  
        // calculate xz and y  
        float y = toTarget.y;  
        float xz = toTargetXZ.magnitude;  
        // calculate starting speeds for xz and y. Physics forumulase deltaX = v0 * t + 1/2 * a * t * t  
        // where a is "-gravity" but only on the y plane, and a is 0 in xz plane.  
        // so xz = v0xz * t + 1/2 * 0 * t * t  
        // and y = v0y * t + 1/2 * gravity * t * t  
        float t = timeToTarget;  
        float v0y = y / t + 0.5f * Physics.gravity.magnitude * t;  
        float v0xz = xz / t;  
        // create result vector for calculated starting speeds  
        Vector3 result = toTargetXZ.normalized; // get direction of xz but with magnitude 1  
        result *= v0xz; // set magnitude of xz to v0xz (starting speed in xz plane)  
        result.y = v0y; // set y to v0y (starting speed of y plane)  
        return result;  
	} 

	/// <summary>
	/// Converts a frame number to seconds using the clip's frame rate.
	/// </summary>
	public float getFrameTime(Animation animation, int desiredFrame, string animationName) {
    float frameRate = animation[animationName].clip.frameRate;
    float time = desiredFrame / frameRate;
    return time;
}
}
