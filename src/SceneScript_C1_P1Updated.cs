/*
 * Runs one chapter-one comic scene by reacting to challenge events from the ChallengeObserver
 * singleton and to scene beats. When a challenge starts, it hands out starter weapons and potions,
 * holds input while an intro tutorial plays, and pauses the tap reminder. When a challenge ends,
 * it turns on one of four outcome objects, chosen by the saved fight/avoid pick or by Nate's
 * warrior versus pacifist points. Awake sets up one of two ways depending on whether
 * FirstChallenge is assigned. The remaining handlers cover question choices that award traits,
 * rooms revealed by fading quads and enabling colliders, and loaders that save, record stage
 * progress and load the next part.
 */
using UnityEngine;
using System.Collections.Generic;

public class SceneScript_C1_P1Updated : LevelScript
{

    public UnityEngine.GameObject ContinueToNextPartButton;
    public TapCircleReminder TapReminder;

    /// <summary>
    /// Saved under the key "C1P1_PickedFight". Only FirstChallengePickedFight and
    /// FirstChallengePickedAvoid write it, and HandleFirstChallengeOutcome reads it, so with no
    /// pick the avoid branch is used.
    /// </summary>
    [LevelScript.SavedData("C1P1_PickedFight", typeof(bool), false, true, true)]
    public bool PickedFight = false;

    /// <summary>
    /// Set once the FirstDeath tutorial has been started. Nothing in this class resets it, so the
    /// tutorial shows on the first player loss only.
    /// </summary>
    public bool HasDisplayedDeathTutorial;

    /// <summary>
    /// Each challenge field may be left unassigned. The comparisons in the event handlers then
    /// never match, and Awake treats a missing FirstChallenge as a scene without the combat setup.
    /// </summary>
    public Challenge FirstChallenge;

    public Challenge SecondChallenge;

    public Challenge ThirdChallenge;

    /// <summary>
    /// Limits the adventure intro to the first ADVENTURE-type challenge started while this object
    /// exists. It is not saved.
    /// </summary>
    private bool hasShownFirstAdventureTutorial = false;

    // Use this for initialization
    private void Awake()
    {
        // With FirstChallenge assigned, the comic stat labels are filled and five observer events
        // are hooked. Otherwise only Started and Ended are hooked and saved data is loaded
        // instead.
        if (FirstChallenge != null)
        {
            UpdateComicStats();
            ChallengeObserver.Instance.Started += Instance_Started;
            ChallengeObserver.Instance.Ended += Instance_Ended;
            ChallengeObserver.Instance.EndedPostClearedScreen += Instance_EndedPostClearedScreen;

            ChallengeObserver.Instance.AbilitySelected += Instance_AbilitySelected;
            ChallengeObserver.Instance.TargetSelectedForAbility += Instance_TargetSelected;

        }
        else
        {
            ChallengeObserver.Instance.Started += Instance_Started;
            ChallengeObserver.Instance.Ended += Instance_Ended;

            Debug.Log("Started scene " + Application.loadedLevelName);
            // Auto data is loaded only outside the editor. LoadLevelData runs in both cases.
            if (!Application.isEditor)
                LoadAutoData();
            LoadLevelData();
        }
    }

    #region Challenge Handling

    private void Instance_EndedPostClearedScreen(Challenge c, ChallengeOutcome o)
    {
        Debug.Log("Post cleared");
        //Since page three was already unlocked the post cleared will fire sooner, so we still handle the 3rd challenge's outcome here (since there's no 4th challenge)
        if (o != ChallengeOutcome.PLAYER_LOSS && c == SecondChallenge)
        {
            HandleSecondChallengeOutcome(o);
        }
    }

    private void Instance_Ended(Challenge obj, ChallengeOutcome outcome)
    {
        // All comic input is locked until the tutorial's completion callback unlocks it. The flag
        // is set right after the tutorial is started, so a second loss does not start it again.
        if (!HasDisplayedDeathTutorial && outcome == ChallengeOutcome.PLAYER_LOSS)
        {
            InstancedMonoBehaviour<ComicInputHandler>.Instance.Lock(ComicInputHandler.LockType.ALL);
            InstancedMonoBehaviour<TutorialBox>.Instance.StartTutorialEntry("FirstDeath", () =>
            {
                InstancedMonoBehaviour<ComicInputHandler>.Instance.Unlock(ComicInputHandler.LockType.ALL);
            });
            HasDisplayedDeathTutorial = true;
        }

        //Let the game decide which outcome we should execute for our second question
        if (outcome != ChallengeOutcome.PLAYER_LOSS && obj == FirstChallenge)
        {
            HandleFirstChallengeOutcome(outcome);
        }
    }

