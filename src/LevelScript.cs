using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;
using System.IO;
#if UNITY_EDITOR
using UnityEditor;
#endif

/// <summary>
/// Central point for all level data, function, events, etc.
/// Doesn't necessarily make sense to store here, but if it doesn't
/// fit anywhere else should be able to find it here.
/// </summary>
public class LevelScript : InstancedMonoBehaviour<LevelScript>
{
    private static ItemDatabase itemDatabase;

    // Core cheat menu handling.

    // Should we present the test QTE buttons menu?
    private static bool showCheatingMenu = false;

    // Should we do quick comic mode? This is going to change the
    // skipOverText flag on speech bubbles to true, as well as set
    // the time to read delay time to 0.
    private static bool quickComicMovement = false;

    private static bool autocomic = false;
    [SerializeField]
    protected bool _testTickle = false;

    // Used for testing
    public static bool IgnoreChallenges = false;
    private static bool IsShowingLevelSelectionWindow = false;

    private static List<string> scenes = new List<string>() {
        "Chapter1Part1_organized", "ChapterSelectionMenu", "Chapter1Part1_2", "Chapter1Part2", "Chapter1Part2_2",
        "Chapter2_Scene1", "Chapter2_Scene1", "Chapter2_Scene2-1_AdvMode", "Chapter2_Scene3-1", "Chapter2_Scene4",
        "Chapter2_Scene5", "Chapter2_Scene6",
        "Chapter3_Scene_1", "Chapter3_Scene_2", "Chapter3_Scene_3_AdvMode",
        "Chapter3_Scene_4", "Chapter4_Scene_1_0", "Chapter4_Scene_1_1", "Chapter4_Scene_1_2",
        "ChapterX_Scene_1_3", "ChapterX_Scene_1_4", "ChapterX_Scene_1_5", "ChapterX_Scene_1_6",
        "Ch4_AdvMode_day_only4build_do_not_edit", "Ch4_AdvMode_night"
    };

    // Should we present the QTE test window?
    public static bool IsShowingTestQTEsWindow = false;

    // Should we present the QTE tutorial test window?
    public static bool IsShowingTestQTETutorialsWindow = false;

    // Should we present the 'learn skills' window?
    public static bool IsShowingLearnSkillWindow = false;

    // Scroll pointer for the skill menu.
    public static Vector2 SkillScroll = Vector2.zero;

    // Abilities listed in the 'learn skills' window.
    public static Ability[] Abilities;

    /// <summary>
    /// Gets a value indicating whether we should trigger the cheating menu.
    /// We should, when in editor or a debug build and the debug key is held.
    /// </summary>
    /// <value><c>true</c> if we should trigger cheating; otherwise, <c>false</c>.</value>
    public static bool TriggerCheating {
        get {
            return (Application.isEditor || Debug.isDebugBuild) && Input.GetKey(KeyCode.RightShift);
        }
    }

    /// <summary>
    /// Gets a value indicating whether we should be using quick comic movement or not.
    /// Should always be the flag if the cheat menu is open on our platform.
    /// </summary>
    /// <value><c>true</c> if we should use quick comic movement; otherwise, <c>false</c>.</value>
    public static bool QuickComicMovement {
        get {
            return quickComicMovement || TriggerCheating;
        }
    }

    /// <summary>
    /// Gets a value indicating whether we should use auto comic or not.
    /// </summary>
    /// <value><c>true</c> if we should use auto comic; otherwise, <c>false</c>.</value>
    public static bool AutoComic {
        get {
            return autocomic;
        }
    }

    #region Virtual functions
    public virtual void TutorialFinished()
    {
        //This gets overriden by QTE handler
    }

    #endregion
    #region GetScript
    /// <summary>
    /// Gets a value indicating whether we are currently the level script or not.
    /// </summary>
    /// <value><c>true</c> if we are the current level script; otherwise, <c>false</c>.</value>
    public static bool IsAvailable {
        get {
            return  GetScript<LevelScript>() != null;
        }
    }
    
    /// <summary>
    /// Gets the script of a type and if our instance does not match doesn't return anything.
    /// This is used when we need to ask if a particular instance of level script is currently in play.
    /// </summary>
    /// <returns>The script.</returns>
    /// <typeparam name="T">The type of level script.</typeparam>
    public static T GetScript<T>() where T : LevelScript
    {
        if (Instance == null || typeof(T) != Instance.GetType()) {
            return null;
        }
        return Instance as T;
    }
    
    /// <summary>
    /// Gets a value indicating whether this LevelScript is actually a script of a type T
    /// </summary>
    /// <returns><c>true</c> if this instance is actually a script of a type T; otherwise, <c>false</c>.</returns>
    /// <typeparam name="T">The type in question.</typeparam>
    public static bool IsScript<T>() where T : LevelScript
    {
        return Instance is T;
    }
    #endregion

    #region Item Database
    public static ItemDatabase ItemDatabase
    {
        get {
            if (itemDatabase == null) {
                itemDatabase = Resources.Load<ItemDatabase>("_ItemDatabase");
            }
            return itemDatabase;
        }
    }
    #endregion

    #region Framerate
    /// How often should the number update?
    public float updateInterval = 0.5f;

    // Used for FPS calc
    private float accum = 0.0f;

    /// Framecount is the frames so far.
    private int frames = 0;

    /// Framerate
    private float fps = 0.5f;

    /// How much time is left in current interval
    private float timeleft;

    // Calculates our framerate.
    private void CalculateFPS()
    {
        timeleft -= Time.deltaTime;
        accum += Time.timeScale / Time.deltaTime;
        ++frames;

        if (timeleft <= 0.0) {
            fps = accum / frames;
            timeleft = updateInterval;
            accum = 0.0f;
            frames = 0;
        }
    }
    #endregion

