using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using System;

/// <summary>
/// Mini-game where dots are thrown up the screen and must be clicked before the timer ends. The
/// score is the share of all dots that were clicked.
/// </summary>
public class QTEDotClicking : QTESkill
{
	/// <summary>
	/// The minimum initial velocity of the thrown animal
	/// </summary>
	public float MinXSpeed;

	/// <summary>
	/// The maximum initial velocity of the thrown animal
	/// </summary>
	public float MaxXSpeed;

	/// <summary>
	/// The minimum initial velocity of the thrown animal
	/// </summary>
	public float MinYSpeed;

	/// <summary>
	/// The maximum initial velocity of the thrown animal
	/// </summary>
	public float MaxYSpeed;

	/// <summary>
	/// The minimum time in seconds between dot spawns
	/// </summary>
	public float MinTime;

	/// <summary>
	/// The maximum time in seconds between dot spawns
	/// </summary>
	public float MaxTime;

	/// <summary>
	/// How big the dot is at the beginning when spawning
	/// </summary>
	public float StartSize;

	/// <summary>
	/// How big the dot is when being clicked.
	/// </summary>
	public float EndSize;

	/// <summary>
	/// Pool of every dot found under the "Dots" child. It is filled once on first Initialize, and
	/// its size sets how many dots a round spawns.
	/// </summary>
	private List<GameObject> _dots = new List<GameObject>();

	/// <summary>
	/// Dots that are spawned and not yet clicked. Only these are hit-tested, so a fading dot cannot
	/// be clicked twice.
	/// </summary>
	private List<GameObject> _visibleDots = new List<GameObject>();

	//contains all particles spawned when a dot is clicked
	private List<GameObject> _particles = new List<GameObject>();

	// tracks how many dots we've spawned so far
	private int _dotsSpawned = 0;

	// how many dots the player has to click to win the QTE, should be equal to _dots.Count
	private int _dotsToSpawn;

	// counts down from the pause time between spawns to 0
	private float _coolDownTimer;

	// the pause time between spawns, will be ensured that all dots have spawned before the timer expires
	private float _coolDownTime;

	// how many dots the user has clicked so far
	private int _dotsPressed = 0;
	
	/// <summary>
	/// Nothing in this class reads or writes this flag.
	/// </summary>
	private bool _positionSet = false;

	/// <summary>
	/// Self-running tutorial demo. It spawns dots on the same cooldown as real play and fakes one
	/// tap after half the time. It restarts the round until the tutorial window is closed.
	/// </summary>
	public override IEnumerator DisplayPerfectLoop()
	{
		float timer = 0;
		// A zero cooldown spawns the first dot on the first frame, where Reset leaves a full
		// cooldown.
		_coolDownTimer = 0;
		
		Result = QTEResult.MIDDLE;

		while (!InstancedMonoBehaviour<QTEHandler>.Instance.TutorialWindow.hasBeenClosed)
		{
			//update timers
			timer += Time.deltaTime;
			_coolDownTimer -= Time.deltaTime;
			
			InstancedMonoBehaviour<QTEHandler>.Instance.UpdateTimer(timeToRun - timer, timeToRun);
			
			//spawn dots when the cooldown is over
			if (_dotsSpawned < _dotsToSpawn && _coolDownTimer <= 0)
			{
				SpawnDot();
				_coolDownTimer = _coolDownTime;
			}
			else if (timer > timeToRun)
			{
				//finish after the time has run out
				StartCoroutine(InstancedMonoBehaviour<QTEHandler>.Instance.ShowResultLabel(this, QTEResult.MIDDLE));
				// The pause lets the result label stay visible before the demo restarts.
				yield return StartCoroutine(CoroutineTutorialPause(2f)); 
				if (!InstancedMonoBehaviour<QTEHandler>.Instance.TutorialWindow.hasBeenClosed)
				{
					// Reset turns every dot off and rewinds the spawn count. Without it the spawn
					// branch would never fire again and the demo would stall.
					Reset();
					timer = 0;
				}
			}
			else if (!InstancedMonoBehaviour<QTEHandler>.Instance.TapFinger.IsShowingTap && timer > (timeToRun / 2))
			{
				//only show the tap finger after half of the time to show the verbage

				//randomly show the tap hand over a dot to tap
				InstancedMonoBehaviour<QTEHandler>.Instance.TapFinger.gameObject.SetActive(true);
				RectTransform dotToPress = null;
				// The retry loop only ends when an active dot is drawn from the first
				// _dotsSpawned. If none of those is active it never exits, so at least one must
				// still be visible at half time.
				while (dotToPress == null)
				{
					// The upper bound is exclusive, so only dots already spawned are picked.
					GameObject randObj = _dots[UnityEngine.Random.Range(0, _dotsSpawned)];
					if (randObj.activeSelf)
					{
						// The chosen dot is hidden at once and the particles and finger appear
						// where it was, which mimics a real click.
						randObj.SetActive(false);
						dotToPress = randObj.GetComponent<RectTransform>();
					}
				}
				SpawnParticles(dotToPress.anchoredPosition);
				UIHelper.PlaceBelowUIElement(InstancedMonoBehaviour<QTEHandler>.Instance.TapFinger.GetComponent<RectTransform>(), dotToPress);
				StartCoroutine(InstancedMonoBehaviour<QTEHandler>.Instance.TapFinger.ShowTapCoroutine());
			}
			yield return new WaitForEndOfFrame();
		}
		FadeOut();
		InstancedMonoBehaviour<QTEHandler>.Instance.FadeOutUIProps();
		yield return new WaitForSeconds(.5f);
		gameObject.SetActive(false);
		yield break;
	}


