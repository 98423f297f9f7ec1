/*
 * Runs a sequence-memory minigame in which four levels of keys must be pressed in a fixed order.
 * SetTarget receives each pressed key and moves currentKey through the combined allKeys list. When
 * the last key of a level is hit, it calls NextLevel, which enables the next level's colliders,
 * lights the power path and cord, and starts a camera coroutine. A wrong key restarts through the
 * start coroutine, which blinks every bulb in the error colour and replays the opening camera
 * move. Finishing level four or pressing an exit key runs goodbye, which fires the success or
 * failure return trigger.
 */
using System.Collections.Generic;
using UnityEngine;

public class MinigameHackManager : InstancedMonoBehaviour<MinigameHackManager> {
  /// <summary>
  /// Every key in press order: level 1 keys first, then levels 2, 3 and 4, as filled by Awake.
  /// currentKey indexes into this list.
  /// </summary>
  public List<Transform> allKeys;
  public List<Transform> level1Keys;
  public List<Transform> level2Keys;
  public List<Transform> level3Keys;
  public List<Transform> level4Keys;
  public Color colourCorrect;
  public Color colourError;
  public TriggerBase returnTriggerSuccess;
  public TriggerBase returnTriggerFailure;
  [Header("Camera Transition stuff")]
  public Transform camStart;
  public Transform camLevel1;
  public Transform camBTweenLevel1and2;
  public Transform camLevel2;
  public Transform camBTweenLevel2and3;
  public Transform camLevel3;
  public Transform camBTweenLevel3and4;
  public Transform camLevel4;
  [Header("Power Path stuff")]
  public Transform powerPath1;
  public Transform powerPath2;
  public Transform powerPath3;
  public Transform powerPath4;
  public Transform powerCord0to1;
  public Transform powerCord1to2;
  public Transform powerCord2to3;
  public Transform powerCord3to4;
  public Transform powerCord4to5;

  /// <summary>
  /// Set when level four is completed. It silences the click sound, so the victory blink stays
  /// quiet even though it reuses the correct state.
  /// </summary>
  private bool _wasGameWon;
  /// <summary>
  /// Blinks per second. Each blink step waits 1/5 = 0.2 s, so the restart blink of 2 × 5 steps
  /// lasts 2 s and the victory blink of 5 × 5 steps lasts 5 s.
  /// </summary>
  private readonly int BLINKRATE = 5;

  /// <summary>
  /// Index in allKeys of the next key to press, which equals the number of keys pressed correctly
  /// so far.
  /// </summary>
  private int currentKey;
  public Camera minigameCamera;

  [Header("Audio")]
  public AudioSource UsedAudioSource;
  public AudioClip[] ClickSounds;
  public AudioClip SuccessSound;
  public AudioClip FailureSound;

  private void Awake() {
    // Awake appends the four level lists before the first OnEnable resets the keys, so allKeys must
    // be empty in the inspector or indices in SetTarget no longer match the press order.
    allKeys.AddRange(level1Keys);
    allKeys.AddRange(level2Keys);
    allKeys.AddRange(level3Keys);
    allKeys.AddRange(level4Keys);
  }

  /// <summary>
  /// NextLevel(0) resets cords and paths at once. start then switches every collider off and
  /// re-enables level 1 only after its 2 s wait, so no key can be pressed during the opening camera
  /// move.
  /// </summary>
  private void OnEnable() {
    currentKey = 0;
    NextLevel(0);
    minigameCamera.enabled = true;
    StartCoroutine(start());
  }

  private void OnDisable() {
    minigameCamera.enabled = false;
  }

  private void Update() { }

  /// <summary>
  /// Snaps the camera to t1's pose, then lets iTween move and rotate it to t2's pose over time
  /// seconds. Passing the camera's own transform as t1 tweens from wherever the camera is now.
  /// </summary>
  private void transition(Transform t1, Transform t2, float time) {
    minigameCamera.transform.position = new Vector3(t1.position.x, t1.position.y, t1.position.z);
    minigameCamera.transform.eulerAngles =
      new Vector3(t1.eulerAngles.x, t1.eulerAngles.y, t1.eulerAngles.z);
    iTween.MoveTo(minigameCamera.transform.gameObject, t2.position, time);
    iTween.RotateTo(minigameCamera.transform.gameObject, t2.eulerAngles, time);
  }