    #region OnGUI
    /// <summary>
    /// OnGUI callback. Used for cheat menu.
    /// </summary>
    private void OnGUI()
    {
        if (Debug.isDebugBuild) {
            // This is here so the GUI scales properly.
            float ratio = Screen.width / 1024f;
            GUIUtility.ScaleAroundPivot(Vector2.one * ratio, Vector2.zero);

            if (IsShowingTestQTEsWindow) {
                SkillScroll = GUILayout.BeginScrollView(SkillScroll);
                InstancedMonoBehaviour<QTEHandler>.Instance.DisplayTestButtons();
                if (GUILayout.Button("Close")) {
                    IsShowingTestQTEsWindow = false;
                }
                GUILayout.EndScrollView();
                return;
            } else if (IsShowingTestQTETutorialsWindow) {
                SkillScroll = GUILayout.BeginScrollView(SkillScroll);
                InstancedMonoBehaviour<QTEHandler>.Instance.DisplayTestTutorialsButtons();
                if (GUILayout.Button("Close")) {
                    IsShowingTestQTETutorialsWindow = false;
                }
                GUILayout.EndScrollView();
                return;
            } else if (IsShowingLearnSkillWindow) {
                SkillScroll = GUILayout.BeginScrollView(SkillScroll);
                foreach (Ability ability in Abilities) {
                    GUILayout.BeginHorizontal();
                    GUILayout.Label(ability.SpellName);
                    if (GUILayout.Button("Give To Nate")) {
                        InstancedMonoBehaviour<PlayerTeam>.Instance.Nate.AddAdditionalSkill(ability.ID);
                    }
                    if (GUILayout.Button("Give To Tlob")) {
                        InstancedMonoBehaviour<PlayerTeam>.Instance.Tlob.AddAdditionalSkill(ability.ID);
                    }
                    if (GUILayout.Button("Give To Mya")) {
                        if (InstancedMonoBehaviour<PlayerTeam>.Instance.Mya != null) {
                            InstancedMonoBehaviour<PlayerTeam>.Instance.Mya.AddAdditionalSkill(ability.ID);
                        }
                    }
                    if (GUILayout.Button("Give to IxvaNix")) {
                        if (InstancedMonoBehaviour<PlayerTeam>.Instance.Ixvanix != null) {
                            InstancedMonoBehaviour<PlayerTeam>.Instance.Ixvanix.AddAdditionalSkill(ability.ID);
                        }
                    }
                    GUILayout.EndHorizontal();
                }
                if (GUILayout.Button("Close")) {
                    IsShowingLearnSkillWindow = false;
                    IsShowingLevelSelectionWindow = false;
                }
                GUILayout.EndScrollView();
                return;
            } 
            else if (IsShowingLevelSelectionWindow) 
            {
                SkillScroll = GUILayout.BeginScrollView(SkillScroll);
                foreach (string scene in scenes)
                {
                    if (GUILayout.Button("Load " + scene))
                    {
                        IsShowingLearnSkillWindow = false;
                        IsShowingLevelSelectionWindow = false;
                        LoadNextLevel.LoadLevel(scene);
                    }
                }
                if (GUILayout.Button("Close"))
                {
                    IsShowingLearnSkillWindow = false;
                    IsShowingLevelSelectionWindow = false;
                }
                GUILayout.EndScrollView();
                return;
            } else if (TriggerCheating || showCheatingMenu) {
                GUILayout.BeginHorizontal();
                GUILayout.BeginVertical();
                
                if (FindObjectOfType<LocalizationData>()) {
                    if (GUILayout.Button("X")) {
                        showCheatingMenu = false;
                    }
                    GUILayout.Label(LocalizationData.SafeGetLanguage);
                }

                if (GUILayout.Button("Skip to next scene")) {
                    SkipToNextScene();
                    showCheatingMenu = false; //Close menu after skipping to the next scene.
                }

                if (GUILayout.Button("Open Learn Skill Window")) {
                    IsShowingLearnSkillWindow = true;
                    Abilities = FindObjectsOfType<Ability>();
                    showCheatingMenu = false;
                    return;
                } else {
                    if (GUILayout.Button("Add All Potions")) {
                        InstancedMonoBehaviour<PlayerInventory>.Instance.AddItem(new HealingPotionAllSmall(), 1);
                        InstancedMonoBehaviour<PlayerInventory>.Instance.AddItem(new HealingPotionAllMedium(), 1);
                        InstancedMonoBehaviour<PlayerInventory>.Instance.AddItem(new HealingPotionSmall(), 1);
                        InstancedMonoBehaviour<PlayerInventory>.Instance.AddItem(new HealingPotionMedium(), 1);
                        InstancedMonoBehaviour<PlayerInventory>.Instance.AddItem(new RevivePotionSmall(), 1);
                        InstancedMonoBehaviour<PlayerInventory>.Instance.AddItem(new RevivePotionMedium(), 1);
                        InstancedMonoBehaviour<PlayerInventory>.Instance.AddItem(new SpiritPotionSmall(), 1);
                        InstancedMonoBehaviour<PlayerInventory>.Instance.AddItem(new SpiritPotionMedium(), 1);
                        InstancedMonoBehaviour<PlayerInventory>.Instance.AddItem(new CurePotionSmall(), 1);
                        InstancedMonoBehaviour<PlayerInventory>.Instance.AddItem(new CurePotionMedium(), 1);
                    }

                    if (GUILayout.Button("Fill Inventory")) {
                        for (int i = 0; i < 25; i++) {
                            InstancedMonoBehaviour<PlayerInventory>.Instance.AddItem(new NamedQuestItem(new NamedQuestItemData() {
                                ID = "testitem_" + i,
                                Icon = ExtRandom<string>.Choice("potion_green", "potion_blue", "potion_red", "potion_yellow", "potion_purple"),
                                LocalizationID = "none",
                                ShowInInventory = true
                            }), 1);
                        }
                    }

                    if (GUILayout.Button("Learn Negotiate")) {
                        InstancedMonoBehaviour<PlayerTeam>.Instance.Tlob.AddAdditionalSkill("TLOB_TEAM_SHIELD");
                        InstancedMonoBehaviour<PlayerTeam>.Instance.Nate.AddAdditionalSkill("NATE_NEGOTIATE");
                        InstancedMonoBehaviour<PlayerTeam>.Instance.Nate.AddAdditionalSkill("NATE_COMBO_ATTACK");
                        InstancedMonoBehaviour<PlayerTeam>.Instance.Nate.AddAdditionalSkill("NATE_SUMMON_SWORD");
                    }

                    if (GUILayout.Button("Enable Negotiate Test Mode")) {
                        InstancedMonoBehaviour<PlayerTeam>.Instance.Nate.AddAdditionalSkill("NATE_NEGOTIATE");
                        InstancedMonoBehaviour<AbilityData>.Instance.GetAbility("NATE_NEGOTIATE").SpiritCost = 0;
                        InstancedMonoBehaviour<AbilityData>.Instance.GetAbility("NATE_NEGOTIATE").UsesTurn = false;
                    }

                    if (GUILayout.Button("Add Revive Potion")) {
                        InstancedMonoBehaviour<PlayerInventory>.Instance.AddItem(new RevivePotionSmall(), 1);
                    }

                    GUILayout.BeginHorizontal();

                    if (GUILayout.Button("Add Warrior Point")) {
                        InstancedMonoBehaviour<PlayerTeam>.Instance.GiveTraitToRelevantCharacter(Trait.TraitType.WARRIOR);
                    }
                    if (GUILayout.Button("Add Pascifist Point")) {
                        InstancedMonoBehaviour<PlayerTeam>.Instance.GiveTraitToRelevantCharacter(Trait.TraitType.PACIFIST);
                    }

                    GUILayout.EndHorizontal();
                    GUILayout.BeginHorizontal();

                    if (GUILayout.Button("Add Caretaker Point")) {
                        InstancedMonoBehaviour<PlayerTeam>.Instance.GiveTraitToRelevantCharacter(Trait.TraitType.CARETAKER);
                    }
                    if (GUILayout.Button("Add Sorcerer Point")) {
                        InstancedMonoBehaviour<PlayerTeam>.Instance.GiveTraitToRelevantCharacter(Trait.TraitType.SORCERER);
                    }

                    GUILayout.EndHorizontal();

                    if (InstancedMonoBehaviour<PlayerTeam>.Instance.Mya != null) {
                        GUILayout.BeginHorizontal();

                        if (GUILayout.Button("Add Dancer Point")) {
                            InstancedMonoBehaviour<PlayerTeam>.Instance.GiveTraitToRelevantCharacter(Trait.TraitType.DANCER);
                        }
                        if (GUILayout.Button("Add Amazon Point")) {
                            InstancedMonoBehaviour<PlayerTeam>.Instance.GiveTraitToRelevantCharacter(Trait.TraitType.AMAZON);
                        }

                        GUILayout.EndHorizontal();
                    }

                    if (InstancedMonoBehaviour<PlayerTeam>.Instance.Ixvanix != null) {
                        GUILayout.BeginHorizontal();

                        if (GUILayout.Button("Add Human Point")) {
                            InstancedMonoBehaviour<PlayerTeam>.Instance.GiveTraitToRelevantCharacter(Trait.TraitType.HUMAN);
                        }
                        if (GUILayout.Button("Add Monster Point")) {
                            InstancedMonoBehaviour<PlayerTeam>.Instance.GiveTraitToRelevantCharacter(Trait.TraitType.MONSTER);
                        }

                        GUILayout.EndHorizontal();
                    }

                    if (GUILayout.Button("Give 10 Spirit")) {
                        InstancedMonoBehaviour<PlayerInventory>.Instance.GainSpirit(10);
                    }

                    if (GUILayout.Button("Win Challenge")) {
                        UpdatedCombatChallenge updatedCombatChallenge = Array.Find(FindObjectsOfType<UpdatedCombatChallenge>(), z => z.IsStarted && z.InputEnabled && !z.HasBeenCompleted);
                        if (updatedCombatChallenge != null) {
                            StartCoroutine(updatedCombatChallenge.EndChallenge(ChallengeOutcome.PLAYER_WIN));
                        }
                    }

                    if (GUILayout.Button("Lose Challenge")) {
                        UpdatedCombatChallenge updatedCombatChallenge = Array.Find(FindObjectsOfType<UpdatedCombatChallenge>(), z => z.IsStarted && z.InputEnabled && !z.HasBeenCompleted);
                        if (updatedCombatChallenge != null) {
                            StartCoroutine(updatedCombatChallenge.EndChallenge(ChallengeOutcome.PLAYER_LOSS));
                        }
                    }

                    if (GUILayout.Button("Flee Challenge")) {
                        UpdatedCombatChallenge updatedCombatChallenge = Array.Find(FindObjectsOfType<UpdatedCombatChallenge>(), z => z.IsStarted && z.InputEnabled && !z.HasBeenCompleted);
                        if (updatedCombatChallenge != null) {
                            StartCoroutine(updatedCombatChallenge.EndChallenge(ChallengeOutcome.PLAYER_FLEE));
                        }
                    }

                    if (GUILayout.Button((!IgnoreChallenges) ? ("Ignore Challenges") : ("Unignore challenges"))) {
                        IgnoreChallenges = !IgnoreChallenges;
                    }
                    if (GUILayout.Button("Clear Auto Data For This Level")) {
                        DeleteAllAutoKeys();
                        LoadAutoData();
                    }
                    if (GUILayout.Button("Output all auto data")) {
                        OutputAllAutoData();
                    }
                    if (GUILayout.Button("Select Next Language")) {
                        FindObjectOfType<LocalizationData>().SelectNextLanguage();
                    }
                    GUILayout.EndVertical();
                    GUILayout.BeginVertical();

                    if (GUILayout.Button("Clear inventory and equipped items")) {
                        foreach (PlayerCharacter memberCharacter in InstancedMonoBehaviour<PlayerTeam>.Instance.GetAllCharacters()) {
                            memberCharacter.Equipment.Armor = memberCharacter.Equipment.Accessory0 = memberCharacter.Equipment.Accessory1 = memberCharacter.Equipment.Accessory2 = memberCharacter.Equipment.Weapon = memberCharacter.Equipment.Helmet = null;
                        }
                        InstancedMonoBehaviour<PlayerInventory>.Instance.EquipmentInventory.AllItemsInInventory.Clear();
                    }
                    if (GUILayout.Button("Add Random EQitem To Inventory")) {
                        var EQItemData = ItemDatabase.Data[UnityEngine.Random.Range(0, ItemDatabase.Data.Count)];
                        InstancedMonoBehaviour<PlayerInventory>.Instance.EquipmentInventory.AddItemByID(EQItemData.ID);
                    }

                    //NATE GAINS/LOSES A LEVEL
                    GUILayout.BeginHorizontal();
                    if (GUILayout.Button("<")) {
                        if (InstancedMonoBehaviour<PlayerTeam>.Instance.Nate.Level > 1) {
                            InstancedMonoBehaviour<PlayerTeam>.Instance.Nate.LevelUp(InstancedMonoBehaviour<PlayerTeam>.Instance.Nate.Level - 1);
                            if (UpdatedCombatChallenge.ActiveChallenge != null) {
                                UpdatedCombatChallenge.ActiveChallenge.Nate.LoadFromTeamMember(InstancedMonoBehaviour<PlayerTeam>.Instance.Nate);
                            }
                        }
                    }
                    GUILayout.Label("Nate LVL: " + InstancedMonoBehaviour<PlayerTeam>.Instance.Nate.Level);
                    if (GUILayout.Button(">")) {
                        if (InstancedMonoBehaviour<PlayerTeam>.Instance.Nate.Level < 30) {
                            InstancedMonoBehaviour<PlayerTeam>.Instance.Nate.LevelUp(InstancedMonoBehaviour<PlayerTeam>.Instance.Nate.Level + 1);
                            if (UpdatedCombatChallenge.ActiveChallenge != null) {
                                UpdatedCombatChallenge.ActiveChallenge.Nate.LoadFromTeamMember(InstancedMonoBehaviour<PlayerTeam>.Instance.Nate);
                            }
                        }
                    }
                    GUILayout.EndHorizontal();

                    //TLOB GAINS/LOSES A LEVEL
                    if (InstancedMonoBehaviour<PlayerTeam>.Instance.Tlob != null) {
                        GUILayout.BeginHorizontal();
                        if (GUILayout.Button("<")) {
                            if (InstancedMonoBehaviour<PlayerTeam>.Instance.Tlob.Level > 1) {
                                InstancedMonoBehaviour<PlayerTeam>.Instance.Tlob.LevelUp(InstancedMonoBehaviour<PlayerTeam>.Instance.Tlob.Level - 1);
                                if (UpdatedCombatChallenge.ActiveChallenge != null) {
                                    UpdatedCombatChallenge.ActiveChallenge.Tlob.LoadFromTeamMember(InstancedMonoBehaviour<PlayerTeam>.Instance.Tlob);
                                }
                            }
                        }
                        GUILayout.Label("Tlob LVL: " + InstancedMonoBehaviour<PlayerTeam>.Instance.Tlob.Level);
                        if (GUILayout.Button(">")) {
                            if (InstancedMonoBehaviour<PlayerTeam>.Instance.Tlob.Level < 30) {
                                InstancedMonoBehaviour<PlayerTeam>.Instance.Tlob.LevelUp(InstancedMonoBehaviour<PlayerTeam>.Instance.Tlob.Level + 1);
                                if (UpdatedCombatChallenge.ActiveChallenge != null) {
                                    UpdatedCombatChallenge.ActiveChallenge.Tlob.LoadFromTeamMember(InstancedMonoBehaviour<PlayerTeam>.Instance.Tlob);
                                }
                            }
                        }
                        GUILayout.EndHorizontal();
                    }

                    //MYA GAINS/LOSES A LEVEL
                    if (InstancedMonoBehaviour<PlayerTeam>.Instance.Mya != null) {
                        GUILayout.BeginHorizontal();
                        if (GUILayout.Button("<")) {
                            if (InstancedMonoBehaviour<PlayerTeam>.Instance.Mya.Level > 1) {
                                InstancedMonoBehaviour<PlayerTeam>.Instance.Mya.LevelUp(InstancedMonoBehaviour<PlayerTeam>.Instance.Mya.Level - 1);
                                if (UpdatedCombatChallenge.ActiveChallenge != null) {
                                    UpdatedCombatChallenge.ActiveChallenge.Mya.LoadFromTeamMember(InstancedMonoBehaviour<PlayerTeam>.Instance.Mya);
                                }
                            }
                        }
                        GUILayout.Label("Mya LVL: " + InstancedMonoBehaviour<PlayerTeam>.Instance.Mya.Level);
                        if (GUILayout.Button(">")) {
                            if (InstancedMonoBehaviour<PlayerTeam>.Instance.Mya.Level < 30) {
                                InstancedMonoBehaviour<PlayerTeam>.Instance.Mya.LevelUp(InstancedMonoBehaviour<PlayerTeam>.Instance.Mya.Level + 1);
                                if (UpdatedCombatChallenge.ActiveChallenge != null) {
                                    UpdatedCombatChallenge.ActiveChallenge.Mya.LoadFromTeamMember(InstancedMonoBehaviour<PlayerTeam>.Instance.Mya);
                                }
                            }
                        }
                        GUILayout.EndHorizontal();
                    }

                    //IxvaNix GAINS/LOSES A LEVEL
                    if (InstancedMonoBehaviour<PlayerTeam>.Instance.Ixvanix != null) {
                        GUILayout.BeginHorizontal();
                        if (GUILayout.Button("<")) {
                            if (InstancedMonoBehaviour<PlayerTeam>.Instance.Ixvanix.Level > 1) {
                                InstancedMonoBehaviour<PlayerTeam>.Instance.Ixvanix.LevelUp(InstancedMonoBehaviour<PlayerTeam>.Instance.Ixvanix.Level - 1);
                                if (UpdatedCombatChallenge.ActiveChallenge != null) {
                                    UpdatedCombatChallenge.ActiveChallenge.IxvaNix.LoadFromTeamMember(InstancedMonoBehaviour<PlayerTeam>.Instance.Ixvanix);
                                }
                            }
                        }
                        GUILayout.Label("K-ken LVL: " + ((InstancedMonoBehaviour<PlayerTeam>.Instance.Ixvanix) ? (InstancedMonoBehaviour<PlayerTeam>.Instance.Ixvanix.Level.ToString()) : (string.Empty)));
                        if (GUILayout.Button(">")) {
                            if (InstancedMonoBehaviour<PlayerTeam>.Instance.Ixvanix.Level < 30) {
                                InstancedMonoBehaviour<PlayerTeam>.Instance.Ixvanix.LevelUp(InstancedMonoBehaviour<PlayerTeam>.Instance.Ixvanix.Level + 1);
                                if (UpdatedCombatChallenge.ActiveChallenge != null) {
                                    UpdatedCombatChallenge.ActiveChallenge.IxvaNix.LoadFromTeamMember(InstancedMonoBehaviour<PlayerTeam>.Instance.Ixvanix);
                                }
                            }
                        }
                        GUILayout.EndHorizontal();
                    }

                    if (GUILayout.Button("Save Level Data")) {
                        SaveLevelData();
                    }
                    if (GUILayout.Button("Load Level Data")) {
                        LoadLevelData();
                    }
                    if (GUILayout.Button("Clear Scene state save data")) {
                        ClearSceneSaveStateData();
                    }

                    if (GUILayout.Button("Delete All Saved Data")) {
                        PlayerPrefs.DeleteAll();
                    }

                    if (GUILayout.Button((quickComicMovement ? "Disable" : "Enable") + " Quick Comic")) {
                        quickComicMovement = !quickComicMovement;
                    }

                    if (GUILayout.Button((autocomic ? "Disable" : "Enable") + " Auto Comic")) {
                        autocomic = !autocomic;
                    }

                    if (GUILayout.Button("Open Level Selection")) {
                        IsShowingLevelSelectionWindow = true;
                    }

                    if (GUILayout.Button("Toggle Debug Output")) {
                        ToggleDebugOutput();
                    }

                    if (GUILayout.Button("Output Inventory")) {
                        for (int i = 0; i < InstancedMonoBehaviour<PlayerInventory>.Instance.Items.Count; i++) {
                            if (InstancedMonoBehaviour<PlayerInventory>.Instance.Items[i] == null) {
                                Debug.Log("NULL AT " + i);
                                continue;
                            }
                            Debug.Log(i + ": " + InstancedMonoBehaviour<PlayerInventory>.Instance.Items[i].Name);
                        }
                    }
                    
                    if (GUILayout.Button("Test QTEs")) {
                        IsShowingTestQTEsWindow = true;
                    }
                    
                    if (GUILayout.Button("Test Tutorials QTEs")) {
                        IsShowingTestQTETutorialsWindow = true;
                    }
                    
                    if (GUILayout.Button("Add 100 gems")) {
                        Soomla.Store.StoreInventory.GiveItem("currency_gem", 100);
                    }
                    
                    if (GUILayout.Button("Unlock quests")) {
                        Quest.ChainProgress.ChapterCompleted(1);
                        Quest.ChainProgress.ChapterCompleted(2);
                        Quest.ChainProgress.ChapterCompleted(3);
                        Quest.ChainProgress.ChapterCompleted(4);
                    }
                    
                    GUILayout.EndVertical();
                    
                    GUILayout.BeginVertical();
                    LevelSpecificCheatMenu();
                    GUILayout.EndVertical();
                }

                GUILayout.EndHorizontal();
            } else {
                if (GUILayout.Button("X")) {
                    showCheatingMenu = true;
                }
            }


            GUILayout.Label(string.Format("{0:F2} FPS", fps));
        }
    }