    private void Instance_AbilitySelected(Challenge arg1, AbilityContext arg2)
    {
        // The check is on FirstChallenge being assigned, not on arg1 being FirstChallenge, so
        // choosing DEFEND in any challenge of this scene can start the tutorial.
        if(arg2.SpellId == "DEFEND" && FirstChallenge != null)
        {
            bool tutorialShow;
            InstancedMonoBehaviour<TutorialBox>.Instance.StartTutorialEntry("FirstChallengeTarget", out tutorialShow);
            // When StartTutorialEntry reports the tutorial started, the challenge holds its
            // executing context. TutorialFinished clears this for FirstChallenge when
            // "FirstChallengeTarget" ends.
            if(tutorialShow)
            {
                (arg1 as UpdatedCombatChallenge).WaitExecutingContext = true;
            }
        }
    }

    private void Instance_TargetSelected(Challenge arg1, UpdatedCombatChallengeEntity arg2)
    {
        if(arg1 == FirstChallenge)
        {
            bool tutorialShow;
            InstancedMonoBehaviour<TutorialBox>.Instance.StartTutorialEntry("FirstChallengeTarget", out tutorialShow);
            if (tutorialShow)
            {
                (arg1 as UpdatedCombatChallenge).WaitExecutingContext = true;
            }
        }
    }

    /// <summary>
    /// Clears the Tutorial flag on the reminder whose challenge name matches, then resets and
    /// restarts its timer. A missing TapReminder or an index of -1 leaves everything unchanged.
    /// </summary>
    public void notifyTapReminderEndOfTutorial(string challengeName)
    {
        if (this.TapReminder != null)
        {
            int index = this.TapReminder.GetIndexOfChallenge(challengeName);
            if (index != -1)
            {
                this.TapReminder.Reminders[index].Tutorial = false;
                this.TapReminder.setResetTimer(true);
                this.TapReminder.setRunTimer(true);
            }
        }
    }

    /// <summary>
    /// The challenge checks use Unity's object-to-bool conversion, so an unassigned or destroyed
    /// challenge is skipped. "ThirdChallengeIntro" re-enables SecondChallenge because
    /// Instance_Started starts that tutorial id for SecondChallenge.
    /// </summary>
    private void TutorialFinished(string id)
    {
        if (id == "FirstChallengeIntro" && FirstChallenge)
        {
            FirstChallenge.InputEnabled = true;
            notifyTapReminderEndOfTutorial(FirstChallenge.name);
        }
        if(id == "ThirdChallengeIntro" && SecondChallenge)
        {
            SecondChallenge.InputEnabled = true;
            notifyTapReminderEndOfTutorial(SecondChallenge.name);
        }
        if(id == "EnduranceTutorial" && ThirdChallenge)
        {
            ThirdChallenge.InputEnabled = true;
            notifyTapReminderEndOfTutorial(ThirdChallenge.name);
        }
        if(id == "FirstChallengeTarget" && FirstChallenge)
        {
            (FirstChallenge as UpdatedCombatChallenge).WaitExecutingContext = false;
        }
    }

