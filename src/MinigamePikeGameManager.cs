/*
 * Runs a fishing minigame in which the nate character throws a hook to catch trash drifting toward
 * a target. Update drives a GameState machine: INACTIVE waits for the fisherman to leave, ENABLED
 * lets nate run to the fishing spot, ACTIVE takes throws until the time limit or maxScrap, and
 * FINISHING walks nate back. Inside ACTIVE, a NateState cycle follows the hook animations from
 * throw to hit or miss and back to idle, while OnTriggerStay scores catches. The scrap count is
 * saved to PlayerPrefs and mirrored into the shared Scrap total.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Debug = UnityEngine.Debug;
using Random = UnityEngine.Random;

public class MinigamePikeGameManager : MonoBehaviour, IGenericCondition {
  public int maxScrap = 10;
  public float minigameTimeLimit = 10f;
  public Transform riverBottom;
  [Header("Minigame Settings")]
  public GameState gState = GameState.INACTIVE;
  public NateState nState = NateState.IDLE;

  private int _scrap;
  private bool wait;

  private float minigameTime;
  private float acctime;

  public AudioSource UsedAudioSource;
  public AudioClip[] HitSounds;
  public AudioClip[] MissSounds;
  private float stuckAtTime;
  private bool fire;
  private bool isFiring;
  private float step;

  [Header("Spawner Settings")]
  [Space(10)]
  public Rigidbody[] projectile;
  public Transform trashSpawner;
  public Transform targetForTrash;
  public float spawnRateMin;
  public float spawnRateMax;
  private float lastSpawnTime;

  [Header("Pike Settings")]
  [Space(10)]
  public float waitingTime = 2.5f;
  private Vector3 back = new Vector3(0, 5, 20);
  public float pikeSpeed = 2.5f;
  public float scrapSpeedDefault = 3f;
  public float scrapSpeed = 3f;
  public int scrapLifetime = 7;
  public int fisherManFishNoOfTimes = 3;

  [Header("Other Settings")]
  [Space(10)]
  public TriggerBase returnTrigger;
  private Animation anim;
  public Transform nate;
  public Transform hook;
  public Transform hookStatic;
  private bool retrivingLine;
  public Transform fishingSpot;
  private bool moveNateIn;
  private bool moveNateOut;
  public float fishingSpotMoveSpeed;
  private string _saveKey = "PikeMinigame_scrap";

  public ControlMineCart fishermanScript;
  private Vector3 nateStartPosition;
  private Quaternion nateStartRotation;

  public Transform scrapCaught;
  public GameObject pikeHintParticleSystem;

  /**
   * THis is the main point of data access for the scrap count.
   * Please use this for all readouts and writeouts for this script
   */
  private int scrap {
    get { return _scrap; }
    set {
      // Writing the property also adds the change to the shared Scrap total, so catching one piece
      // raises both counts by 1.
      Scrap.Instance.scrapAmount += (value - _scrap);
      _scrap = value;
    }
  }

  private void Awake() {
    anim = nate.GetComponent<Animation>();
    nateStartPosition = nate.position;
    nateStartRotation = nate.rotation;
    anim["Hook(miss)"].speed = 1.2f;
  }

  private void OnEnable() {
    back = transform.position;
    moveNateIn = moveNateOut = false;
    nate.position = nateStartPosition;
    nate.rotation = nateStartRotation;
    LoadProgress();
    gState = GameState.INACTIVE;
    nState = NateState.IDLE;
  }

  private void OnDisable() { }

  private void SaveProgress() {
    PlayerPrefs.SetInt(_saveKey, _scrap);
    LevelScript_Chapter4_AdventureMode_Night.SaveProgress();

    PlayerPrefs.Save();
  }

  private void LoadProgress() {
    // Loads into the field, not the property, so restoring the saved count does not add it to the
    // shared Scrap total a second time.
    _scrap = PlayerPrefs.GetInt(_saveKey);
  }

  /// <summary>
  /// Starts nate's run to the fishing spot. It acts only in ENABLED, before the scrap goal is
  /// reached.
  /// </summary>
  private void hitNate() {
    if (gState == GameState.ENABLED && !isGameOver()) {
      moveNateIn = true;
    }
  }

  /// <summary>
  /// A throw starts only in ACTIVE, before the goal, while wait is clear and nate is IDLE, so one
  /// throw runs at a time.
  /// </summary>
  private void hitFishing() {
    if (gState == GameState.ACTIVE && !isGameOver()) {
      Debug.Log("Pike thrown");
      if (wait == false) {
        if (nState == NateState.IDLE) {
          PikeThrow();
        }
      }
    }
  }

  public bool isGameOver() {
    return scrap >= maxScrap;
  }

  // Update is called once per frame
  private void Update() {
    // acctime runs in every state and drives spawning. minigameTime runs only in ENABLED and
    // ACTIVE and drives the time limit.
    acctime += Time.deltaTime;
    if (gState == GameState.INACTIVE) {
      // The fisherman reappearing in the screen starts a new round: he is sent to fish
      // fisherManFishNoOfTimes times and the round timers reset. The minigame opens once he has
      // walked out of the hook's range.
      if (fishermanScript.state == ControlMineCart.FishermanState.WAITINGINSCREEN) {
        fishermanScript.Fish(fisherManFishNoOfTimes);
        Reset();
      } else if (fishermanScript.state == ControlMineCart.FishermanState.WALKINGOUT) {
        if (fishermanScript.IsOutOfRangeOfHook()) {
          gState = GameState.ENABLED;
          pikeHintParticleSystem.SetActive(true);
        }
      }
    } else if (gState == GameState.ENABLED || gState == GameState.ACTIVE) {
      // Example: with the 10 s limit, the round ends on the first frame after 10 s of ENABLED and
      // ACTIVE time at which the timeout condition below holds.
      var remainingTime = minigameTimeLimit - minigameTime;
      if (remainingTime <= 0) {
        // Time out waits until the hook is idle so a throw or catch finishes before leaving;
        // before Nate is at the spot (ENABLED) there is nothing to wait for.
        if (gState == GameState.ENABLED || anim.IsPlaying("Hook (idle)")) {
          fishermanScript.WalkBackIn();
          pikeHintParticleSystem.SetActive(false);
          moveNateOut = true;
          SaveProgress();
          gState = GameState.FINISHING;
        }
      }
    } else if (gState == GameState.FINISHING) {
      if (fishermanScript.state == ControlMineCart.FishermanState.WAITINGINSCREEN) {
        gState = GameState.INACTIVE;
      }
    }

    if (gState == GameState.ENABLED) {
      if (moveNateIn) {
        if (Vector3.Distance(nate.position, fishingSpot.position) > 0.1f) {
          nate.position = Vector3.MoveTowards(nate.position,
            new Vector3(fishingSpot.position.x, nate.position.y, fishingSpot.position.z),
            fishingSpotMoveSpeed * Time.deltaTime);
          nate.LookAt(new Vector3(fishingSpot.position.x, nate.position.y, fishingSpot.position.z));
          anim.Play("Run");
        } else {
          Debug.Log("Nate has reached the fishingspot!");
          moveNateIn = false;
          // Arriving within 0.1 units of the spot makes the game ACTIVE and swaps the static hook
          // for the usable one.
          gState = GameState.ACTIVE;
          nate.rotation = fishingSpot.rotation;
          anim.Play("Hook (idle)");
          hook.gameObject.SetActive(true);
          hookStatic.gameObject.SetActive(false);
        }
      }
    }

    if (gState == GameState.FINISHING) {
      if (moveNateOut) {
        if (Vector3.Distance(nate.position, nateStartPosition) > 0.1f) {
          nate.position = Vector3.MoveTowards(nate.position,
            new Vector3(nateStartPosition.x, nate.position.y, nateStartPosition.z),
            fishingSpotMoveSpeed * Time.deltaTime);
          nate.LookAt(new Vector3(nateStartPosition.x, nate.position.y, nateStartPosition.z));
          anim.Play("Run");
          hook.gameObject.SetActive(false);
          hookStatic.gameObject.SetActive(true);
        } else {
          SaveProgress();
          Debug.Log("Nate has reached the starting position!");
          moveNateOut = false;
          nate.rotation = nateStartRotation;
          anim.Play("Idle");
        }
      }
    }

    if (gState == GameState.ENABLED || gState == GameState.ACTIVE) {
      minigameTime += Time.deltaTime;
    }

    // Trash keeps spawning in every game state until the scrap goal is reached.
    if (!isGameOver()) {
      ScrapSpawn();
    }

    // Reaching maxScrap ends the round early, but only once the hook is back to its idle
    // animation, so a running hit animation finishes first. returnTrigger fires only on this path,
    // not on timeout.
    if (gState == GameState.ACTIVE) {
      if (isGameOver()) {
        if (anim.IsPlaying("Hook (idle)")) {
          SaveProgress();
          gState = GameState.FINISHING;
          fishermanScript.WalkBackIn();
          returnTrigger.Trigger();
          pikeHintParticleSystem.SetActive(false);
          moveNateOut = true;
          return;
        }
      }

      // Throws stay blocked until waitingTime seconds of minigame time have passed since
      // stuckAtTime.
      if (wait && minigameTime - stuckAtTime >= waitingTime) {
        wait = false;
      }

      step = pikeSpeed * Time.deltaTime;
      // When the throw animation ends without a catch, the miss animation and a random miss sound
      // play. After a catch, OnTriggerStay has already set HIT, so this branch is skipped.
      if (!anim.IsPlaying("Hook (throw)")) {
        if (nState == NateState.THROWING) {
          if (retrivingLine == false) {
            anim.Play("Hook(miss)");
            var HitClip = MissSounds[Random.Range(0, MissSounds.Length)];
            UsedAudioSource.clip = HitClip;
            UsedAudioSource.Play();
            nState = NateState.MISSED;
          }

          retrivingLine = false;
        }
      }

      // When the hit animation finishes, nate returns to idle and the scrap hanging on the hook is
      // destroyed.
      if (!anim.IsPlaying("Hook(hit)")) {
        if (nState == NateState.HIT) {
          anim.Play("Hook (idle)");
          SoundManager.PlaySound("UI", "get_item", 0.25F);
          isFiring = false;
          if (scrapCaught) {
            Destroy(scrapCaught.gameObject);
          }

          nState = NateState.IDLE;
        }
      }

      if (!anim.IsPlaying("Hook(miss)")) {
        if (nState == NateState.MISSED) {
          anim.Play("Hook (idle)");
          isFiring = false;
          nState = NateState.IDLE;
        }
      }
    }
  }

  /// <summary>
  /// Example: 0.45 s into a 0.5 s clip gives 90.
  /// </summary>
  private float animPercentage(string animName) {
    // Returns 0 to 100.
    return (anim[animName].time / anim[animName].length) * 100;
  }

  private void PikeThrow() {
    retrivingLine = false;
    anim.Play("Hook (throw)");
    nState = NateState.THROWING;
  }

  /// <summary>
  /// A catch needs a "Finish"-tagged trash collider inside this trigger while the throw animation
  /// is past 90 % of its length. Trash already caught is skipped, so each piece counts once.
  /// </summary>
  private void OnTriggerStay(Collider collision) {
    if (collision.transform.tag == "Finish") {
      if (animPercentage("Hook (throw)") > 90f) {
        var trash = collision.transform.GetComponent<MinigamePikeTrashBehaviour>();
        var scrapCaught = trash.isCaught;
        if (!scrapCaught) {
          transform.position = back;


          // The increment goes through the property, so the shared Scrap total rises too.
          scrap++;

          Debug.Log("Points: " + scrap);

          isFiring = false;
          retrivingLine = true;
          anim.Play("Hook(hit)");

          var HitClip = HitSounds[Random.Range(0, HitSounds.Length)];
          UsedAudioSource.clip = HitClip;
          UsedAudioSource.Play();

          nState = NateState.HIT;

          trash.getCaught(hook);
        }
      }
    }
  }

  /// <summary>
  /// Converts a frame number to seconds: frame 15 of a 30 fps clip gives 0.5 s.
  /// </summary>
  public float getFrameTime(Animation animation, int desiredFrame, string animationName) {
    var clipFrameRate = animation[animationName].clip.frameRate;
    var time = desiredFrame / clipFrameRate;

    return time;
  }

  /// <summary>
  /// A fresh interval is drawn every frame, so a spawn happens on the first frame whose draw does
  /// not exceed the time since the last spawn. Spacing is therefore at least spawnRateMin and at
  /// most about spawnRateMax.
  /// </summary>
  private void ScrapSpawn() {
    var time = Random.Range(spawnRateMin, spawnRateMax);

    if (acctime - lastSpawnTime >= time) {
      CreateCube();
      lastSpawnTime = acctime;
    }
  }

  public void CreateCube() {
    // The integer Random.Range excludes its upper bound, so the x offset is -1 or 0.
    var newCube =
      Instantiate(projectile[Random.Range(0, projectile.Length)], trashSpawner.transform.position + new Vector3(Random.Range(-1, 1), 0, 0),
        transform.rotation) as Rigidbody;
    var trashBehaviour = newCube.GetComponentInChildren<MinigamePikeTrashBehaviour>();
    trashBehaviour.gM = this;
    newCube.transform.SetParent(trashSpawner.transform);

    Destroy(newCube.gameObject, scrapLifetime);
  }

  private void OnGUI() {
  }

  private void Reset() {
    Debug.Log("Game Restarted");
    minigameTime = 0f;
    lastSpawnTime = 0;
    scrapSpeed = scrapSpeedDefault;
    transform.position = back;
  }

  public enum GameState {
    INACTIVE,
    ENABLED,
    ACTIVE,
    FINISHING
  }

  public enum NateState {
    IDLE,
    THROWING,
    HIT,
    MISSED
  }

  /// <summary>
  /// Answers three identifiers, compared without regard to case, and each needs the fisherman IDLE.
  /// The first also requires the goal unmet. The two others require it met and split on whether the
  /// player holds the maracas quest item. Any other identifier gives false.
  /// </summary>
  public bool isConditionMet(string optionalIdentifier = "") {
    if (optionalIdentifier.ToLower().Equals("isPikeGuyAtFishingSpot", StringComparison.OrdinalIgnoreCase)){
      return fishermanScript.state == ControlMineCart.FishermanState.IDLE && !isGameOver();
    } else if (optionalIdentifier.ToLower().Equals("isPikeGuyIdleAndHasMaracas", StringComparison.OrdinalIgnoreCase)){
      return fishermanScript.state == ControlMineCart.FishermanState.IDLE && isGameOver() && InstancedMonoBehaviour<PlayerInventory>.Instance.HasQuestItem("C4_night_maracas");
    } else if (optionalIdentifier.ToLower().Equals("isPikeGuyIdle", StringComparison.OrdinalIgnoreCase)){
      return fishermanScript.state == ControlMineCart.FishermanState.IDLE && isGameOver() && !InstancedMonoBehaviour<PlayerInventory>.Instance.HasQuestItem("C4_night_maracas");
    } else {
      return false;
    }
  }
}