	/// <summary>
	/// During play, spawning and click checks never happen in the same frame. A frame that spawns a
	/// dot skips hit-testing.
	/// </summary>
	private void Update()
	{
		if (isRunning)
		{
			//update cooldown and timer
			UpdateTimer();

			UpdateDialTimer();

			_coolDownTimer -= Time.deltaTime;
			
			//spawn dots when the cooldown is over
			if (_dotsSpawned < _dotsToSpawn && _coolDownTimer <= 0)
			{
				SpawnDot();
				_coolDownTimer = _coolDownTime;
			}
			else
			{
				//if no dot to spawn found check to see if any have been clicked
				foreach (GameObject dot in _visibleDots)
				{
					RectTransform rTrans = dot.GetComponent<RectTransform>();
					// A hit is a press within one dot width of the dot's centre, measured in
					// screen pixels.
					if (Vector2.Distance(Input.mousePosition, rTrans.position) < rTrans.GetWidth() && Input.GetMouseButtonDown(0))
					{
						//this dot has been clicked, animate, spawn particles and remove from the game
						StartCoroutine(FinishDot(dot));
						SpawnParticles(rTrans.anchoredPosition);
						TryPlaySoundClip(1);
						_dotsPressed++;
						_visibleDots.Remove(dot);
						// The break is required because the list was modified inside the foreach.
						// Continuing would throw. It also means one press scores at most one dot.
						break;
					}
				}
			}
			// isRunning is read again because the timer update above can end the round during this
			// frame.
			if (!isRunning)
			{
				OnFinished();
			}
		}
	}

	/// <summary>
	/// Fades the dot alpha to 0
	/// </summary>
	/// <returns>The dot.</returns>
	/// <param name="dot">Dot.</param>
	private IEnumerator FinishDot(GameObject dot)
	{
		dot.GetComponent<Image>().CrossFadeAlpha(0, 0.05f, false);
		yield return new WaitForSeconds(0.2f);
		dot.SetActive(false);
		yield break;
	}

	/// <summary>
	/// Fades the particle alpha to 0
	/// </summary>
	/// <returns>The particle.</returns>
	/// <param name="particle">Particle.</param>
	private IEnumerator FinishParticle(GameObject particle)
	{
		yield return new WaitForSeconds(1f);
		particle.GetComponent<Image>().CrossFadeAlpha(0, 0.1f, false);
		yield return new WaitForSeconds(0.2f);
		particle.SetActive(false);
		yield break;
	}

	/// <summary>
	/// Spawns a dot.
	/// </summary>
	private void SpawnDot()
	{
		// Takes the first inactive pooled dot. A dot still fading from FinishDot stays active for
		// 0.2s and is not reused yet.
		GameObject dot = _dots.Find(x => !x.activeSelf);
		_visibleDots.Add(dot);
		Image image = dot.GetComponent<Image>();

		//fade in the dot
		image.CrossFadeAlpha(0, 0, false);
		dot.SetActive(true);
		image.CrossFadeAlpha(1, 0.1f, false);
		
		//start increasing the size based on an estimate when the dot will inevitably fall off screen
		StartCoroutine(image.rectTransform.ChangeScaleCoroutine(EndSize, timeToRun - Timer));
		
		RectTransform dotTransform = dot.GetComponent<RectTransform>();
		Rigidbody2D dotRigid = dot.GetComponent<Rigidbody2D>();
		
		//randomize position
		dotTransform.anchoredPosition = new Vector2(UnityEngine.Random.Range(-Screen.width / 3, Screen.width / 3), -Screen.height / 3);

		//randomize initial velocities
		Vector2 randForce = new Vector2(UnityEngine.Random.Range(MinXSpeed, MaxXSpeed), UnityEngine.Random.Range(MinYSpeed, MaxYSpeed));
		// Example: at a screen height of 300 the vertical impulse is halved, and at 1200 it is
		// doubled. Horizontal speed is not scaled.
		randForce.y *= Screen.height / (float)600; //this lowers the velocity when in a lower resolution so it looks consistent with the prefab
		
		//add some randomized rotation and run the physics simulation
		dotRigid.AddForce(randForce, ForceMode2D.Impulse);
		dotRigid.AddTorque(UnityEngine.Random.Range(-5, 5), ForceMode2D.Impulse);
		_dotsSpawned++;
	}