    private void Instance_Started(Challenge challenge, bool beforeInitialization)
    {

        // Only the call with beforeInitialization set gives out gear and starts tutorials. A
        // second call for the same challenge falls through to the adventure check alone.
        if (challenge == FirstChallenge && beforeInitialization)
        {
            var item = LevelScript.ItemDatabase.Get("JITTE_1");
            // A weapon is added and equipped only if the slot is empty. This keeps a replayed
            // start from replacing gear the player already has.
            if (InstancedMonoBehaviour<PlayerTeam>.Instance.Nate.Equipment.Weapon == null)
            {
                var weapon = InstancedMonoBehaviour<PlayerInventory>.Instance.EquipmentInventory.AddItemByID(item.ID);
                InstancedMonoBehaviour<PlayerTeam>.Instance.Nate.Equipment.EquipItem(weapon, PlayerEquipSlot.WEAPON);
            }
            item = LevelScript.ItemDatabase.Get("STAFF_1");
            if (InstancedMonoBehaviour<PlayerTeam>.Instance.Tlob.Equipment.Weapon == null)
            {
                var weapon = InstancedMonoBehaviour<PlayerInventory>.Instance.EquipmentInventory.AddItemByID(item.ID);
                InstancedMonoBehaviour<PlayerTeam>.Instance.Tlob.Equipment.EquipItem(weapon, PlayerEquipSlot.WEAPON);
            }
            // Three potions (two small heals and one small revive) are added before EquipItems(3),
            // and three more small heals after it, so the order of these calls decides which
            // potions EquipItems sees.
            InstancedMonoBehaviour<PlayerInventory>.Instance.AddItem(Item.CreatePotion(Item.PotionType.HEAL_SMALL), 1, false);
            InstancedMonoBehaviour<PlayerInventory>.Instance.AddItem(Item.CreatePotion(Item.PotionType.HEAL_SMALL), 1, false);
            InstancedMonoBehaviour<PlayerInventory>.Instance.AddItem(Item.CreatePotion(Item.PotionType.REVIVE_SMALL), 1, false);

            InstancedMonoBehaviour<PlayerInventory>.Instance.EquipItems(3);

            InstancedMonoBehaviour<PlayerInventory>.Instance.AddItem(Item.CreatePotion(Item.PotionType.HEAL_SMALL), 1, false);
            InstancedMonoBehaviour<PlayerInventory>.Instance.AddItem(Item.CreatePotion(Item.PotionType.HEAL_SMALL), 1, false);
            InstancedMonoBehaviour<PlayerInventory>.Instance.AddItem(Item.CreatePotion(Item.PotionType.HEAL_SMALL), 1, false);

            // Input is turned off now and again 0.2 s later. Each branch relies on
            // TutorialFinished to turn it back on when its intro tutorial ends.
            challenge.InputEnabled = false;

            //Otherwise the start will immediately rescind the input
            LAHelpers.ExecuteIn(0.2f, () =>
            {
                challenge.InputEnabled = false;
            }, null);


            //In case there is camera shake
            LAHelpers.ExecuteIn(2, () => {
                InstancedMonoBehaviour<TutorialBox>.Instance.StartTutorialEntry("FirstChallengeIntro", null);
            }, null);

            // The tap reminder timer stays stopped until notifyTapReminderEndOfTutorial restarts
            // it.
            if (TapReminder != null)
            {
                TapReminder.setRunTimer(false);
            }
        }
        else if (challenge == SecondChallenge && beforeInitialization)
        {
            challenge.InputEnabled = false;
            //Otherwise the start will immediately rescind the input
            LAHelpers.ExecuteIn(0.2f, () =>
            {
                challenge.InputEnabled = false;
            }, null);


            //In case there is camera shake
            LAHelpers.ExecuteIn(3.5f, () => {
                InstancedMonoBehaviour<TutorialBox>.Instance.StartTutorialEntry("ThirdChallengeIntro", null);
            }, null);

            if (TapReminder != null)
            {
                TapReminder.setRunTimer(false);
            }
        }
        else if (challenge == ThirdChallenge && beforeInitialization)
        {
            // If the endurance tutorial was shown before, the method returns here. Input stays on,
            // and the adventure check below is not reached for this call.
            if(InstancedMonoBehaviour<TutorialBox>.Instance.GetTutorialById("EnduranceTutorial").HasBeenShown)
            {
                return;
            }
            challenge.InputEnabled = false;
            //Otherwise the start will immediately rescind the input
            LAHelpers.ExecuteIn(0.2f, () =>
            {
                challenge.InputEnabled = false;
            }, null);

            //In case there is camera shake
            LAHelpers.ExecuteIn(1.5f, () => {
                InstancedMonoBehaviour<TutorialBox>.Instance.StartTutorialEntry("EnduranceTutorial", null);
            }, null);

            if (TapReminder != null)
            {
                TapReminder.setRunTimer(false);
            }
        }
        // This check runs for every start, including calls without beforeInitialization. Unlike
        // the branches above, the adventure intro turns input back on in its own completion
        // callback rather than through TutorialFinished.
        if((challenge as UpdatedCombatChallenge).CombatChallengeType == UpdatedCombatChallenge.ECombatChallengeType.ADVENTURE && !hasShownFirstAdventureTutorial)
        {
            hasShownFirstAdventureTutorial = true;
            challenge.InputEnabled = false;
            //Otherwise the start will immediately rescind the input
            LAHelpers.ExecuteIn(0.2f, () =>
            {
                challenge.InputEnabled = false;
            }, null);

            if (TapReminder != null)
            {
                // Stopping the reminder timer is delayed 0.2 s as well, matching the second input
                // cut-off above.
                LAHelpers.ExecuteIn(0.2f, () => {
                    TapReminder.setRunTimer(false);
                }, null);
            }

            //In case there is camera shake
            LAHelpers.ExecuteIn(1.5f, () => {
                InstancedMonoBehaviour<TutorialBox>.Instance.StartTutorialEntry("FirstAdventureChallengeIntro", ()=> {
                    challenge.InputEnabled = true;
                });
            }, null);
        }
    }
    #endregion
    #region Kissing Couple Segment
    /// <summary>
    /// Fades QuestionPanel (not QuestionPanel0) to full alpha over 1 s. The event is finished after
    /// 0.5 s, so the event chain goes on while the fade is still running.
    /// </summary>
    private void FadeInQuestion0(CustomCodeEvent e)
    {
        TweenAlpha.Begin(QuestionPanel.gameObject, 1, 1);
        LAHelpers.ExecuteIn(.5f, () =>
        {
            e.Finish();
        });
    }