    protected virtual void LevelSpecificCheatMenu()
    {
    }

    /// <summary>
    /// Toggles the debug output.
    /// </summary>
    private void ToggleDebugOutput()
    {
        Console consoleComponent = GetComponent<Console>();
        if (consoleComponent) {
            consoleComponent.show = !consoleComponent.show;
        } else {
            Console newConsole = gameObject.AddComponent<Console>();
            newConsole.show = true;
        }
    }
    #endregion
    protected virtual void SkipToNextScene()
    {
    }

    public List<BoomShake> Boomshake;

    /// <summary>
    /// Execute the boom shake for a custom code event.
    /// </summary>
    /// <param name="e">The Custom event.</param>
    private void BoomShake(CustomCodeEvent e)
    {
        InstancedMonoBehaviour<ComicCamera>.Instance.CameraShake(1f, 0.1f);
        if ((e.index < Boomshake.Count) && (Boomshake[e.index])) {
            StartCoroutine(Boomshake[e.index].BoomShakeAnim());
        }
        e.Finish();
    }

    #region Easter Eggs
    public float ReplayButtonDisplayTime;

    /// <summary>
    /// Callback when the generic replay button is pressed.
    /// Will call the action name if it is set.
    /// </summary>
    public void ReplayButtonClicked()
    {
        if (Time.time - ReplayButtonDisplayTime < 1.5f) {   //technically should note phase directly, but... close enough 
            return; //no buttons should be voiceovering in less than 1.5, and this prevents clicks after the replay button
            // has gone off the screen.
        }

        if (ReplayButtonPressed != null) {
            ReplayButtonPressed();
        }
    }