  /// <summary>
  /// Handles a pressed key. Example with three keys per level: after allKeys[0..3] are pressed,
  /// currentKey is 4. Pressing allKeys[3] again matches an earlier key and is ignored, while
  /// pressing allKeys[5] resets to 0. Pressing allKeys[2], the last level 1 key, is what calls
  /// NextLevel(1).
  /// </summary>
  public void SetTarget(Transform target) {
    // A key whose object name contains "exit", in any case, abandons the game through the failure
    // goodbye before any order check.
    if (target.gameObject.name.ToLower().Contains("exit")){
      StartCoroutine(goodbye(false));
      return;
    }
    if (target == allKeys[currentKey]) {
      currentKey++;
      setBulbState(target, 1);
      if (target == level1Keys[level1Keys.Count - 1]) {
        NextLevel(1);
      }
      if (target == level2Keys[level2Keys.Count - 1]) {
        NextLevel(2);
      }
      if (target == level3Keys[level3Keys.Count - 1]) {
        NextLevel(3);
      }
      if (target == level4Keys[level4Keys.Count - 1]) {
        NextLevel(4);
      }
    } else {
      var misstake = true;
      // Keys at or before currentKey are not mistakes, so repeat presses of lit keys leave
      // progress unchanged.
      for (var i = 0; i <= currentKey; i++) {
        if (target == allKeys[i]) {
          misstake = false;
          break;
        }
      }

      if (misstake) {
        currentKey = 0;
        StartCoroutine(start(true));
        UsedAudioSource.clip = FailureSound;
        UsedAudioSource.Play();
      }
    }
  }

  /// <summary>
  /// Moves the camera from the finished level's pose, through the in-between pose, to the next
  /// level's pose. Each leg begins by placing the camera at its start pose, and the coroutine ends
  /// about 3 s after it starts.
  /// </summary>
  private System.Collections.IEnumerator transitionBetweenLevels(int fromLevel) {
      if (fromLevel == 1) {
        transition(camLevel1, camBTweenLevel1and2, 3);
        yield return new WaitForSeconds(1.5f);
        transition(camBTweenLevel1and2, camLevel2, 2);
        yield return new WaitForSeconds(1.5f);
      }

      if (fromLevel == 2) {
        transition(camLevel2, camBTweenLevel2and3, 3);
        yield return new WaitForSeconds(1.5f);
        transition(camBTweenLevel2and3, camLevel3, 2);
        yield return new WaitForSeconds(1.5f);
      }

      if (fromLevel == 3) {
        transition(camLevel3, camBTweenLevel3and4, 3);
        yield return new WaitForSeconds(1.5f);
        transition(camBTweenLevel3and4, camLevel4, 2);
        yield return new WaitForSeconds(1.5f);
      }
  }

  /// <summary>
  /// Case 0 resets to level 1. Cases 1 to 3 leave only the new level's key colliders on and light
  /// its path and cord. Case 4 switches all colliders off and ends the game with a win.
  /// </summary>
  private void NextLevel(int completedLevel) {
    switch (completedLevel) {
      case 0:
        enableColliders(level1Keys, true);
        enableColliders(level2Keys, false);
        enableColliders(level3Keys, false);
        enableColliders(level4Keys, false);
        powerPath1.gameObject.SetActive(false);
        powerPath2.gameObject.SetActive(false);
        powerPath3.gameObject.SetActive(false);
        powerPath4.gameObject.SetActive(false);
        powerCord0to1.gameObject.SetActive(true);
        powerCord1to2.gameObject.SetActive(false);
        powerCord2to3.gameObject.SetActive(false);
        powerCord3to4.gameObject.SetActive(false);
        powerCord4to5.gameObject.SetActive(false);

        break;
      case 1:
        enableColliders(level1Keys, false);
        enableColliders(level2Keys, true);
        enableColliders(level3Keys, false);
        enableColliders(level4Keys, false);
        powerPath1.gameObject.SetActive(true);

        powerCord1to2.gameObject.SetActive(true);
        StartCoroutine(transitionBetweenLevels(1));

        break;
      case 2:
        enableColliders(level1Keys, false);
        enableColliders(level2Keys, false);
        enableColliders(level3Keys, true);
        enableColliders(level4Keys, false);
        powerPath2.gameObject.SetActive(true);
        powerCord2to3.gameObject.SetActive(true);
        StartCoroutine(transitionBetweenLevels(2));
        break;
      case 3:
        enableColliders(level1Keys, false);
        enableColliders(level2Keys, false);
        enableColliders(level3Keys, false);
        enableColliders(level4Keys, true);
        powerPath3.gameObject.SetActive(true);
        powerCord3to4.gameObject.SetActive(true);
        StartCoroutine(transitionBetweenLevels(3));
        break;
      case 4:
        enableColliders(level1Keys, false);
        enableColliders(level2Keys, false);
        enableColliders(level3Keys, false);
        enableColliders(level4Keys, false);

        // finish
        powerPath4.gameObject.SetActive(true);
        powerCord4to5.gameObject.SetActive(true);
        _wasGameWon = true;
        StartCoroutine(goodbye(true));
        UsedAudioSource.clip = SuccessSound;
        UsedAudioSource.Play();
        break;
    }
  }