    public UIPanel QuestionPanel;
    public UIPanel QuestionPanel0;
    /// <summary>
    /// Same as FadeInQuestion0 but for QuestionPanel0.
    /// </summary>
    private void FadeInQuestion(CustomCodeEvent e)
    {
        TweenAlpha.Begin(QuestionPanel0.gameObject, 1, 1);
        LAHelpers.ExecuteIn(.5f, () =>
        {
            e.Finish();
        });
    }

    /// <summary>
    /// Uses the un-suffixed colliders, image and QuestionPanel. Both colliders are disabled so the
    /// question can be answered only once. It unlocks movement directly and gives Nate one WARRIOR
    /// point through GiveTraitsWithIcon, passing QuestionTraitsLock. It does not set PickedFight.
    /// </summary>
    public void QuestionFight0()
    {
        FightCollider.enabled = false;
        AvoidCollider.enabled = false;
        FightImage.FadeIn(null, 1);
        TweenAlpha.Begin(QuestionPanel.gameObject, 0.5f, 0);
        NateFightBubble.Execute();
        InstancedMonoBehaviour<ComicInputHandler>.Instance.Unlock(ComicInputHandler.LockType.COMIC_MOVEMENT_ALLOW_EVENTS);

        GiveTraitsWithIcon(PlayerCharacter.Nate, Trait.TraitType.WARRIOR, 1, QuestionTraitsLock);
    }

    public Collider FightCollider;
    public Collider AvoidCollider;
    public GameObject FightImage;
    public GameObject AvoidImage;

    public Collider FightCollider0;
    public Collider AvoidCollider0;
    public GameObject FightImage0;
    public GameObject AvoidImage0;

    /// <summary>
    /// Same steps as QuestionFight0, applied to the fields ending in 0 and to QuestionPanel0.
    /// </summary>
    public void QuestionFight()
    {
        FightCollider0.enabled = false;
        AvoidCollider0.enabled = false;
        FightImage0.FadeIn(null, 1);
        TweenAlpha.Begin(QuestionPanel0.gameObject, 0.5f, 0);
        NateFightBubble.Execute();
        InstancedMonoBehaviour<ComicInputHandler>.Instance.Unlock(ComicInputHandler.LockType.COMIC_MOVEMENT_ALLOW_EVENTS);

        GiveTraitsWithIcon(PlayerCharacter.Nate, Trait.TraitType.WARRIOR, 1, QuestionTraitsLock);
    }

    /// <summary>
    /// Each array needs at least four entries. Index 0 is a win on the warrior side, 1 a win on the
    /// other side, 2 a non-win on the warrior side and 3 a non-win on the other side.
    /// </summary>
    public GameObject[] FirstChallengeOutcomes;
    public GameObject[] SecondChallengeOutcomes;


