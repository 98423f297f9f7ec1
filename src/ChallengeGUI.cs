/*
 * Drives the combat challenge HUD. It anchors the player health bars, enemy health bar and spirit
 * bar to screen locks chosen by challenge type, shows a timed player-turn banner, and converts
 * world positions into viewport offsets centred on the screen. Start instantiates the QTE handler,
 * finds the adventure camera and subscribes to ChallengeObserver so that the object deactivates
 * whenever a challenge ends. Initialize is then called for each challenge: it reactivates the
 * object, stores the cameras and feature flags, and fills the player bars. End clears all three
 * anchor targets and every bar's entity, and hides the action wheel.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class ChallengeGUI : InstancedMonoBehaviour<ChallengeGUI> {
	/// <summary>
	/// Bit flags meant to be combined with |. ALL is int.MaxValue, so every bit is set, including
	/// bits with no name here, and it is the default for Initialize.
	/// </summary>
	[Flags]
	public enum CombatChallengeGUIEnabledFeatures {
		PLAYER_HEALTH = 1,
		ENEMY_HEALTH = 2,
		SPIRIT = 4,
		ATTACK = 8,
		DEFEND = 16,
		SKILLS = 32,
		ITEMS = 64,
		ENDURANCE = 128,
        ALL = 2147483647
	}

	/// <summary>
	/// Set by Initialize; GetCenterAnchorPosition reads its type to choose a projection branch.
	/// </summary>
	public UpdatedCombatChallenge CurrentChallenge;
	public Camera ChallengeCamera;
	public Camera ViewportCamera;

	public AnchorLock SpiritBarAnchor;
	public ChallengeGUISpiritBar SpiritBar;
	
	public QTEHandler QTEHandler;
	public bool ShouldNotInstantiateQTEHandler = false;
    public UIPanel PlayerTurnPanel;


	public AnchorLock FriendlyHealthbarAnchor;
	public List<ChallengeGUIHealthBar> PlayerHealthBars;

	public AnchorLock EnemyHealthbarAnchor;
	public ChallengeGUIHealthBar EnemyHealthbar;

	public UISprite EndurancePointSpritePrefab;
    /// <summary>
    /// Unity does not serialize this field, so its value comes only from the flags passed to
    /// Initialize.
    /// </summary>
    [NonSerialized]
    public CombatChallengeGUIEnabledFeatures EnabledFeatures;

    /// <summary>
    /// Read through the shared Instance by both anchor-position helpers; Initialize resets it for
    /// every challenge.
    /// </summary>
    public bool IsAdventureModeChallenge = false;
    /// <summary>
    /// The label is cached on first use, and the saved text is restored once the custom banner
    /// closes.
    /// </summary>
    private UILabel playerTurnDisplayPanelLabel;
    private string displayPlayerTurnPanelDefaultMsg = string.Empty;

    /// <summary>
    /// Each of these four checks tests one flag of EnabledFeatures, so they reflect the latest
    /// Initialize call.
    /// </summary>
    public bool IsAttackAvailable() {
        return EnabledFeatures.Contains(CombatChallengeGUIEnabledFeatures.ATTACK);
    }

    public bool IsDefendAvailable() {
        return EnabledFeatures.Contains(CombatChallengeGUIEnabledFeatures.DEFEND);
    }

    public bool AreItemsAvailable() {
        return EnabledFeatures.Contains(CombatChallengeGUIEnabledFeatures.ITEMS);
    }

    public bool AreSkillsAvailable() {
        return EnabledFeatures.Contains(CombatChallengeGUIEnabledFeatures.SKILLS);
    }

    

	// Use this for initialization
	void Start () {
        // Creates a copy of the prefab; the copy is discarded as a return value, so the QTEHandler
        // field still refers to the prefab.
        Instantiate(QTEHandler);

        // Fills the static adventureCamera. If no object named AdvCam exists, the static keeps
        // whatever value it already had.
        var advCam = GameObject.Find("AdvCam");
        if (advCam != null) {
            adventureCamera = advCam.GetComponent<Camera>();
        }

        // Adds a ChallengeObserver to the level object when none exists yet, before the Ended
        // subscription below.
        if (ChallengeObserver.Instance == null) {
            LevelScript.Instance.gameObject.AddComponent<ChallengeObserver>();
        }

        // Hides the whole GUI when any challenge ends; Initialize reactivates it for the next one.
        ChallengeObserver.Instance.Ended += (challenge, outcome) => {
			this.gameObject.SetActive(false);
		};
        // Restyles the first sprite under the turn panel as a 225 by 50 box scaled 5, 6.5, 5.
        var borderLabel = PlayerTurnPanel.GetComponentInChildren<UISprite>();
        
        borderLabel.spriteName = "menu_box";
        borderLabel.transform.localScale = new Vector3(5, 6.5f, 5);
        borderLabel.width = 225;
        borderLabel.height = 50;

        // Centres the panel's first label on its parent so that the text sits over the box.
        var labelOnBorderLabel = PlayerTurnPanel.GetComponentInChildren<UILabel>();

        labelOnBorderLabel.transform.localPosition = Vector3.zero;

        var instance = ChallengeGUI.Instance;
    }

    /// <summary>
    /// Initializes Combat GUI with features and Combat 
    /// </summary>
    public void Initialize(Challenge challenge, CombatChallengeGUIEnabledFeatures enabledFeatures = CombatChallengeGUIEnabledFeatures.ALL) {
		// Reactivated first because the Ended handler from Start deactivates this object.
		this.gameObject.SetActive(true);
        // Reset so that an earlier adventure challenge does not leave the adventure branches of
        // the anchor helpers active.
        IsAdventureModeChallenge = false;
        EnabledFeatures = enabledFeatures;

		//setup critical references
		var c = (UpdatedCombatChallenge) challenge;
		CurrentChallenge = c;
		ChallengeCamera = challenge.Camera;
		ViewportCamera = challenge.ViewportCamera;
		// Looked up for every type but used only in the COMIC branch; the viewport camera still
		// needs a parent.
		CameraLock viewportCameraLock		= ViewportCamera.transform.parent.GetComponent<CameraLock>();

		//setup challenge specific anchors
		if (c.CombatChallengeType == UpdatedCombatChallenge.ECombatChallengeType.COMIC) {

			// The spirit bar is filled from the inventory whatever the flags. With SPIRIT set, the
			// spirit bar targets the same lock as the enemy bar.
			SpiritBar.SetSpirit(PlayerInventory.Instance.CurrentSpirit, true);

			//available spots

			if (enabledFeatures.Contains(CombatChallengeGUIEnabledFeatures.PLAYER_HEALTH)) {
				FriendlyHealthbarAnchor.Target 		= viewportCameraLock.TopLeftLock.HealthLock.transform;
				SetupPlayerBars(challenge);
			}

			if (enabledFeatures.Contains(CombatChallengeGUIEnabledFeatures.ENEMY_HEALTH)) {
				EnemyHealthbarAnchor.Target 		= viewportCameraLock.TopLeftLock.EnemyHealthLock.transform;
			}

			if (enabledFeatures.Contains(CombatChallengeGUIEnabledFeatures.SPIRIT)) {
				SpiritBarAnchor.Target				= viewportCameraLock.TopLeftLock.EnemyHealthLock.transform;
			}

		} else if (c.CombatChallengeType == UpdatedCombatChallenge.ECombatChallengeType.ADVENTURE) { //differing player bar / Spirit bar positions 
            // Only this branch sets the flag, which switches both anchor-position helpers to their
            // adventure paths.
            IsAdventureModeChallenge = true;

			// Adventure anchors come from a scene object found by name, so that object must exist
			// in the scene.
			GameObject adv 						= GameObject.Find("Adventure GUILock");

            CameraLockObject clo = adv.GetComponent<CameraLockObject>();
			SpiritBar.SetSpirit(PlayerInventory.Instance.CurrentSpirit, true);

			if (enabledFeatures.Contains(CombatChallengeGUIEnabledFeatures.PLAYER_HEALTH)) {
				FriendlyHealthbarAnchor.Target 		= clo.HealthLock.transform;
				SetupPlayerBars(challenge);
			}

			if (enabledFeatures.Contains(CombatChallengeGUIEnabledFeatures.ENEMY_HEALTH)) {
				EnemyHealthbarAnchor.Target 		= clo.EnemyHealthLock.transform;
			}

			if (enabledFeatures.Contains(CombatChallengeGUIEnabledFeatures.SPIRIT)) {
                SpiritBarAnchor.Target = clo.EnemyHealthLock.transform;
			}
            Debug.Log("CHALLENGE GUI");   
		} else if (c.CombatChallengeType == UpdatedCombatChallenge.ECombatChallengeType.NEW_COMIC || c.CombatChallengeType == UpdatedCombatChallenge.ECombatChallengeType.QUEST) { //In line with quests

            // NEW_COMIC and QUEST share one layout from ForceAspectRatioAndLocks. Any other type
            // sets no anchors and keeps only the cameras and flags.
            var obsComponent = ViewportCamera.transform.parent.GetComponent<ForceAspectRatioAndLocks>();

			SpiritBar.SetSpirit(PlayerInventory.Instance.CurrentSpirit, true);

			//available spots
			if (enabledFeatures.Contains(CombatChallengeGUIEnabledFeatures.PLAYER_HEALTH)) {
				FriendlyHealthbarAnchor.Target 		= obsComponent.HealthLock.transform;
				SetupPlayerBars(challenge);
			}

			if (enabledFeatures.Contains(CombatChallengeGUIEnabledFeatures.ENEMY_HEALTH)) {
				EnemyHealthbarAnchor.Target 		= obsComponent.EnemyHealthLock.transform;
			}

			if (enabledFeatures.Contains(CombatChallengeGUIEnabledFeatures.SPIRIT)) {
				SpiritBarAnchor.Target				= obsComponent.EnemyHealthLock.transform;
			}

		}
	}
	
	/// <summary>
	/// Fills health bars in the fixed order Nate, Tlob, Mya, IxvaNix, skipping absent members and
	/// AI-controlled ones. With Tlob missing, Mya goes to bar 1. PlayerHealthBars needs as many
	/// entries as there are player-controlled members, up to four.
	/// </summary>
	private void SetupPlayerBars(Challenge challenge) {
		// Cleared first so that bars past the last filled index show no entity left from an
		// earlier challenge.
		foreach (var h in PlayerHealthBars) {
			h.TargetEntity = null;
		}
		
		var c = (UpdatedCombatChallenge) challenge;

	    int healthBarIndex = 0;
        UpdatedCombatChallengeEntity entity = null;
	    for (int i = 0; i < 4; i++) {
	        switch (i) {
	            case 0:
	                entity = c.Nate;
	                break;
                case 1:
                    entity = c.Tlob;
	                break;
                case 2:
                    entity = c.Mya;
                    break;
                case 3:
                    entity = c.IxvaNix;
                    break;
	        }

            if (entity != null && entity.CombatChallengeAI == null) {
	            // Endurance display follows the challenge's own EnabledGUIFeatures, not the flags
	            // passed to Initialize.
	            PlayerHealthBars[healthBarIndex++].Initialize(entity, c.EnabledGUIFeatures.Contains(CombatChallengeGUIEnabledFeatures.ENDURANCE));
	        }
	    }
	}

	/// <summary>
	/// Endurance display follows the entity's own challenge flags, so e.Challenge must be set.
	/// </summary>
	public void UpdateEnemyHealthBar(UpdatedCombatChallengeEntity e) {
		EnemyHealthbar.TargetEntity = e;
		EnemyHealthbar.EndurancePointsEnabled = e.Challenge.EnabledGUIFeatures.Contains(CombatChallengeGUIEnabledFeatures.ENDURANCE);
	}

    public void DisplayPlayerTurnPanel() {

        // Resets clip size and alpha first, so a panel left collapsed and faded by an earlier call
        // starts visible.
        PlayerTurnPanel.mClipRange.z = 1f;
        PlayerTurnPanel.mClipRange.w = 200f;
        PlayerTurnPanel.alpha = 1f;
        // iTween calls OnUpdate by name with each value, growing clip z from 0.3 to 350 over 0.25
        // s.
        iTween.ValueTo(this.gameObject, iTween.Hash("from", 0.3f, "to", 350, "onupdate", "OnUpdate", "time", .25f));

        // After 0.75 s the panel fades to alpha 0 and OnUpdateHeight shrinks clip w from 300 to
        // 0.31, both over 0.25 s.
        LAHelpers.ExecuteIn(.75f, () => {
            TweenAlpha.Begin(PlayerTurnPanel.gameObject, .25f, 0);
            iTween.ValueTo(this.gameObject, iTween.Hash("from", 300, "to", 0.31f, "onupdate", "OnUpdateHeight", "time", .25f));
        });

    }

    /// <summary>
    /// Plays the same animation with msg as the label text. An empty msg shows nothing.
    /// </summary>
    public void DisplayPlayerTurnPanel(string msg) {
        if (msg == string.Empty) {
            return;
        }

        // If the panel has no label, the default animation plays and msg is dropped.
        if (playerTurnDisplayPanelLabel == null) {
            playerTurnDisplayPanelLabel = PlayerTurnPanel.gameObject.GetComponentInChildren<UILabel>();
            if (playerTurnDisplayPanelLabel == null) {
                DisplayPlayerTurnPanel();
                return;
            }
        }
        
        // Saved before it is overwritten so that OnCustomPlayerTurnPanelDone can restore it.
        displayPlayerTurnPanelDefaultMsg = playerTurnDisplayPanelLabel.text;
        playerTurnDisplayPanelLabel.text = msg;

        PlayerTurnPanel.mClipRange.z = 1f;
        PlayerTurnPanel.mClipRange.w = 200f;
        PlayerTurnPanel.alpha = 1f;
        iTween.ValueTo(this.gameObject, iTween.Hash("from", 0.3f, "to", 350, "onupdate", "OnUpdate", "time", .25f));

        LAHelpers.ExecuteIn(.75f, () => {
            TweenAlpha.Begin(PlayerTurnPanel.gameObject, .25f, 0);
            // The oncomplete entry makes iTween call OnCustomPlayerTurnPanelDone once the height
            // has collapsed.
            iTween.ValueTo(this.gameObject, iTween.Hash("from", 300, "to", 0.31f, "onupdate", "OnUpdateHeight", "time", .25f,
                                                        "oncomplete", "OnCustomPlayerTurnPanelDone"));
        });
    }

    private void OnCustomPlayerTurnPanelDone() {
        // An empty saved text is never restored, so a label that started empty keeps msg after the
        // animation.
        if (playerTurnDisplayPanelLabel != null && displayPlayerTurnPanelDefaultMsg != string.Empty) {
            playerTurnDisplayPanelLabel.text = displayPlayerTurnPanelDefaultMsg;
        }
    }
    /// <summary>
    /// Both callbacks are reached only through the method names in the iTween hashes, so renaming
    /// either needs those strings changed too.
    /// </summary>
    private void OnUpdate(float value) {

        PlayerTurnPanel.mClipRange.z = value;
    }
    private void OnUpdateHeight(float value) {
        PlayerTurnPanel.mClipRange.w = value;
    }

    public void ChallengeEnded(Challenge combatChallenge, ChallengeOutcome outcome) {
			
	}
	
	/// <summary>
	/// Returns the target as a viewport offset from screen centre, clamped to the HUD area. The
	/// branch depends on the adventure flag and the challenge type.
	/// </summary>
	public Vector2 GetCenterAnchorPosition(Transform target) {
        if (InstancedMonoBehaviour<ChallengeGUI>.Instance.IsAdventureModeChallenge) {

            // Example: a target at viewport (0.9, 0.5) becomes (0.4, 0) and is clamped to (0.32,
            // 0).
            Vector3 pos = ChallengeCamera.WorldToViewportPoint(target.position);

            pos.z = 0;

            pos -= new Vector3(.5f, .5f);
            pos.x = Mathf.Clamp(pos.x, -.32f, .32f);
            pos.y = Mathf.Clamp(pos.y, -.282f, .23f);

            return pos;
        }
        else if (CurrentChallenge.CombatChallengeType == UpdatedCombatChallenge.ECombatChallengeType.NEW_COMIC ||
            CurrentChallenge.CombatChallengeType == UpdatedCombatChallenge.ECombatChallengeType.QUEST) {

            // The centred viewport point is treated as a local point of ForceAspectTo, moved to
            // world space and reprojected through the comic camera before the same centring and
            // clamp.
            var obsComponent = ChallengeCamera.transform.GetComponent<ForceAspectRatioAndLocks>();
            var coordinates = ChallengeCamera.WorldToViewportPoint(target.position);
            coordinates.x -= .5f;
            coordinates.y -= .5f;

            var pos = obsComponent.ForceAspectTo.transform.localToWorldMatrix.MultiplyPoint(coordinates);

            Vector3 res = ComicCamera.Instance.GetComponent<Camera>().WorldToViewportPoint(pos);

            res.z = 0;

            res -= new Vector3(.5f, .5f);
            res.x = Mathf.Clamp(res.x, -.32f, .32f);
            res.y = Mathf.Clamp(res.y, -.282f, .23f);

            return res;

        } else {
            // For the remaining types, COMIC among them, the target's viewport position is shifted
            // by where TopLeftLock sits in the comic camera.
            CameraLock viewportCameraLock = ViewportCamera.transform.parent.GetComponent<CameraLock>();
            Vector3 fixViewportCamera = viewportCameraLock.TopLeftLock.transform.position;

            // fixer compares 4:3 with the screen. On 16:9 it is 1.333 / 1.778 = 0.75, which shifts
            // the lock left by (1 - 0.75) / 2 = 0.125; on 4:3 the shift is 0.
            float stadnardResoution = 4.0f / 3;

            float screenRatio = ((float)Screen.width / Screen.height);

            float fixer = stadnardResoution / screenRatio;
            Vector3 difLock = ComicCamera.Instance.GetComponent<Camera>().WorldToViewportPoint(fixViewportCamera) + new Vector3(-((1 - fixer) / 2),0,0);


            Vector3 pos = ChallengeCamera.WorldToViewportPoint(target.position);

            Vector3 pos2 = ViewportCamera.WorldToViewportPoint(target.position);

            // x adds the lock offset, and y subtracts the lock's distance from the top edge. Both
            // are then centred and clamped, x to [-0.36, 0.36] and y to [-0.25, 0.1].
            Vector2 final = new Vector2(pos2.x + difLock.x, pos2.y - (1 - difLock.y)) - new Vector2(.5f, .5f);

            final.x = Mathf.Clamp(final.x, -.36f, .36f);
            final.y = Mathf.Clamp(final.y, -.25f, .1f);
            
            return final;

        }
	}

    /// <summary>
    /// Static and unclamped. Adventure challenges project through the AdvCam camera and others
    /// through the comic camera; viewport (0.75, 0.2) returns (0.25, -0.3).
    /// </summary>
    public static Vector2 GetCenterAnchorPositionFromLock(Transform target) {
        if (InstancedMonoBehaviour<ChallengeGUI>.Instance.IsAdventureModeChallenge) {

            float stadnardResoution = 4.0f / 3;

            float screenRatio = ((float)Screen.width / Screen.height);

            float fixer = stadnardResoution / screenRatio;

            // Needs a Start to have found an AdvCam object.
            Vector3 pos = adventureCamera.WorldToViewportPoint(target.position);

            var res = new Vector2(pos.x, pos.y) - new Vector2(.5f, .5f);

            return res;
        }
        else {
            
            float stadnardResoution = 4.0f / 3;

            float screenRatio = ((float)Screen.width / Screen.height);

            float fixer = stadnardResoution / screenRatio;

            Vector3 pos = ComicCamera.Instance.GetComponent<Camera>().WorldToViewportPoint(target.position);

            var res = new Vector2(pos.x, pos.y) - new Vector2(.5f, .5f);
 
            return res;
        }

    }

    /// <summary>
    /// Static, so one value is shared by every ChallengeGUI and is replaced only when a Start finds
    /// an AdvCam.
    /// </summary>
    private static Camera adventureCamera;

    /// <summary>
    /// Clears the cameras, anchors and bar entities and hides the action wheel at once. It does not
    /// deactivate this object; the Ended handler does that.
    /// </summary>
    public void End(UpdatedCombatChallenge updatedCombatChallenge) {
		ChallengeCamera = null;
		ViewportCamera = null;
		FriendlyHealthbarAnchor.Target = null;
		EnemyHealthbarAnchor.Target = null;
        EnemyHealthbar.TargetEntity = null;
		SpiritBarAnchor.Target = null;
		foreach (var h in PlayerHealthBars) {
			h.TargetEntity = null;
		}

        ActionWheel.Instance.HideInstant();
	}

}
