using UnityEngine;
using System.Collections;

/// <summary>
/// This script takes an object and allows it to be moved around with a 'rowing motion'.
/// This is done through playing an animation and adding a force to a rigidbody.
/// This was used in chapter one of ILWA to indicate you are rowing a canoe with your boat. :) 
/// it also moves a camera and will complete movement after a specified number of Steps...
/// </summary>
public class TriggerActionPerformPaddle : GenericTriggerAction {

	[Header("Misc")]
	public Transform TrackedBoat;
	/// <summary>
	/// Captured in Start, so Reset returns the boat to where it was at scene start.
	/// </summary>
	private Vector3 _boatStartPosition;
	public Camera PaddleCamera;
	public TriggerBase TriggerWhenDone;							// Trigger that will be fired upon completing the sailing motion
	public int Steps;											// Defines how many movements will be made before movement is completed...
	private int _currentStep;


	[Header("Sound")]
	public Prilatix.SoundClip.SoundClip PaddleSound;
	/// <summary>
	/// Volume is MinimumDistance divided by the distance to the camera, clamped to 0.2–0.8. For
	/// example, 5 divided by 20 gives 0.25.
	/// </summary>
	public float MinimumDistance;								// This is to feed in a minimum distance, such as the min distance
																// in the audio source. The script will continue to attempt play
																// a sound if the play is intercepted by a 3d attenuated sound...

	[Header("Animation")]
	public float ForceAmount;									// This is how much force will be added to the parent gameObject
	public Animation PaddleAnimation;							// This is a reference to a animation that we wish to play on a oar...
	public AnimationClip PaddleAnimationClip;					// We also need a reference to thw AnimationClip found in the
																// 'Animation Panel', this is synced to the unique id of the
																// Animation Clip...
	public float TimeBetweenPaddles;							// Because a single key trigger, sends a single event to the
																// trigger, we need to stagger it to mimic a rowing motion.
																// this timer does that for us.
	private float _paddleTimer;

	private Rigidbody _rigidBody;								// This is a reference to our boats rigidBody...
	private Vector3 _forwardVector;

	[Header("Camera Movement")]
	public GameObject moveFromObject;								// Waypoint from which the Camera will start from
	private Vector3 _fromPosition;
	public GameObject moveToObject;									// Waypoint in which Camera will move to
	private Vector3 _toPosition;



	/// <summary>
	/// Cleared only by Update once all steps are done and TriggerWhenDone is set; Reset turns it
	/// back on.
	/// </summary>
	private bool _isRunning = true;								// Controll bool for this script!


	
	/// <summary>
	/// Start method...
	/// </summary>
	public void Start()
	{
		//Get some references at the start of the game so when we are playing we are not breaking performance..
		_rigidBody = TrackedBoat.gameObject.GetComponent<Rigidbody>();
		// Cached but not read here; the force uses TrackedBoat.right.
		_forwardVector = TrackedBoat.forward;

		//Get the world post of waypoints...
		_fromPosition = moveFromObject.transform.position;
		_toPosition = moveToObject.transform.position;

		//Set up some restrictions for our boat...
		_boatStartPosition = TrackedBoat.transform.position;
    }

	/// <summary>
	/// Fire to perform a single paddle motion, every press of triggerkey will perform a sail-forward
	/// motion...
	/// </summary>
	public override void DoAction(TriggerBase b)
	{
        //Update the timer for the boat to paddle
        if (_paddleTimer >= TimeBetweenPaddles && _currentStep < Steps && _isRunning)
		{
            //We should only play a sound when we are close enough, for this we use a min distance...
            float distance = Vector3.Distance(PaddleCamera.transform.position, TrackedBoat.position);

            // At distance 0 the division gives infinity, which the clamp brings down to 0.8.
            PaddleSound.clipSettings.volume = MinimumDistance / distance;
            PaddleSound.clipSettings.volume = Mathf.Clamp(PaddleSound.clipSettings.volume, .2f, .8f);

            PaddleSound.Play();

            //Play animation! (by playing this animation on the Boat object, that has a child resting pose
            //the animation is continued even after it is played...
            PaddleAnimation[PaddleAnimationClip.name].normalizedSpeed = 1;
            // Once plays the stroke a single time; triggers inside TimeBetweenPaddles are dropped.
            PaddleAnimation[PaddleAnimationClip.name].wrapMode = WrapMode.Once;
            PaddleAnimation.Play(PaddleAnimationClip.name);

            //Apply some force...
            StartCoroutine(AddForceDelayed(.5f));

            //Move camera alongside!
            float lerp = Steps > 0 ? ((float)1 * _currentStep) / Steps : 1; 			// Calculate a lerp percentage when going between From and To...
            // The lerp uses the step before the increment, so the first paddle targets the start
            // point. With 4 steps the camera goes 0, 0.25, 0.5, 0.75 and never reaches 1 here.
            if (_currentStep >= Steps)
            {                                                                            // ...Now check wether we have reached our current step, if we have...
                lerp = 1;
            }

            Vector3 transPos = Vector3.Lerp(moveFromObject.transform.position, moveToObject.transform.position, lerp);

            iTween.MoveTo(PaddleCamera.gameObject, transPos, 1f);

            //and increment the current step count...
            _currentStep++;

            //and reset the paddle timer...
            _paddleTimer = 0f;

		}
    }

	/// <summary>
	/// Resets our boat to a start position, which was retrieved at start...
	/// </summary>
	public void Reset()
	{
	    // Does not reset _paddleTimer, so the next paddle may be accepted at once.
	    TrackedBoat.position = _boatStartPosition;
        PaddleCamera.transform.position = moveFromObject.transform.position;
		_isRunning = true;
		_currentStep = 0;
	}

	/// <summary>
	/// Sends some force to the rigidbody...
	/// </summary>
	/// <returns>The force delayed.</returns>
	/// <param name="delayTime">Delay time.</param>
	private IEnumerator AddForceDelayed(float delayTime)
	{
		float timer = 0;
		// Counts scaled frame time, so the impulse is delayed more when time is slowed and never
		// lands while timeScale is 0.
		while (timer < delayTime)
		{
			timer += Time.deltaTime;
			yield return new WaitForEndOfFrame();
		}
        // Impulse along the boat's local right axis, applied after the animation has started.
        TrackedBoat.GetComponent<Rigidbody>().AddForce(TrackedBoat.right * ForceAmount, ForceMode.Impulse);
		yield break;
	}


	void Update()
	{
		if(_isRunning)
		{
			_paddleTimer += Time.deltaTime;
			//Check that we have not reached our paddle threshold...
			if (_currentStep >= Steps && _paddleTimer >= TimeBetweenPaddles)
			{
				//Now we check if the triggerWhenDone object has been set up...
				if (TriggerWhenDone != null)
				{
					//...and trigger it, we see this as the 'exit/export' trigger for this particular bank...
					TriggerWhenDone.Trigger();
					_isRunning = false;

					_currentStep = 0;
					_paddleTimer = 0f;
				}
			}
		}
	}
}