  /// <summary>
  /// Toggles only a BoxCollider on each key's own object. Keys without one are skipped.
  /// </summary>
  private void enableColliders(List<Transform> colliders, bool enable) {
    foreach (var c in colliders) {
      var collider = c.gameObject.GetComponent<BoxCollider>();
      if (collider) {
        collider.enabled = enable;
      }
    }
  }

  /// <summary>
  /// State 0 hides the bulb, 1 shows it in the correct colour with a random click, and 2 shows it
  /// in the error colour. Other values do nothing. Only the first ParticleSystem found on or under
  /// the key, active or not, is used.
  /// </summary>
  public void setBulbState(Transform target, int state) {
    var particles = target.gameObject.GetComponentsInChildren<ParticleSystem>(true);
    if (particles != null && particles.Length > 0) {
      if (state == 0) {
        //off
        particles[0].gameObject.SetActive(false);
      } else if (state == 1) {
        //correct
        particles[0].startColor = colourCorrect;
        particles[0].gameObject.SetActive(true);

        if (!_wasGameWon) {
          UsedAudioSource.clip = ClickSounds[Random.Range(0, ClickSounds.Length)];
          UsedAudioSource.Play();
        }
      } else if (state == 2) {
        //error
        particles[0].startColor = colourError;
        particles[0].gameObject.SetActive(true);
      }
    }
  }

  /// <summary>
  /// Resets progress, blocks input and darkens the power paths. With restart, it first tweens the
  /// camera back to camStart and blinks every bulb between off and error, ending on error at i = 9
  /// before all bulbs go off.
  /// </summary>
  private System.Collections.IEnumerator start(bool restart = false) {
    currentKey = 0;
    enableColliders(level1Keys, false);
    enableColliders(level2Keys, false);
    enableColliders(level3Keys, false);
    enableColliders(level4Keys, false);
    powerPath1.gameObject.SetActive(false);
    powerPath2.gameObject.SetActive(false);
    powerPath3.gameObject.SetActive(false);
    powerPath4.gameObject.SetActive(false);
    if (restart) {
      transition(minigameCamera.gameObject.transform, camStart, 2.0f);

      for (var i = 0; i < 2 * BLINKRATE; i++) {
        foreach (var key in allKeys) {
          setBulbState(key, i % 2 == 0 ? 0 : 2);
        }

        yield return new WaitForSeconds(1.0f / BLINKRATE);
      }
    }

    // all off
    foreach (var key in allKeys) {
      setBulbState(key, 0);
    }

    transition(camStart, camLevel1, 4);
    yield return new WaitForSeconds(2.0f);
    NextLevel(0);
    yield return new WaitForSeconds(2.0f);
  }

  /// <summary>
  /// On success, the camera returns to camStart during a 5 s blink between off and correct, then
  /// the success trigger fires. On failure, the camera starts the same return and the failure
  /// trigger fires after 2 s.
  /// </summary>
  private System.Collections.IEnumerator goodbye(bool success) {
    if (success) {
      transition(minigameCamera.gameObject.transform, camStart, 5.0f);

      for (var i = 0; i < 5 * BLINKRATE; i++) {
        foreach (var key in allKeys) {
          setBulbState(key, i % 2 == 0 ? 0 : 1);
        }

        yield return new WaitForSeconds(1.0f / BLINKRATE);
      }

      returnTriggerSuccess.Trigger();
    } else {
      transition(minigameCamera.gameObject.transform, camStart, 5.0f);
      yield return new WaitForSeconds(2.0f);
      returnTriggerFailure.Trigger();
    }
  }
}