    public System.Action ReplayButtonPressed;
    #endregion

    #region Adventure Quest Stuff

    // Should we lock out player input?
    public bool IsAdventureChallengePlaying = false;
    public GameObject AdventureModeChallengeBlackout;
    public GameObject AdventureModeChallengeBorder;
    public Camera AdventureModeChallengeOverlayCamera;
    public GameObject AdventureCombatWinOverlay;
    public GameObject AdventureCombatLoseOverlay;

    protected void StartComicChallenge(string cName, bool isInstant)
    {
        Challenge challenge = GameObject.Find(cName).GetComponent<Challenge>();
        if (!challenge.HasBeenCompleted) {
            challenge.StartChallenge(isInstant);
        }
    }

    public static void StartNewAdventureChallenge(Challenge to, System.Action<Challenge, ChallengeOutcome> outcomeHandler = null)
    {
        Debug.Log("Starting  " + to + " " + to.IsStarted);
        if (to.IsStarted) {
            return; //Hard stop if we're restarting a challenge
        }

        if (InstancedMonoBehaviour<ComicInputHandler>.Instance.IsLocked(ComicInputHandler.LockType.ADVENTURE_MOVEMENT)) {
            return; //looks like we are already playing the thing.
        }
        
        InstancedMonoBehaviour<ComicInputHandler>.Instance.Lock(ComicInputHandler.LockType.ADVENTURE_MOVEMENT);
        SoundManager.PlaySound("UI", "retry", AudioInfoDatabase.GetGeneralData("CHALLENGE_RETRY_CLICKED").GetSoundVolume());

        InstancedMonoBehaviour<LevelScript>.Instance.AdventureModeChallengeBlackout.FadeIn(() => {
            to.gameObject.SetActive(true);
            InstancedMonoBehaviour<LevelScript>.Instance.AdventureModeChallengeBlackout.FadeOut();
            to.StartChallenge(true);

            InstancedMonoBehaviour<LevelScript>.Instance.IsAdventureChallengePlaying = true;
            InstancedMonoBehaviour<LevelScript>.Instance.AdventureModeChallengeBorder.SetActive(true);
            InstancedMonoBehaviour<LevelScript>.Instance.AdventureModeChallengeOverlayCamera.enabled = true;

        });

        //Observe when the post clear screen transitions out
        InstancedMonoBehaviour<ChallengeObserver>.Instance.EndedPostClearedScreen += (Challenge challenge, ChallengeOutcome outcome) => {

            if (challenge == to && challenge != null) {    
                challenge.SetCameraEnabled(false);

                InstancedMonoBehaviour<LevelScript>.Instance.AdventureModeChallengeOverlayCamera.enabled = false;
                InstancedMonoBehaviour<LevelScript>.Instance.AdventureModeChallengeBorder.SetActive(false);

                challenge.gameObject.SetActive(false);
                Destroy(challenge.gameObject);

                Resources.UnloadUnusedAssets();
            }
        };

        //Resume normal play once the final outcome has been broadcast and handled
        to.OnFinished += (challenge, outcome) => {

            var handler = outcomeHandler;
            InstancedMonoBehaviour<LevelScript>.Instance.IsAdventureChallengePlaying = false;
            if (outcome == ChallengeOutcome.PLAYER_LOSS) {
                challenge.SetCameraEnabled(false);

                InstancedMonoBehaviour<LevelScript>.Instance.AdventureModeChallengeOverlayCamera.enabled = false;
                InstancedMonoBehaviour<LevelScript>.Instance.AdventureModeChallengeBorder.SetActive(false);
            }

            if (handler != null) handler(challenge, outcome);
        };
    }