    /// <summary>
    /// Example: PickedFight is false and the outcome is PLAYER_WIN, so index 1 is activated. Any
    /// other non-loss outcome with PickedFight true activates index 2.
    /// </summary>
    private void HandleFirstChallengeOutcome(ChallengeOutcome outcome)
    {
        if (PickedFight)
        {
            if (outcome == ChallengeOutcome.PLAYER_WIN)
            {
                FirstChallengeOutcomes[0].SetActive(true);
            }
            else
            {
                FirstChallengeOutcomes[2].SetActive(true);
            }
        }
        else
        {
            if (outcome == ChallengeOutcome.PLAYER_WIN)
            {
                FirstChallengeOutcomes[1].SetActive(true);
            }
            else
            {
                FirstChallengeOutcomes[3].SetActive(true);
            }
        }
    }

    private void HandleSecondChallengeOutcome(ChallengeOutcome outcome)
    {
        // Ties count as warrior. Example: WARRIOR 1 and PACIFIST 1 give isWarrior true, so a win
        // activates index 0. WARRIOR 0 and PACIFIST 1 take the other branch, giving index 1 on a
        // win and index 3 otherwise.
        var isWarrior = InstancedMonoBehaviour<PlayerTeam>.Instance.Nate.GetTraitPoints(Trait.TraitType.WARRIOR) >= InstancedMonoBehaviour<PlayerTeam>.Instance.Nate.GetTraitPoints(Trait.TraitType.PACIFIST);
        if (isWarrior)
        {
            if (outcome == ChallengeOutcome.PLAYER_WIN)
            {
                SecondChallengeOutcomes[0].SetActive(true);
            }
            else
            {
                SecondChallengeOutcomes[2].SetActive(true);
            }
        }
        else
        {
            if (outcome == ChallengeOutcome.PLAYER_WIN)
            {
                SecondChallengeOutcomes[1].SetActive(true);
            }
            else
            {
                SecondChallengeOutcomes[3].SetActive(true);
            }
        }
    }

    public void FirstChallengePickedFight()
    {
        PickedFight = true;
    }

    public void FirstChallengePickedAvoid()
    {
        PickedFight = false;
    }

    /// <summary>
    /// Unlike the fight handlers, this does not unlock movement itself. It passes AvoidBubbles to
    /// OverwriteComicClick, and the unlock happens inside that coroutine after Tlob's bubble runs.
    /// </summary>
    public void QuestionAvoid0()
    {
        FightCollider.enabled = false;
        AvoidCollider.enabled = false;
        AvoidImage.FadeIn(null, 1);
        TweenAlpha.Begin(QuestionPanel.gameObject, 0.5f, 0);
        NateAvoidBubble.Execute();
        InstancedMonoBehaviour<ComicInputHandler>.Instance.OverwriteComicClick(AvoidBubbles);
        GiveTraitsWithIcon(PlayerCharacter.Nate, Trait.TraitType.PACIFIST, 1, QuestionTraitsLock);
    }

    public void QuestionAvoid()
    {
        FightCollider0.enabled = false;
        AvoidCollider0.enabled = false;
        AvoidImage0.FadeIn(null, 1);
        TweenAlpha.Begin(QuestionPanel0.gameObject, 0.5f, 0);
        NateAvoidBubble.Execute();
        InstancedMonoBehaviour<ComicInputHandler>.Instance.OverwriteComicClick(AvoidBubbles);
        GiveTraitsWithIcon(PlayerCharacter.Nate, Trait.TraitType.PACIFIST, 1, QuestionTraitsLock);
    }

    /// <summary>
    /// Ends after its first step. The IEnumerator form is what OverwriteComicClick takes.
    /// </summary>
    private System.Collections.IEnumerator AvoidBubbles()
    {
        TlobAvoidBubble.Execute();
        InstancedMonoBehaviour<ComicInputHandler>.Instance.Unlock(ComicInputHandler.LockType.COMIC_MOVEMENT_ALLOW_EVENTS);


        yield break;
    }

    public Transform QuestionTraitsLock;

    public SpeechBubbleEvent NateAvoidBubble;
    public SpeechBubbleEvent TlobAvoidBubble;
    public SpeechBubbleEvent NateFightBubble;
    #endregion
    #region Slime Segment
    public UIStarLabel ComicStarsStrength;
    public UIStarLabel ComicStarsSpeed;
    public UIStarLabel ComicStarsIntelligence;
    public UILabel HitpointsLabel;

