/*
 * Loads a combat challenge prefab from Resources, parents it under ChallengeParent, wires its
 * camera's aspect and lock component to scene objects and starts it through LevelScript. The
 * _blocked flag stops re-entry while a challenge loads or runs, and it is cleared only after a
 * loss, so a lost fight can be retried. On a win, or at once when LevelScript.IgnoreChallenges is
 * set, DisableOnSuccess is deactivated. ReportFinished drives the win or lose overlay, restores
 * the adventure camera and notifies OutcomeReceiver.
 */
#region NAMESPACES
using System;
using UnityEngine;
using System.Collections.Generic;
#endregion

public class TriggerActionLoadAndStartCombatCh4Day : GenericTriggerAction
{
    /// <summary>
    /// Pairs a challenge entity with the adventure-scene Animation that shows its final state.
    /// </summary>
    [Serializable]
    public class AdventureEntityLink
    {
        public UpdatedCombatChallengeEntity ChallengeEntity;
        public Animation AdventureEntity;
        public GameObject StunnedEffect;

        public bool AllowStun = true;
        public bool AllowDeath = true;

        public string DeathAnimation = "Death";
        public string StunnedAnimation = "Stunned";

        /// <summary>
        /// A dead entity jumps to the last frame of its death animation, with normalizedTime set to
        /// 1 right after Play; a stunned one plays the stun animation and shows StunnedEffect; a
        /// living, unstunned entity is left unchanged.
        /// </summary>
        public void UpdateState()
        {
            //Dead
            if (ChallengeEntity.IsAlive == false)
            {
                AdventureEntity.Play(DeathAnimation);
                AdventureEntity[DeathAnimation].normalizedTime = 1f;
            }
            // Stunned
            else if (ChallengeEntity.IsStunned == true)
            {
                AdventureEntity.Play(StunnedAnimation);
                AdventureEntity[DeathAnimation].normalizedTime = 1f;
                StunnedEffect.SetActive(true);
            }
        }
    }

    public GameObject ChallengeParent;
    /// <summary>
    /// Concatenated with ChallengeToStart without a separator, so prefix "Combat/" and name "Day"
    /// load the Resources path "Combat/Day".
    /// </summary>
    public string ChallengeResourcesPathPrefix;

    public string ChallengeToStart;

    private UpdatedCombatChallenge StartedChallenge;
    private GameObject LoadedChallengeObject;

    public Adventure FromAdventure;

    public GameObject OutcomeReceiver;
    public string MessageMethodName;

    public TriggerBase TriggerToDisable;

    public List<AdventureEntityLink> EntityLinks = new List<AdventureEntityLink>();

    bool _blocked;

    // Camera lock threshold would be set to false, for instance to move on Park Country
    public GameObject DisableOnSuccess;
    public GameObject DisableOnSuccces2;

    private bool enableLinks = false;

    public Camera camera;


    // Ch4 Day
    public GameObject TopLeft;
    public GameObject RenderTexture;
    public CameraLockObject LockObject;
    public Collider CameraCollider;

    public override void DoAction(TriggerBase b)
    {
        if (_blocked)
        {
            return;
        }

        _blocked = true;
        UnityEngine.Debug.Log("Fading in");

        string prefix = ChallengeResourcesPathPrefix;
        string adventureName = ChallengeToStart;

        string adventurePath = prefix + adventureName;
        GameObject loadedChallengeObject = UnityEngine.GameObject.Instantiate(Resources.Load(adventurePath)) as GameObject;

        loadedChallengeObject.transform.SetParent(ChallengeParent.transform);

        // The prefab must carry UpdatedCombatChallengeCh4; on the error return _blocked stays set
        // and the instance stays in the scene, so later triggers do nothing.
        StartedChallenge = loadedChallengeObject.GetComponent<UpdatedCombatChallengeCh4>();

        if (StartedChallenge == null)
        {
            Debug.LogError("Challenge " + adventurePath + " could not be loaded - Check the prefix or challenge name");
            return;
        }

        StartedChallenge.IsStarted = false;

        // Ch4 Day
        ForceAspectRatioAndLocks aspect = StartedChallenge.Camera.GetComponent<ForceAspectRatioAndLocks>();
        aspect.ForceAspectTo = RenderTexture;
        aspect.Collider = CameraCollider.GetComponent<BoxCollider>();
        aspect.EnemyHealthLock = LockObject.EnemyHealthLock;
        aspect.HealthLock = LockObject.HealthLock;
        aspect.TopLeft = TopLeft;

        // With challenges ignored, the fight is skipped and ended at once as a player win; this
        // branch neither calls Use on the trigger nor clears _blocked.
        if (LevelScript.IgnoreChallenges)
        {
            DisableOnSuccess.SetActive(false);
            if (DisableOnSuccces2 != null)
            {
                DisableOnSuccces2.SetActive(false);
            }

            StartCoroutine(StartedChallenge.EndChallenge(ChallengeOutcome.PLAYER_WIN));
            if(camera){
				camera.enabled = true;
			}
        }
        else
        {
            // The callback runs when the challenge finishes: it re-enables the scene camera,
            // treats any outcome other than PLAYER_LOSS as a win, and always destroys the loaded
            // instance and unloads unused assets.
            LevelScript.StartNewAdventureChallenge(StartedChallenge, (challenge, outcome) =>
            {
                if(camera){
					camera.enabled = true;
				}
                if (outcome != ChallengeOutcome.PLAYER_LOSS)
                {
                    // Turn off lock when player wins the encounter
                    DisableOnSuccess.SetActive(false);
                    if (DisableOnSuccces2 != null)
                    {
                        DisableOnSuccces2.SetActive(false);
                    }

                    // The adventure camera is switched off only for ADVENTURE-type challenges, and
                    // only when the camera manager and its advcam exist.
                    if ((challenge as UpdatedCombatChallenge).CombatChallengeType == UpdatedCombatChallenge.ECombatChallengeType.ADVENTURE &&
                        InstancedMonoBehaviour<ComicCamera>.Instance.camManager != null && InstancedMonoBehaviour<ComicCamera>.Instance.camManager.advcam != null)
                    {
                        InstancedMonoBehaviour<ComicCamera>.Instance.camManager.advcam.enabled = false;
                        UnityEngine.Debug.Log("Disabled Adv Cam after challenge!");
                    }
                    else
                    {
                        UnityEngine.Debug.Log("Could not Adv Cam after challenge!");
                    }
                }
                else
                {
                    _blocked = false;
                }

                GameObject.Destroy(loadedChallengeObject);

                Resources.UnloadUnusedAssets();
            });

            // The scene camera is disabled only after the challenge has been started, and Use is
            // called here, so only a real fight consumes the trigger.
            if(camera){
				camera.enabled = false;
			}
			b.Use();
        }
    }