    public static void FadeOutAdventureOverlay(OutcomePanelHandler outcomePanelHandler)
    {
        if (outcomePanelHandler.Outcome != ChallengeOutcome.PLAYER_LOSS) {
            InstancedMonoBehaviour<ComicInputHandler>.Instance.Unlock(ComicInputHandler.LockType.ADVENTURE_MOVEMENT);

            InstancedMonoBehaviour<LevelScript>.Instance.AdventureModeChallengeBlackout.FadeOut();
        }
    }
    #endregion

    #region Quest Rewards
    public static bool HasCompletedLevel(int level)
    {
        int levels = 0;
        if (P31Prefs.hasKey("LevelsCompleted")) {
            levels = P31Prefs.getInt("LevelsCompleted");
        }
        return ((levels & level) == level);
    }

    public static void SetLevelCompleted(int level)
    {
        int levels = 0;
        if (P31Prefs.hasKey("LevelsCompleted")) {
            levels = P31Prefs.getInt("LevelsCompleted");
        }
        levels = levels | level;
        P31Prefs.setInt("LevelsCompleted", levels);
    }

    public static bool HasCompletedSideQuest(int sideQuestId)
    {
        int SideQuests = 0;
        if (P31Prefs.hasKey("SideQuestsCompleted")) {
            SideQuests = P31Prefs.getInt("SideQuestsCompleted");
        }
        return ((SideQuests & sideQuestId) == sideQuestId);
    }

