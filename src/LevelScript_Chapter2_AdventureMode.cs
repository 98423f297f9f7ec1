/*
 * Level script for the chapter-two adventure scene. Start loads saved scene data. Only when a
 * SceneSaveState exists, it hooks challenge endings and comic waypoint arrivals to autosave
 * through SaveLevelData and then SaveState. Most remaining methods take trigger, lock, event or
 * BoolValue parameters and answer scene events: they move the comic camera, gate triggers by
 * setting LockParam.Unlocked, and answer negotiation branches. They also run the machine sequence,
 * whose outcome picks the pacifist or warrior room objects and records the choice before the last
 * door and LoadPart4 move on.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class LevelScript_Chapter2_AdventureMode : LevelScript
{
	public static readonly int SaveID = 3;
	
	/// <summary>
	/// Stays -1 until EnableCorrectBottomRoomObjects sets 0 for the pacifist branch or 1 for the
	/// warrior branch.
	/// </summary>
	[SavedData("C2_CrystalsOrFracking", typeof(int), -1)]
	public int CrystalsOrFracking = -1;
	
	public Renderer HoleComicRoomEnterMaterial;
	public Renderer HoleComicRoomExitMaterial;
	public Renderer FinishSmallRoom;
	
	public GameObject LargeRoomMachineTowerTrigger;

	public ComicWaypoint MachineComicFirstWaypoint;
	public ComicWaypoint WaypointAfterMachineComic;
	
	public TriggerBase PostMachineComicDialogTrigger;
	public TriggerBase MachineChallengeTrigger;
	public TriggerBase MachineNoItems;
	
	public AudioSource DrillUltraClose;
	
	public Camera CameraForHoleComic;

	public DorcDoor DorcDoor;

	/// <summary>
	/// Set once the bottom room branch is chosen; HandleLastDoor lets the player leave only after
	/// that.
	/// </summary>
	[SavedData("C2_ADV_HasCompleteMachineEvent", typeof(bool), false)]
	public bool HasCompletedMachineEvent;

	/// <summary>
	/// Null when the scene has no SceneSaveState; the autosave handlers are then never subscribed,
	/// and SaveState and LoadPart4 check for null.
	/// </summary>
	private SceneSaveState _sceneSaveStateObject = null;

	public List<ComicWaypoint> ComicWaypointSaveSpots;
	
	// Use this for initialization
	public void Start ()
	{
		DoSceneLoad();
	
		HoleComicRoomEnterMaterial.material.color = ExplorationCamera.INACTIVE_COLOR;
		FinishSmallRoom.material.color = Color.black;
		
		_sceneSaveStateObject = GameObject.FindObjectOfType<SceneSaveState>();
		if(_sceneSaveStateObject != null)
		{
			InstancedMonoBehaviour<ChallengeObserver>.Instance.EndedPostClearedScreen += Instance_EndedPostClearedScreen;
			InstancedMonoBehaviour<ComicInputHandler>.Instance.ArrivedAtWaypoint += Instance_ArrivedAtWaypoint;
		} else
		{
			Debug.Log("No scene save state object found in scene. Is this intentional?");
		}

		// After one second the comic advances to its next point on its own.
		LAHelpers.ExecuteIn(1.0f, () => {
			InstancedMonoBehaviour<ComicInputHandler>.Instance.MoveToNextPoint(true);
		});
		
		NamedQuestItemDatabase.Load();
	}

	void Instance_EndedPostClearedScreen (Challenge challenge, ChallengeOutcome outcome)
	{
		// hack to make things work
		if(challenge.name == "MachineFight" || challenge.name == "HoleComic")
			return;
		
		// Saves level fields such as HasCompletedMachineEvent first, then the scene state; the
		// MachineFight and HoleComic challenges skip both.
		SaveLevelData();
		
		_sceneSaveStateObject.SaveState();
	}

	void Instance_ArrivedAtWaypoint (ComicWaypoint wp)
	{
		// Linear search over the save spots; the break stops a duplicate entry from saving twice.
		for(int i = 0; i < ComicWaypointSaveSpots.Count; i++)
		{
			if(ComicWaypointSaveSpots[i] == wp)
			{
				// found the waypoint, save
				SaveLevelData();
				_sceneSaveStateObject.SaveState();
				break;
			}
		}
	}

	public void SaveState()
	{
		if(_sceneSaveStateObject != null)
		{
			_sceneSaveStateObject.SaveState();
		}
	}


	/// <summary>
	/// Debug buttons: one grants the three quest items that the machine lock checks, the other
	/// grants the meat that NegotiateBranch_HasMeat consumes.
	/// </summary>
	protected override void LevelSpecificCheatMenu()
	{
		if(GUILayout.Button("Get Machine Items"))
		{
			InstancedMonoBehaviour<PlayerInventory>.Instance.AddItem(NamedQuestItemDatabase.GetItem("C2_Horn"), 1, false);
			InstancedMonoBehaviour<PlayerInventory>.Instance.AddItem(NamedQuestItemDatabase.GetItem("C2_Scepter"), 1, false);
			InstancedMonoBehaviour<PlayerInventory>.Instance.AddItem(NamedQuestItemDatabase.GetItem("C2_DreamCatcher"), 1, false);
		}
		
		if(GUILayout.Button("Get Meat"))
		{
			InstancedMonoBehaviour<PlayerInventory>.Instance.AddItem(NamedQuestItemDatabase.GetItem("C2_Meat"), 1, false);
		}
	}
	
	public GameObject DrillOverlay;
	void FadeOutDrillOverlay()
	{
		DrillUltraClose.Play();
		
		DrillOverlay.FadeOut(null, 1f);
	}
	
	void TeleportCameraToMachineComic()
	{
		Debug.Log("Teleporting to machine comic");
		
		InstancedMonoBehaviour<ComicInputHandler>.Instance.ForceAdventureMoveToPoint(MachineComicFirstWaypoint);
	}
	
	/// <summary>
	/// Locks all comic input while teleporting back; StartMachineFight unlocks ALL again.
	/// </summary>
	void TeleportBackAfterMachineComic()
	{
		InstancedMonoBehaviour<ComicInputHandler>.Instance.Lock(ComicInputHandler.LockType.ALL);
		InstancedMonoBehaviour<ComicInputHandler>.Instance.TeleportTo(WaypointAfterMachineComic);
	}
	
	void StartMachineFight()
	{
		Debug.Log("starting machine fight");
		
		// The challenge trigger fires a second later, while input is unlocked right away.
		LAHelpers.ExecuteIn(1, () => {
			MachineChallengeTrigger.Trigger();
		});
		
		
		InstancedMonoBehaviour<ComicInputHandler>.Instance.Unlock(ComicInputHandler.LockType.ALL);
	}
	
	public ComicWaypoint Sequence232Waypoint;
	public GameObject Sequence2321;
	public GameObject Sequence2322;
	
	void TeleportToSecondMachinePart()
	{
		InstancedMonoBehaviour<ComicInputHandler>.Instance.AdventureMoveToPoint(Sequence232Waypoint);
	}
	
	public TriggerBase DisableOverlayTrigger;
	void ReturnToMachineAfterSecondComic()
	{
		InstancedMonoBehaviour<ComicInputHandler>.Instance.TeleportTo(WaypointAfterMachineComic);
		
		DisableOverlay();
	}
	
	void DisableOverlay()
	{
		DisableOverlayTrigger.Trigger();
	}
	
	public TriggerBase MachineTrigger;
	public bool HasAlreadyTriedMachineFight;
	void MachineFightFinished(OutcomePanelHandler challenge)
	{
		// A loss only sets the flag that CheckIfMachineFightStartInstant reads to restart the
		// fight at once; a win re-enables MachineTrigger and forces the post-machine dialog a
		// second later.
		if(challenge.Outcome == ChallengeOutcome.PLAYER_LOSS)
		{
			HasAlreadyTriedMachineFight = true;
		} else
		{
			Debug.Log("machine fight done");
			
			MachineTrigger.Enabled = true;
						
			LAHelpers.ExecuteIn(1, () => {
				PostMachineComicDialogTrigger.ForceTrigger();
			});
		}
	}
	
	public GameObject PascifistObject, WarriorObject, WorkingObject;
	public GameObject CrystalDialogTriggerPacifist;
	public GameObject CrystalDialogTriggerWarrior;
	
	void EnableCorrectBottomRoomObjects(CustomCodeEvent e)
	{
		LargeRoomMachineTowerTrigger.SetActive(false);
		MachineTrigger.Enabled = false;
		
		var player = InstancedMonoBehaviour<PlayerTeam>.Instance.GetCharacter("Nate");
		// Strictly more pacifist than warrior points picks the pacifist branch; a tie, such as 3
		// against 3, takes the warrior branch with CrystalsOrFracking 1 and Sequence2321.
		var pacifist = player.GetTraitPoints(Trait.TraitType.PACIFIST) > player.GetTraitPoints(Trait.TraitType.WARRIOR);
		
		Debug.Log("Is Pascifist: " + pacifist);
		
		HasCompletedMachineEvent = true;
		
		WorkingObject.SetActive(false);
		if (pacifist)
		{
			PascifistObject.SetActive(true);
			
			CrystalsOrFracking = 0;
			CrystalDialogTriggerPacifist.SetActive(true);
			Sequence2322.SetActive(true);
		} else
		{
			WarriorObject.SetActive(true);
			
			CrystalsOrFracking = 1;
			CrystalDialogTriggerWarrior.SetActive(true);
			Sequence2321.SetActive(true);
		}
	}

	void Unlock_MachineValidItems(TriggerBase.TriggerLock.LockParam param)
	{
		// && binds tighter than ||, so TriggerCheating alone passes the check even with none of
		// the three items held.
		Func<bool> check = () => InstancedMonoBehaviour<PlayerInventory>.Instance.HasQuestItem("C2_DreamCatcher") 
				&& InstancedMonoBehaviour<PlayerInventory>.Instance.HasQuestItem("C2_Horn") 
					&& InstancedMonoBehaviour<PlayerInventory>.Instance.HasQuestItem("C2_Scepter") || TriggerCheating;
		
		if(check())
		{
			Debug.Log("The player has the 3 items");
			// On success the three items are consumed; on failure the lock stays closed and
			// MachineNoItems is triggered.
			param.Unlocked = true;
			InstancedMonoBehaviour<PlayerInventory>.Instance.RemoveQuestItem("C2_DreamCatcher");
			InstancedMonoBehaviour<PlayerInventory>.Instance.RemoveQuestItem("C2_Horn");
			InstancedMonoBehaviour<PlayerInventory>.Instance.RemoveQuestItem("C2_Scepter");
		} else
		{
			Debug.Log("The player is missing items");
			param.Unlocked = false;
			MachineNoItems.Trigger();
		}
	}
	
	void LearnNegotiate(CustomCodeEvent e)
	{
		// The skill is added immediately, while the learn message waits on the overwritten comic
		// click.
		InstancedMonoBehaviour<ComicInputHandler>.Instance.OverwriteComicClick(LearnCheerChain);
				
		InstancedMonoBehaviour<PlayerTeam>.Instance.GetCharacter("Nate").AddAdditionalSkill("NATE_NEGOTIATE");
	}
	
	IEnumerator LearnCheerChain()
	{
		InstancedMonoBehaviour<InfoBox>.Instance.AddLocalizedMessageToQueue("SkillLearn_Negotiate", false, 0.5f);
		yield break;
	}
	
	void LearnCombo(CustomCodeEvent e)
	{
		InstancedMonoBehaviour<ComicInputHandler>.Instance.OverwriteComicClick(LearnComboChain);
		
		InstancedMonoBehaviour<PlayerTeam>.Instance.GetCharacter("Nate").AddAdditionalSkill("NATE_COMBO_ATTACK");
	}
	
	IEnumerator LearnComboChain()
	{
		InstancedMonoBehaviour<InfoBox>.Instance.AddLocalizedMessageToQueue("SkillLearn_Combo", false, 0.5f);
		yield break;
	}
	
	void LoadPart4()
	{
		DoSceneSave();
		// Records SaveID 3 as chapter two's stage and clears the scene save state before loading
		// Chapter2_Scene3-1.
		P31Prefs.setInt("STAGE_" + ChapterSelectionMenuHandler.Chapters.TWO, SaveID);

		if(_sceneSaveStateObject != null)
		{
			_sceneSaveStateObject.ClearState();
		}
		
		LoadNextLevel.LoadLevel("Chapter2_Scene3-1");
	}
	
	public GameObject SecretRoomDoor;
	public GameObject OutsideNateAndTlob;
	void SecretRoomOpened()
	{
		OutsideNateAndTlob.SetActive(false);
		
		SecretRoomDoor.FadeOut(null, 0.5f);
	}
	
	void StartMachineDialog1()
	{
		Debug.Log("Starting dialog");
		GameObject.Find("C2_Room21_Orcs1").GetComponent<TriggerBase>().Trigger();
	}

	
	public TriggerBase StairsBlockedDialog;
	public GameObject FirstRoomOrc;
	void Unlock_StairsTopBlocked(TriggerBase.TriggerLock.LockParam param)
	{
		// The stairs stay locked, with a dialog, while the first room's orc is still active.
		if(FirstRoomOrc.activeSelf)
		{
			StairsBlockedDialog.Trigger();
			param.Unlocked = false;
			
		}  else
		{
			param.Unlocked = true;
		}
	}
	
	public ComicWaypoint LastWaypoint;
	public TriggerBase LastDoorMove;
	public TriggerBase LastDoorDialog;
	void HandleLastDoor(TriggerActionSendMessage t)
	{
		if(!HasCompletedMachineEvent)
		{
			LastDoorDialog.ForceTrigger();
		} else
		{
			LeaveYes();
		}
	}
	
	void LeaveYes()
	{
		Debug.Log("Last door move");
		
		// Clearing Running ends the DorcDoor loop after its current wait, so the idle animation no
		// longer replays over the opening one; the move follows 0.8 seconds later.
		DorcDoor.Running = false;
		DorcDoor.Animation.Play("anim_dOrcsDoorOpening");
		
		LAHelpers.ExecuteIn(0.8f, () => {
			LastDoorMove.ForceTrigger();
		});
	}
	
	void LeaveNo()
	{
	}
	
	void NegotiateBranch_Test1(BoolValue v)
	{
		// The check is strictly above 5: spirit 5 gives false, 6 gives true.
		if(InstancedMonoBehaviour<PlayerInventory>.Instance.CurrentSpirit > 5)
			v.Value = true;
		else
			v.Value = false;
	}
	
	void NegotiateBranch_HasMeat(BoolValue v)
	{
		// A successful check also consumes the meat.
		if(InstancedMonoBehaviour<PlayerInventory>.Instance.HasQuestItem("C2_Meat"))
		{
			v.Value = true;
			InstancedMonoBehaviour<PlayerInventory>.Instance.RemoveQuestItem("C2_Meat");
		}
		else
		{
			v.Value = false;
		}
	}
	
	void NegotiateBranch_DorcCritical(BoolValue v)
	{
		// This branch always answers false.
		v.Value = false;
	}
	
	void CheckIfMachineFightStartInstant()
	{
		Debug.Log("CheckIfMachineFightStartInstant");
		
		if(HasAlreadyTriedMachineFight)
		{
			MachineChallengeTrigger.Trigger();
		}
	}
	
	
	void DisableHoleComicCamera()
	{
		if (CameraForHoleComic != null)
		{
			CameraForHoleComic.enabled = false;
		}
	}
}
