/*
 * Forwards custom events to Unity Analytics only while a global switch is on and the event key is
 * in a fixed allow-list. Any other call returns without reporting or logging. Callers use the
 * static CustomEvent with a key and a parameter dictionary, and each event that is sent logs the
 * AnalyticsResult.
 */
using UnityEngine;
using System.Collections.Generic;

using UnityEngine.Analytics;
public class UnityAnalyticsWrapper : MonoBehaviour
{
    /// <summary>
    /// Static and public, so any code can turn reporting off for every later CustomEvent call while
    /// the app runs.
    /// </summary>
    public static bool IsAnalyticsEnabled = true;

    #region Event Keys
    /// <summary>
    /// The allow-list covers chapter and scene completions, quests 0 to 14 for chapters 1 to 4, and
    /// events for potions, abilities, lost challenges, barricades, sharing, rating, store buys and
    /// chapter purchases. Lookups use the set's default comparer, so a key must match exactly, case
    /// included. A new event reports nothing until its key is added here.
    /// </summary>
    private static HashSet<string> _allEventKeys
    = new HashSet<string>() {
        "Chapter1Part1_organized_completed",
        "Chapter1Part1_2_completed",
        "Chapter1Part2_completed",
        "Chapter1Part2_2_completed",
        "Chapter2_Scene1_completed",
        "Chapter2_Scene2_completed",
        "Chapter2_Scene2-1_AdvMode_completed",
        "Chapter2_Scene3-1_completed",
        "Chapter2_Scene4_completed",
        "Chapter2_Scene5_completed",
        "Chapter2_Scene6_completed",
        "Chapter3_Scene_1_completed",
        "Chapter3_Scene_2_completed",
        "Chapter3_Scene_3_AdvMode_completed",
        "Chapter3_Scene_4_completed",
        "Chapter4_Scene_1_0_completed",
        "Chapter4_Scene_1_1_completed",
        "Chapter4_Scene_1_2_completed",
        "ChapterX_Scene_1_3_completed",
        "Ch4_AdvMode_night_completed",
        "Ch4_AdvMode_day_only4build_do_not_edit_completed",
        "ChapterX_Scene_1_4_completed",
        "ChapterX_Scene_1_5_completed",
        "ChapterX_Scene_1_6_completed",
        "QuestC1Q0_completed",
        "QuestC1Q1_completed",
        "QuestC1Q2_completed",
        "QuestC1Q3_completed",
        "QuestC1Q4_completed",
        "QuestC1Q5_completed",
        "QuestC1Q6_completed",
        "QuestC1Q7_completed",
        "QuestC1Q8_completed",
        "QuestC1Q9_completed",
        "QuestC1Q10_completed",
        "QuestC1Q11_completed",
        "QuestC1Q12_completed",
        "QuestC1Q13_completed",
        "QuestC1Q14_completed",
        "QuestC2Q0_completed",
        "QuestC2Q1_completed",
        "QuestC2Q2_completed",
        "QuestC2Q3_completed",
        "QuestC2Q4_completed",
        "QuestC2Q5_completed",
        "QuestC2Q6_completed",
        "QuestC2Q7_completed",
        "QuestC2Q8_completed",
        "QuestC2Q9_completed",
        "QuestC2Q10_completed",
        "QuestC2Q11_completed",
        "QuestC2Q12_completed",
        "QuestC2Q13_completed",
        "QuestC2Q14_completed",
        "QuestC3Q0_completed",
        "QuestC3Q1_completed",
        "QuestC3Q2_completed",
        "QuestC3Q3_completed",
        "QuestC3Q4_completed",
        "QuestC3Q5_completed",
        "QuestC3Q6_completed",
        "QuestC3Q7_completed",
        "QuestC3Q8_completed",
        "QuestC3Q9_completed",
        "QuestC3Q10_completed",
        "QuestC3Q11_completed",
        "QuestC3Q12_completed",
        "QuestC3Q13_completed",
        "QuestC3Q14_completed",
        "QuestC4Q0_completed",
        "QuestC4Q1_completed",
        "QuestC4Q2_completed",
        "QuestC4Q3_completed",
        "QuestC4Q4_completed",
        "QuestC4Q5_completed",
        "QuestC4Q6_completed",
        "QuestC4Q7_completed",
        "QuestC4Q8_completed",
        "QuestC4Q9_completed",
        "QuestC4Q10_completed",
        "QuestC4Q11_completed",
        "QuestC4Q12_completed",
        "QuestC4Q13_completed",
        "QuestC4Q14_completed",
        "PotionUsed",
        "AbilityUsed",
        "ChallengeLost",
        "BarricadesBuilt",
        "EventShare",
        "EventRate",
        "StoreBought",
        "PurchaseChapter2",
        "PurchaseChapter3",
        "PurchaseChapter4",
        "ReturnToChapterSelectionScreen",
        "EndChapterPurchased"
    };
    #endregion

    /// <summary>
    /// The parameter dictionary is passed straight to Analytics.CustomEvent.
    /// </summary>
    public static void CustomEvent(string key, Dictionary<string, object> parameters)
    {
        if (!IsAnalyticsEnabled)
            return;

        // Unknown keys are dropped without a warning, so a misspelled key at a call site fails
        // silently.
        if (!_allEventKeys.Contains(key))
            return;

        // The result goes only to the log; callers get nothing back.
        AnalyticsResult result = Analytics.CustomEvent(key, parameters);
        Debug.Log("Custom event reported. Analytics result is: " + result);
    }
}