    public static void SetSideQuestCompleted(int sideQuestId)
    {
        int SideQuests = 0;
        if (P31Prefs.hasKey("SideQuestsCompleted")) {
            SideQuests = P31Prefs.getInt("SideQuestsCompleted");
        }
        SideQuests = SideQuests | sideQuestId;
        P31Prefs.setInt("SideQuestsCompleted", SideQuests);
    }
    #endregion
    #region Save Data - Level Specific
    /// <summary>
    /// Loads the character data.
    /// </summary>
    public void LoadCharacterData()
    {
        foreach (PlayerCharacter memberCharacter in InstancedMonoBehaviour<PlayerTeam>.Instance.GetAllCharacters()) {
            memberCharacter.LoadLevelData();
        }
    }
    #endregion

    #region Speech - common callbacks
    public virtual void SpeechFinished(SpeechBubbleScript speechBubbleScript)
    {
        //Override this if you're interested in when a speech bubble is done
    }

    #endregion

    #region Named Triggers
    public virtual void NamedTriggerClicked(TriggerBase triggerBase)
    {
        //Override this to handle when a Named trigger has been clicked
    }

    protected System.Collections.IEnumerator GiveItem(float delay, Item item, string message)
    {
        yield return new WaitForSeconds(delay);
        InstancedMonoBehaviour<PlayerInventory>.Instance.AddItem(item);
    }
    #endregion
    #region Level Data
    //we may not have a journal to give json data to...

    /// <summary>
    /// Loads the level data. Journal -> Inventory -> Characters
    /// </summary>
    protected virtual void LoadLevelData()
    {
        if (Journal.Instance) {
            Journal.Instance.LoadLevelData();
        }
        if (InstancedMonoBehaviour<PlayerInventory>.Instance) {
            InstancedMonoBehaviour<PlayerInventory>.Instance.LoadLevelData();
        }
        LoadCharacterData();

        SavedObjectsState savedObjectState = FindObjectOfType<SavedObjectsState>();
        if (savedObjectState) {
            savedObjectState.LoadData();
        }
    }

