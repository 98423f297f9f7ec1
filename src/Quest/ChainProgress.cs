/*
 * Stores per-quest progress flags in PlayerPrefs and turns the battle counters from EventTracker
 * into stars, unlocks and rewards. GetFromTracker reads the stored flags, looks up the quest's
 * QuestDefinition, tests each missing star's condition against the counters, and saves the merged
 * flags. It then unlocks the next quest and builds a QuestReward. ChapterCompleted handles the
 * chapter-end unlock and achievements. GetStarFromInt and GetStarCount map star indices 0–2 to
 * flags and count them.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
namespace Quest
{
    public class ChainProgress
    {
        /// <summary>
        /// Keys are this prefix, then the chapter, "_" and the quest slot, e.g. chapter 2, quest 4
        /// gives "ChapterQuestProgress_2_4".
        /// </summary>
        public const string KEY_PREFIX ="ChapterQuestProgress_";
        private bool _isLoaded = false;
        private int _chapter;
        /// <summary>
        /// This field is static, so the array is shared by every instance, and each constructor
        /// call or LoadProgress replaces it for all of them.
        /// </summary>
        private static QuestProgress[] _quest;

        /// <summary>
        /// Private, so instances are only made from inside this class.
        /// </summary>
        private ChainProgress(int chapter, QuestProgress[] progress)
        {
            _chapter = chapter;
            _quest = progress;
        }

        /// <summary>
        /// The index is taken modulo 15, so quests 2 and 17 of one chapter read the same key. A
        /// missing key yields 0 from PlayerPrefs.GetInt, cast to QuestProgress.
        /// </summary>
        public static QuestProgress GetProgress(int chapter, int index)
        {
            string key = KEY_PREFIX + chapter.ToString() + "_" + (index % 15).ToString();
            return (QuestProgress)UnityEngine.PlayerPrefs.GetInt(key);
        }

        public static void SetProgress(int chapter, int index, QuestProgress progress)
        {
            // The same modulo-15 key as GetProgress. The value is only set in PlayerPrefs and not
            // flushed with PlayerPrefs.Save here.
            string key = KEY_PREFIX + chapter.ToString() + "_" + (index % 15).ToString();
            UnityEngine.PlayerPrefs.SetInt(key, (int)progress);
        }

        public static bool IsUnlocked(int chapter, int questIndex)
        {
            // Asks LAHelpers.Contains whether the stored flags for this quest include Unlocked,
            // whatever star bits are also set.
            return LAHelpers.Contains<QuestProgress>(GetProgress(chapter, questIndex), QuestProgress.Unlocked);
        }
            
        /// <summary>
        /// Opening quest 0 of the chapter keeps whatever was stored for it, stars included.
        /// </summary>
        public static void ChapterCompleted (int chapter)
        {
            SetProgress(chapter, 0, GetProgress(chapter, 0) | QuestProgress.Unlocked);
            // The menu blink and next-chapter glow are switched on before any achievement is
            // reported, for every chapter number, including those with no case below.
            QuestSelectionScreen.EnableQuestMenuBlink();
            ChapterBook.EnableNextChapterGlow();
            switch (chapter) {
            case 1:
                AchievementManager.Instance.ReportAchievement (Achievements.Chapter_1_Completed);
                break;
            case 2:
                AchievementManager.Instance.ReportAchievement (Achievements.Chapter_2_Completed);
                break;
            case 3:
                AchievementManager.Instance.ReportAchievement(Achievements.Chapter_3_Completed);
                break;
            case 4:
                AchievementManager.Instance.ReportAchievement (Achievements.Chapter_4_Completed);
                // The trait achievements are only checked when both the PlayerTeam instance and
                // its Nate exist.
                if(InstancedMonoBehaviour<PlayerTeam>.Instance!=null && InstancedMonoBehaviour<PlayerTeam>.Instance.Nate!=null) 
                {
                    List<Trait> charTraits = InstancedMonoBehaviour<PlayerTeam>.Instance.Nate.Traits;
                    if(charTraits != null && charTraits.Count>0) 
                    {
                        // A trait that is absent leaves its value at 0, so a list holding neither
                        // trait gives a difference of 0 and still earns Balanced_Player.
                        float traitWarriorV = 0f, traitPacifistV = 0f;
                        foreach(Trait trait in charTraits) 
                        {
                            if(trait.traitName == Trait.TraitType.PACIFIST) 
                            {
                                traitPacifistV = trait.traitValue;
                                if(InstancedMonoBehaviour<PlayerTeam>.Instance.Nate.GetTraitPercent(trait)>=0.9f) 
                                {
                                    AchievementManager.Instance.ReportAchievement(Achievements.True_Pacifist);
                                }
                            }

                            if(trait.traitName == Trait.TraitType.WARRIOR) 
                            {
                                traitWarriorV = trait.traitValue;
                                if(InstancedMonoBehaviour<PlayerTeam>.Instance.Nate.GetTraitPercent(trait)>=0.9f) 
                                {
                                    AchievementManager.Instance.ReportAchievement(Achievements.True_Warrior);
                                }
                            }
                        }
                        // For example, warrior 45 and pacifist 38 differ by 7, so Balanced_Player
                        // is reported. Warrior 60 and pacifist 30 differ by 30, so it is not.
                        if (Mathf.Abs(traitWarriorV - traitPacifistV) <= 10) 
                        {
                            AchievementManager.Instance.ReportAchievement(Achievements.Balanced_Player);
                        }
                    }
                }
                break;
            default:
                break;
            }
        }
            
        /// <summary>
        /// Precondition: the quest's definition must already be registered through
        /// QuestDefinition.Awake, because it is dereferenced for any star not yet held. The
        /// counters read here are whatever EventTracker holds since its last Clear.
        /// </summary>
        public static QuestReward GetFromTracker(int chapter, int quest)
        {
            QuestDefinition.Definition definition = QuestDefinition.Get(chapter, quest);
            QuestProgress existingProgress = GetProgress(chapter, quest);
            QuestProgress newProgress = QuestProgress.None;
            // Star i is tested against StarConditions[i], so the definition's array needs at least
            // three entries.
            for (int i = 0; i < 3; ++ i)
            {
                // If we've already gotten the star, no need to check again!
                if (LAHelpers.Contains<QuestProgress>(existingProgress, GetStarFromInt(i)))
                {
                    continue;
                }
                QuestDefinition.Condition cond = definition.StarConditions[i];
                Debug.Log("condition is: " + cond);
                switch (cond)
                {
                    case (QuestDefinition.Condition.AllEnemiesFled):
                        // When the level has no enemies, both counts are 0 and compare equal, so
                        // the star is given.
                        if (EventTracker.Get(EventType.EnemiesFled) == EventTracker.Get(EventType.EnemiesInLevel))
                        {
                            newProgress |= GetStarFromInt(i);
                        }
                        break;
                    
                    case (QuestDefinition.Condition.AllEnemiesKilled):
                        if (EventTracker.Get(EventType.EnemiesKilled) == EventTracker.Get(EventType.EnemiesInLevel))
                        {
                            newProgress |= GetStarFromInt(i);
                        }
                        break;
                        
                    case (QuestDefinition.Condition.NoCharacterDeaths):
                        if (EventTracker.Get(EventType.CharacterDeaths) == 0)
                        {
                            newProgress |= GetStarFromInt(i);
                        }
                        break;
                        
                    case (QuestDefinition.Condition.NoItemsUsed):
                        if (EventTracker.Get(EventType.ItemsUsed) == 0)
                        {
                            newProgress |= GetStarFromInt(i);
                        }
                        break;

                    case (QuestDefinition.Condition.NoPotionsUsed):
                        if (EventTracker.Get(EventType.PotionsUsed) == 0)
                        {
                            newProgress |= GetStarFromInt(i);
                        }
                        break;

                    case (QuestDefinition.Condition.QuestCompleted):
                        if (EventTracker.Get(EventType.QuestCompleted) > 0)
                        {
                            newProgress |= GetStarFromInt(i);
                        }
                        break;
                }
                Debug.Log("Progress is now: " + newProgress);
            }

            // Example: stored Star0 plus new Star1 gives 2. The merged value is both saved and
            // used for the unlock check below.
            int starsUnlocked = GetStarCount(existingProgress | newProgress);
            SetProgress(chapter, quest, existingProgress | newProgress); // save to persistent

            QuestDefinition.Definition nextQuest = QuestDefinition.Get(chapter, quest + 1);

            // The next quest is unlocked only if the completion counter is above 0, a definition
            // exists for quest + 1, and the total stars meet its PrevStarsRequired. Its existing
            // flags are kept by the OR.
            if (EventTracker.Get(EventType.QuestCompleted) > 0 && nextQuest != null && starsUnlocked >= nextQuest.PrevStarsRequired)
            {
                SetProgress(chapter, quest + 1, GetProgress(chapter, quest + 1) | QuestProgress.Unlocked);
            }

            // The prize is given only on the call that first reaches three stars. A quest already
            // at three stars gets QuestRewardNone on replays.
            if (starsUnlocked == 3 && (GetStarCount(existingProgress) < 3))
            {
                // if we have all three stars, award the quest prize if it exists. 
                return QuestReward.NewFromType(definition.Reward, newProgress, chapter, quest, definition.GemReward, definition.RewardAdditionalInfo);
            }
            else
            {
                // No prize means zero gems, even if the definition has a GemReward.
                return new QuestRewardNone(newProgress, chapter, quest, 0);
            }
        }
            
        /// <summary>
        /// Maps a star index to its flag. Any index outside 0–2 throws ArgumentException.
        /// </summary>
        public static QuestProgress GetStarFromInt(int star)
        {
            switch (star)
            {
                case (0):
                    return QuestProgress.Star0;
                    
                case (1):
                    return QuestProgress.Star1;
                    
                case (2):
                    return QuestProgress.Star2;
                    
                default:
                    throw new ArgumentException("Invalid star index.");
            }
        }
            
        /// <summary>
        /// Counts which of the three star flags are set, e.g. Star0 | Star2 | Unlocked gives 2.
        /// Other bits are ignored.
        /// </summary>
        public static int GetStarCount(QuestProgress prog)
        {
            int count = 0;
            for (int i = 0; i < 3; ++i)
            {
                if (LAHelpers.Contains<QuestProgress>(prog, GetStarFromInt(i)))
                {
                    ++count;
                }
            }
            return count;
        }

        private void SaveToPersistent()
        {
            // Unlike SetProgress, the key uses the plain array index with no modulo.
            // PlayerPrefs.Save then flushes every write in one call.
            for (int i = 0; i < _quest.Length; ++i)
            {
                string key = KEY_PREFIX + _chapter + "_" + i;
                PlayerPrefs.SetInt(key, (int)_quest[i]);
                Debug.Log("Saved: " + key);
            }
            PlayerPrefs.Save();
        }

        private void LoadProgress()
        {
            // Always allocates 15 slots, and reads keys "_0" to "_14" for the current _chapter.
            _quest = new QuestProgress[15];
            for (int i = 0; i < _quest.Length; ++i)
            {
                string prefKey = KEY_PREFIX + _chapter + "_" + i;
                _quest[i] = (QuestProgress)PlayerPrefs.GetInt(prefKey);
                Debug.Log("Loaded: " + prefKey);
            }
        }
    }
}