    public UIStarLabel ComicStarsStrengthTlob;
    public UIStarLabel ComicStarsSpeedTlob;
    public UIStarLabel ComicStarsIntelligenceTlob;
    public UILabel HitpointsLabelTlob;

    public DamageText SlimeComicText;


    /// <summary>
    /// Each character block checks only its strength label for null, so when that label is
    /// assigned, the speed, intelligence and hitpoint labels must be assigned too. Awake calls this
    /// only when FirstChallenge is set.
    /// </summary>
    public void UpdateComicStats()
    {
        if (ComicStarsStrength != null)
        {
            var nate = InstancedMonoBehaviour<PlayerTeam>.Instance.GetCharacter("Nate");
            ComicStarsStrength.SetValue(nate.CombatChallengeData.TotalStrength);
            ComicStarsSpeed.SetValue(nate.CombatChallengeData.TotalSpeed);
            ComicStarsIntelligence.SetValue(nate.CombatChallengeData.TotalIntellect);
            HitpointsLabel.text = nate.MaxHitpoints.ToString();
        }

        if (ComicStarsStrengthTlob != null)
        {
            var tlob = InstancedMonoBehaviour<PlayerTeam>.Instance.GetCharacter("Tlob");
            ComicStarsStrengthTlob.SetValue(tlob.CombatChallengeData.TotalStrength);
            ComicStarsSpeedTlob.SetValue(tlob.CombatChallengeData.TotalSpeed);
            ComicStarsIntelligenceTlob.SetValue(tlob.CombatChallengeData.TotalIntellect);
            HitpointsLabelTlob.text = tlob.MaxHitpoints.ToString();
        }
    }

    /// <summary>
    /// The text floats up 2 local units over 1 s, fades to zero over 2 s and is destroyed at 2.2 s,
    /// after the fade has ended. Nate loses 11 hitpoints.
    /// </summary>
    private void ComicSlimeHit()
    {
        InstancedMonoBehaviour<ComicCamera>.Instance.CameraShake(.5f, 0.1f);
        SlimeComicText.GetComponent<UIPanel>().alpha = 1;
        iTween.MoveBy(SlimeComicText.gameObject, iTween.Hash("amount", Vector3.up * 2, "time", 1f, "islocal", true, "easetype", iTween.EaseType.easeOutExpo));
        TweenAlpha.Begin(SlimeComicText.gameObject, 2f, 0);
        Destroy(SlimeComicText.gameObject, 2.2f);
        InstancedMonoBehaviour<PlayerTeam>.Instance.GetCharacter("Nate").Hitpoints -= 11;
    }

    #endregion

    #region Cabinet Segment

    public Collider CabinetAdvCol;
    public GameObject CabinetQuad;
    /// <summary>
    /// The reveal is delayed 1.5 s. The collider is enabled in the same callback that starts the
    /// quad fade, so the area becomes clickable as it is uncovered.
    /// </summary>
    private void CabinetOpened()
    {
        LAHelpers.ExecuteIn(this, 1.5f, () =>
        {
            CabinetQuad.FadeOut(null, 1);
            CabinetAdvCol.enabled = true;
        });
    }

    public Collider TopVentRoomCol;
    public GameObject TopVentRoomQuad;
    /// <summary>
    /// The vent room reveals wait 0.5 s, and KeyHoleEntered reveals at once. Each reveal pairs one
    /// quad fade with one collider.
    /// </summary>
    private void EnteredVentRoom()
    {
        LAHelpers.ExecuteIn(this, 0.5f, () =>
        {
            TopVentRoomQuad.FadeOut(null, 1);
            TopVentRoomCol.enabled = true;
        });
    }
    public Collider BotVentRoomCol;
    public GameObject BotVentRoomQuad;
    private void EnteredBottomVentRoom(TriggerActionSendMessage b)
    {
        LAHelpers.ExecuteIn(this, .5f, () =>
        {
            BotVentRoomQuad.FadeOut(null, 1);
            BotVentRoomCol.enabled = true;
        });
    }

    public Collider KeyRoomCol;
    public GameObject KeyRoomQuad;
    private void KeyHoleEntered()
    {
        KeyRoomQuad.FadeOut(null, 1);
        KeyRoomCol.enabled = true;
    }