    /// <summary>
    /// Saves the level data to P31 for persistence. JSON string based.
    /// </summary>
    protected virtual void SaveLevelData()
    {
        InstancedMonoBehaviour<PlayerInventory>.Instance.SaveLevelData();

        foreach (PlayerCharacter memberCharacter in InstancedMonoBehaviour<PlayerTeam>.Instance.GetAllCharacters()) {
            memberCharacter.SaveLevelData();
        }
        if (Journal.Instance) {
            Journal.Instance.SaveLevelData();
        }
        SavedObjectsState savedObjectState = FindObjectOfType<SavedObjectsState>();
        if (savedObjectState) {
            savedObjectState.SaveData();
        }

        SaveAutoData();
        P31Prefs.synchronize();
    }

    /// <summary>
    /// Clears the scene save state data.
    /// </summary>
    protected virtual void ClearSceneSaveStateData()
    {
        if (InstancedMonoBehaviour<SceneSaveState>.Instance) {
            InstancedMonoBehaviour<SceneSaveState>.Instance.ClearState();
        }
    }
    #endregion
    /// <summary>
    /// Gets the outcome trait.
    /// </summary>
    /// <returns>
    /// The outcome trait to apply.
    /// </returns>
    /// <param name='outcome'>
    /// Outcome.
    /// </param>
    public static Trait.TraitType GetOutcomeTrait(ChallengeOutcome outcome)
    {
        PlayerCharacter nate = InstancedMonoBehaviour<PlayerTeam>.Instance.GetCharacter("Nate");

        switch (outcome) {
        case ChallengeOutcome.PLAYER_WIN:
            return Trait.TraitType.WARRIOR;
        case ChallengeOutcome.PLAYER_LOSS:
            break;
        case ChallengeOutcome.PLAYER_FLEE:
            return Trait.TraitType.PACIFIST;
        default:
            throw new System.ArgumentOutOfRangeException("outcome");
        }

        return Trait.TraitType.NONE;
    }

    /// <summary>
    /// OnAppQuit event. If not run from the editor, will save.
    /// </summary>
    private void OnApplicationQuit()
    {
        if (!Application.isEditor) {
            SaveAutoData();
            P31Prefs.synchronize();
        }
    }

    /// <summary>
    /// Every frame, update our script.
    /// </summary>
    public virtual void Update()
    {
        if (Debug.isDebugBuild) {
            CalculateFPS();
        }
    }

    public void TestValue2(int type)
    {
    }

    public delegate void AutoDataDelegate(int type);

    /// <summary>
    /// Save all auto-data. Use on autosave/start of battles, etc.
    /// Works by using the AutoData attribute on fields in this 
    /// script (or subclasses).
    /// </summary>
    public void SaveAutoData()
    {
        Debug.Log("Saving auto data");
        var fields = this.GetType().GetFields(BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Public);
        foreach (FieldInfo field in fields) {
            var AutoDataAttributes = field.GetCustomAttributes(typeof(SavedDataAttribute), true);

            foreach (var AutoDataAttribute in AutoDataAttributes) {
                var methodData = AutoDataAttribute as MethodSavedDataAttribute;
                if (methodData != null && methodData.Save) {
                    AutoDataDelegate autoDataDelegate = (AutoDataDelegate)Delegate.CreateDelegate(typeof(AutoDataDelegate), this, methodData.D, true);
                    if (autoDataDelegate != null) {
                        autoDataDelegate(0);
                    }
                } else {
                    var simpleData = AutoDataAttribute as SavedDataAttribute;
                    if (simpleData != null && simpleData.Save) {
                        SetData(field.GetValue(this), simpleData.T, simpleData.UniqueName);
                    }
                }
            }
        }
        P31Prefs.synchronize();
    }