    /// <summary>
    /// Shows the win or lose overlay over the adventure camera and, once it has faded in, hands
    /// control back to the adventure camera and unlocks adventure movement.
    /// </summary>
    private void ReportFinished(Challenge challenge, ChallengeOutcome outcome)
    {
        if (outcome == ChallengeOutcome.PLAYER_LOSS)
        {
            // The overlay is placed at an offset of (5, -2.5, 0) from the adventure camera's
            // TopLeftLock, and its material is set to transparent white so the fade starts
            // invisible.
            var cameraTopLeft = challenge.StartedFromAdventure.Camera.GetComponent<CameraLock>().TopLeftLock;

            InstancedMonoBehaviour<LevelScript>.Instance.AdventureCombatLoseOverlay.transform.position = cameraTopLeft.transform.position + new Vector3(5f, -2.5f, 0f);
            InstancedMonoBehaviour<LevelScript>.Instance.AdventureCombatLoseOverlay.GetComponent<Renderer>().material.color = new Color(1, 1, 1, 0);

            // When the fade-in completes, the challenge camera loses its top-left lock, the
            // cameras are swapped back and the overlay fades out.
            InstancedMonoBehaviour<LevelScript>.Instance.AdventureCombatLoseOverlay.FadeIn(() =>
            {
                if (challenge.StartedFromAdventure != null)
                {
                    challenge.Camera.GetComponent<CameraLock>().TopLeftLock = null;
                }
                challenge.Camera.enabled = false;
                challenge.StartedFromAdventure.Camera.enabled = true;

                InstancedMonoBehaviour<LevelScript>.Instance.AdventureCombatLoseOverlay.FadeOut();
                InstancedMonoBehaviour<ComicInputHandler>.Instance.Unlock(ComicInputHandler.LockType.ADVENTURE_MOVEMENT);
            }, 1f);
        }
        else
        {
            var cameraTopLeft = challenge.StartedFromAdventure.Camera.GetComponent<CameraLock>().TopLeftLock;

            InstancedMonoBehaviour<LevelScript>.Instance.AdventureCombatWinOverlay.transform.position = cameraTopLeft.transform.position + new Vector3(5f, -2.5f, 0f);
            InstancedMonoBehaviour<LevelScript>.Instance.AdventureCombatWinOverlay.GetComponent<Renderer>().material.color = new Color(1, 1, 1, 0);

            InstancedMonoBehaviour<LevelScript>.Instance.AdventureCombatWinOverlay.FadeIn(() =>
            {
                if (challenge.StartedFromAdventure != null)
                {
                    challenge.Camera.GetComponent<CameraLock>().TopLeftLock = null;
                }
                challenge.Camera.enabled = false;
                challenge.StartedFromAdventure.Camera.enabled = true;

                InstancedMonoBehaviour<LevelScript>.Instance.AdventureCombatWinOverlay.FadeOut();
                InstancedMonoBehaviour<ComicInputHandler>.Instance.Unlock(ComicInputHandler.LockType.ADVENTURE_MOVEMENT);
            }, 1f);
        }

        // This runs straight after the fades start, not when they finish.
        if (outcome != ChallengeOutcome.PLAYER_LOSS)
        {
            //Disable the trigger to prevent repeat calls
            if (TriggerToDisable != null)
            {
                TriggerToDisable.Disable();
            }

            // With enableLinks set, each linked adventure entity mirrors its challenge entity's
            // state; otherwise every linked entity is hidden.
            if (enableLinks)
            {
                foreach (AdventureEntityLink l in EntityLinks)
                {
                    l.UpdateState();
                }
            }
            else
            {
                foreach (AdventureEntityLink l in EntityLinks)
                {
                    l.AdventureEntity.gameObject.SetActive(false);
                }
            }
        }

        if (OutcomeReceiver != null)
        {
            // SendMessage passes the outcome to MessageMethodName on OutcomeReceiver and does not
            // fail if no such method exists.
            OutcomeReceiver.SendMessage(MessageMethodName, outcome, SendMessageOptions.DontRequireReceiver);
        }


    }
}