    public TriggerBase SwitchRoomTrigger;
    public GameObject EntranceDoor;
    public GameObject EntranceDoorGreen;
    public GameObject EntranceValve;
    public GameObject EntranceFixedPipe;

    /// <summary>
    /// Nothing happens until both the fixed pipe and the valve are active, so calling this after
    /// either change is harmless. Each door's lock is marked unlocked before that door receives
    /// "Open", and the switch-room trigger fires last.
    /// </summary>
    private void CheckEntranceValve()
    {
        if (EntranceFixedPipe.activeSelf && EntranceValve.activeSelf)
        {
            EntranceDoor.GetComponent<TriggerBase>().Lock.Unlocked = true;
            EntranceDoor.SendMessage("Open");

            EntranceDoorGreen.GetComponent<TriggerBase>().Lock.Unlocked = true;
            EntranceDoorGreen.SendMessage("Open");
            SwitchRoomTrigger.Trigger();
        }
    }

    /// <summary>
    /// Both speaker icons are set to "empty". The camera shakes 1 s later.
    /// </summary>
    private void Door01LockedSlamIntoDoor(DialogSystem t)
    {
        t.SetSpeaker(IconPos.LEFT, "empty");
        t.SetSpeaker(IconPos.RIGHT, "empty");
        LAHelpers.ExecuteIn(1f, () =>
        {
            InstancedMonoBehaviour<ComicCamera>.Instance.CameraShake(.5f, 0.1f);
        });
    }
    #endregion

    public AudioClip ClipOnLearnCheer;

    /// <summary>
    /// The signature skill is set at once. The sound and the localized message are deferred to
    /// LearnCheerChain, which is handed to OverwriteComicClick.
    /// </summary>
    private void LearnCheer()
    {
        InstancedMonoBehaviour<ComicInputHandler>.Instance.OverwriteComicClick(LearnCheerChain);
        InstancedMonoBehaviour<PlayerTeam>.Instance.GetCharacter("Nate").SetSignatureSkill("NATE_CHEER");
    }

    private System.Collections.IEnumerator LearnCheerChain()
    {
        SoundManager.PlaySound("UI", ClipOnLearnCheer, 0.25f);
        InstancedMonoBehaviour<InfoBox>.Instance.AddLocalizedMessageToQueue("SkillLearn_Cheer", false, 0.5f);
        yield break;
    }

    /// <summary>
    /// The key is built from the enum name, so for Chapters.ONE it is "STAGE_ONE", stored as 1.
    /// Level data is saved and movement locked before the 0.55 s delay, so nothing the player does
    /// in that gap reaches the save.
    /// </summary>
    private void LoadPart1_1()
    {
        Debug.Log("Loading part 1_1");
        System.GC.Collect();
        SaveLevelData();
        InstancedMonoBehaviour<ComicInputHandler>.Instance.Lock(ComicInputHandler.LockType.COMIC_MOVEMENT);

        InstancedMonoBehaviour<GameMenu>.Instance.ButtonsDisplayed = false;
        P31Prefs.setInt("STAGE_" + ChapterSelectionMenuHandler.Chapters.ONE, 1);
        LAHelpers.ExecuteIn(0.55f, () =>
        {
            LoadNextLevel.LoadLevel("Chapter1Part1_2");
        });
    }

    /// <summary>
    /// Same as LoadPart1_1 but stores stage 2 and does not lock comic movement before loading.
    /// </summary>
    public void LoadPart2()
    {

        System.GC.Collect();

        SaveLevelData();
        InstancedMonoBehaviour<GameMenu>.Instance.ButtonsDisplayed = false;
        P31Prefs.setInt("STAGE_" + ChapterSelectionMenuHandler.Chapters.ONE, 2);
        Debug.Log("Loading part 2");
        LAHelpers.ExecuteIn(0.55f, () =>
        {
            LoadNextLevel.LoadLevel("Chapter1Part2");
        });
    }

    public UnityEngine.Renderer ChillSlimeFace;
    /// <summary>
    /// With default tiling, a U offset of 0.5 moves the sampled region of the first material's main
    /// texture by half the texture width.
    /// </summary>
    public void UpdateChillSlimeFace()
    {
        ChillSlimeFace.materials[0].SetTextureOffset("_MainTex", new Vector2(0.5f, 0));
    }
}