	/// <summary>
	/// Spawns the particles.
	/// </summary>
	/// <param name="position">Position.</param>
	private void SpawnParticles(Vector2 position)
	{
		for(int i = 0; i < 5; i++)
		{

			GameObject particle = _particles.Find(x => !x.activeSelf);
			if( particle != null)
			{
				particle.SetActive(true);
				
				RectTransform tf = particle.GetComponent<RectTransform>();
				//set position and scale
				tf.anchoredPosition = position;
				tf.localScale = Vector3.one * 0.3f;

				//randomize initial velocities
				Rigidbody2D partRigid = particle.GetComponent<Rigidbody2D>();
				partRigid.AddForce(UnityEngine.Random.insideUnitCircle * UnityEngine.Random.Range(1000, 1500), ForceMode2D.Impulse);
				partRigid.AddTorque(UnityEngine.Random.Range(-5, 5), ForceMode2D.Impulse);
				
				StartCoroutine(FinishParticle(particle));
			}
			else
			{
				Debug.Log("Not enough particles Spawned"); //shouldn't happen. good to keep in to see that an overflow happens.
			}
		}
	}

	/// <summary>
	/// Runs once play ends. Every dot is faded out and the score is computed as clicked over total.
	/// </summary>
	protected override void OnFinished()
	{
		//make sure the number of dots pressed doesn't exceed the total dots
		if (_dotsPressed > _dotsToSpawn)
		{
			_dotsPressed = _dotsToSpawn;
		}
		
		//terminate all remaining dots
		foreach (GameObject dot in _dots)
		{
			StartCoroutine(FinishDot(dot));
		}
		
		//calculate success percentage
		SuccessPercentage = ((float)_dotsPressed / _dotsToSpawn);
		
		//play successSound if success required
		if (SuccessPercentage > FailurePercent)
		{
			TryPlaySoundClip(0);
		}
		base.OnFinished();
	}

	protected override void AddUIElements()
	{
		//add UIElements for fading
		foreach (GameObject obj in _dots)
		{
			uiElements.Add(obj.GetComponent<Image>());
		}
		foreach (GameObject obj in _particles)
		{
			uiElements.Add(obj.GetComponent<Image>());
		}
	}

	public override void Reset()
	{
		//reset skill to intial conditions
		base.Reset();

		//turn off remaining dots and reset values
		foreach (GameObject dot in _dots)
		{
			dot.SetActive(false);
			// The dots grow from StartSize toward EndSize while they fly, so their scale must be
			// restored here.
			dot.GetComponent<RectTransform>().localScale = Vector3.one * StartSize; //these dots' original scales are 0
			dot.GetComponent<Image>().CrossFadeColor(Color.white, 0, false, true);//reset the alpha back to 1
		}
		foreach (GameObject part in _particles)
		{
			part.SetActive(false);
		}

		//reset the click sound sequence
		if (UsedSoundClips.Length > 1) UsedSoundClips[1].ResetSequence();

		//Determine how much cooldown time needs to be between dot spawns to ensure that all dots have spawned before the skill is over
		_coolDownTime = (timeToRun * 0.6f) / (((MinTime + MaxTime) / 2) * _dotsToSpawn);
		_coolDownTimer = _coolDownTime;
		_dotsSpawned = 0;
		_dotsPressed = 0;
		
		_visibleDots.Clear();
	}

	/// <summary>
	/// Dots and particles are gathered from children named "Dots" and "Particles" only on the first
	/// call. Later calls only reposition the UI and reset the round.
	/// </summary>
	public override void Initialize(UpdatedCombatChallengeEntity target, int calculateCritChance, string id, QTEFinished onQTEFinished, int soundNum, float timeToRun)
	{
		if (!isInitialized)
		{
			// MaxTime is clamped so the average spawn interval cannot exceed the whole run.
			MaxTime = Mathf.Min(timeToRun, MaxTime); //just in case timeToRun is too small.

			//assign dot array to serieslized objects
			foreach (Transform child in transform)
			{
				if (child.name == "Dots")
				{
					foreach (Transform dot in child.transform)
					{
						_dots.Add(dot.gameObject);
					}
				}
				else if (child.name == "Particles")
				{
					foreach (Transform particle in child.transform)
					{
						_particles.Add(particle.gameObject);
					}
				}
			}

			_dotsToSpawn = _dots.Count;
			isInitialized = true;
		}
		InstancedMonoBehaviour<QTEHandler>.Instance.SetTimerPosition(new Vector2());
		InstancedMonoBehaviour<QTEHandler>.Instance.PlaceInfoTextAboveTimer();
		InstancedMonoBehaviour<QTEHandler>.Instance.ShowTimer();
		// Reset runs before base.Initialize, so it uses the timeToRun already stored, not the
		// value passed in this call.
		Reset();
		base.Initialize(target, calculateCritChance, id, onQTEFinished, soundNum, timeToRun);
	}
}