    /// <summary>
    /// Load the auto data. Happens automatically on load and transition.
    /// </summary>
    public void LoadAutoData()
    {
        var fields = this.GetType().GetFields(BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Public);
        foreach (FieldInfo field in fields) {
            var AutoDataAttributes = field.GetCustomAttributes(typeof(SavedDataAttribute), true);

            foreach (var AutoDataAttribute in AutoDataAttributes) {
                var methodData = AutoDataAttribute as MethodSavedDataAttribute;
                if (methodData != null && methodData.Load) {
                    AutoDataDelegate autoDataDelegate = (AutoDataDelegate)Delegate.CreateDelegate(typeof(AutoDataDelegate), this, methodData.D, true);
                    if (autoDataDelegate != null) {
                        autoDataDelegate(1);
                    }
                } else {
                    var simpleData = AutoDataAttribute as SavedDataAttribute;
                    if (simpleData != null && simpleData.Load) {
                        object data = null;
                        if (GetData(out data, simpleData.T, simpleData.UniqueName)) {
                            field.SetValue(this, data);
                        } else {
                            field.SetValue(this, simpleData.DefaultValue);
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Outputs all of the auto data to log. Useful when making sure things are saved properly.
    /// </summary>
    public void OutputAllAutoData()
    {
        var fields = this.GetType().GetFields(BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Public);
        foreach (FieldInfo field in fields) {
            var AutoDataAttributes = field.GetCustomAttributes(typeof(SavedDataAttribute), true);

            foreach (var AutoDataAttribute in AutoDataAttributes) {
                var methodData = AutoDataAttribute as MethodSavedDataAttribute;
                if (methodData != null) {
                    Debug.Log(methodData.UniqueName + ": " + field.GetValue(this));
                } else {
                    var simpleData = AutoDataAttribute as SavedDataAttribute;
                    if (simpleData != null) {
                        object data = null;
                        if (GetData(out data, simpleData.T, simpleData.UniqueName)) {
                            Debug.Log(simpleData.UniqueName + ": " + field.GetValue(this));
                        } else {
                            Debug.Log("No saved value found for " + simpleData.UniqueName + " using: " + simpleData.DefaultValue);
                        }
                    }
                }
            }
        }
    }

    public void DeleteAllAutoKeys()
    {
        var fields = this.GetType().GetFields(BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Public);
        foreach (FieldInfo field in fields) {
            var AutoDataAttributes = field.GetCustomAttributes(typeof(SavedDataAttribute), true);

            foreach (var AutoDataAttribute in AutoDataAttributes) {
                var methodData = AutoDataAttribute as MethodSavedDataAttribute;
                if (methodData != null) {
                    AutoDataDelegate autoDataDelegate = (AutoDataDelegate)Delegate.CreateDelegate(typeof(AutoDataDelegate), this, methodData.D, true);
                    if (autoDataDelegate != null) {
                        autoDataDelegate(2);
                    }

                } else {
                    var simpleData = AutoDataAttribute as SavedDataAttribute;
                    if (simpleData != null) {
                        if (P31Prefs.hasKey(simpleData.UniqueName)) {
                            P31Prefs.removeObjectForKey(simpleData.UniqueName);
                        }
                    }
                }
            }
        }
        P31Prefs.synchronize();
    }

    /// <summary>
    /// Gets the data associated with a Key.
    /// </summary>
    /// <returns><c>true</c> if found; otherwise, <c>false</c>.</returns>
    /// <param name="data">The found object.</param>
    /// <param name="t">A type to cast that object to.</param>
    /// <param name="key">The key to search for.</param>
    private bool GetData(out object data, Type t, string key)
    {
        data = null;
        if (P31Prefs.hasKey(key)) {
            if (t == typeof(int)) {
                data = P31Prefs.getInt(key);
                return true;
            } else if (t == typeof(float)) {
                data = P31Prefs.getFloat(key);
                return true;
            } else if (t == typeof(string)) {
                data = P31Prefs.getString(key);
                return true;
            } else if (t == typeof(bool)) {
                data = P31Prefs.getBool(key);
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Sets the actual data at a certain key.
    /// </summary>
    /// <param name="data">The actual data.</param>
    /// <param name="t">The type of the data to be cast to.</param>
    /// <param name="key">The location to save.</param>
    private void SetData(object data, Type t, string key)
    {
        if (t == typeof(int)) {
			Debug.Log("Saving int " + key + " " + (int)data);
            P31Prefs.setInt(key, (int)data);
        } else if (t == typeof(string)) {
			Debug.Log("Saving s " + key);
            P31Prefs.setString(key, (string)data);
        } else if (t == typeof(float)) {
			Debug.Log("Saving f " + key);
            P31Prefs.setFloat(key, (float)data);
        } else if (t == typeof(bool)) {
			Debug.Log("Saving b " + key);
            P31Prefs.setBool(key, (bool)data);
        } else {
            Debug.Log("FAILED TO SAVE");
        }
    }

    public class SavedDataAttribute : System.Attribute
    {
        public SavedDataAttribute(string uniqueName, Type t, object defaultValue, bool load = true, bool save = true)
        {
            UniqueName = uniqueName;
            T = t;
            DefaultValue = defaultValue;
            Load = load;
            Save = save;
        }

        public string UniqueName {
            get;
            set;
        }

        public Type T {
            get;
            set;
        }

        public object DefaultValue {
            get;
            set;
        }

        public bool Load {
            get;
            set;
        }

        public bool Save {
            get;
            set;
        }
    }

    public class MethodSavedDataAttribute : SavedDataAttribute
    {
        public MethodSavedDataAttribute(string d) : base(string.Empty, null, null)
        {
            D = d;
        }

        public string D {
            get;
            set;
        }
    }

    protected void StartComicEvent(string n)
    {
        GameObject.Find(n).GetComponent<ComicPanelEventCollection>().Create();
    }

    protected void StopComicEvent(string n)
    {
        GameObject.Find(n).GetComponent<ComicPanelEventCollection>().Stop();
    }

    public static void GiveTraitsWithIcon(PlayerCharacter c, Trait.TraitType type, int amount, Transform transform1)
    {
        c.AddPointToTrait(type, amount);
        string message = string.Empty;
        switch (type) {

        case Trait.TraitType.WARRIOR:
            message = "+" + amount + " Warrior";
            break;

        case Trait.TraitType.PACIFIST:
            message = "+" + amount + " Pascifist";
            break;
        default:
            break;
        }

        CreateTraitsIcon(transform1, message);

    }

    public static void GiveTraitsWithIcon(Trait.TraitType type, int amount, Transform transform1)
    {
        InstancedMonoBehaviour<PlayerTeam>.Instance.GiveTraitToRelevantCharacter(type);

        string message = string.Empty;
        switch (type) {

        case Trait.TraitType.WARRIOR:
            message = "+" + amount + " Warrior";
            break;

        case Trait.TraitType.PACIFIST:
            message = "+" + amount + " Pascifist";
            break;
        default:
            break;
        }

        if (transform1 != null) {
            CreateTraitsIcon(transform1, message);
        }
    }

    public TraitsGainedIcon TraitsPrefab;

    public static void CreateTraitsIcon(Transform transform1, string message = "")
    {
        TraitsGainedIcon icon = LAHelpers.Instantiate(InstancedMonoBehaviour<LevelScript>.Instance, InstancedMonoBehaviour<LevelScript>.Instance.TraitsPrefab, transform1.gameObject);
        icon.AmountLabel.text = message;
        icon.transform.localScale = Vector3.one;
        LAHelpers.ExecuteIn(0.5f, icon.DisplayComic);
    }

    public static void CreateTraitsIconForAdventure(Transform transform1)
    {
        TraitsGainedIcon icon = LAHelpers.Instantiate(InstancedMonoBehaviour<LevelScript>.Instance, InstancedMonoBehaviour<LevelScript>.Instance.TraitsPrefab, transform1.gameObject);
        LAHelpers.ExecuteIn(0.5f, icon.DisplayAdventure);
    }
    /// <summary>
    /// Load Data from saved files.
    /// </summary>
    protected void DoSceneLoad()
    {
        LoadLevelData();
        LoadAutoData();
        if (InstancedMonoBehaviour<SceneSaveState>.Instance != null) {
            InstancedMonoBehaviour<SceneSaveState>.Instance.LoadState();
        }
    }
    /// <summary>
    /// Used to load external scenes.
    /// </summary>
    public void ExternalDoSceneLoad()
    {
        DoSceneLoad();
    }
    /// <summary>
    /// Save Data on level exit.
    /// </summary>
    protected void DoSceneSave()
    {
        SaveLevelData();
        SaveAutoData();
    }
}
