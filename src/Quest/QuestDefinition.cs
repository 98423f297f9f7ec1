/*
 * Registers quest definitions set up in the Unity inspector into a static lookup keyed by chapter
 * and quest index. Each component's Awake gives its Definition a back-reference and stores it, and
 * Get returns the stored definition or null. ChainProgress uses Get to read star conditions and
 * unlock requirements.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
namespace Quest
{
    public class QuestDefinition : MonoBehaviour
    {
        /// <summary>
        /// A struct with only int fields, so dictionary lookups compare chapter and quest index by
        /// value.
        /// </summary>
        struct Identifier
        {
            public int Chapter;
            public int QuestIndex;
        }
        
        public enum Condition
        {
            NoItemsUsed,
            NoCharacterDeaths,
            NoPotionsUsed,
            AllEnemiesKilled,
            AllEnemiesFled,
            QuestCompleted
        }

        [Serializable]
        public class Definition
        {
            [HideInInspector]
            public QuestDefinition ScriptObject;
            public int Chapter;
            public int QuestIndex;
            public string QuestScene;
            public int PrevStarsRequired;
            /// <summary>
            /// Indexed by star number 0–2 in ChainProgress.GetFromTracker.
            /// </summary>
            public Condition[] StarConditions = new Condition[3];
            public QuestRewardType Reward;
            public int GemReward = 0;
            public string RewardAdditionalInfo;
            public void SetStaticReference ()
            {
                Identifier ident;
                ident.Chapter = Chapter;
                ident.QuestIndex = QuestIndex;
                // A later definition with the same chapter and index overwrites the earlier one.
                _definitions[ident] = this;
            }
        }
        

        
        private static Dictionary<Identifier, Definition> _definitions = new Dictionary<Identifier, Definition>();

        public Definition Quest;

        void Awake ()
        {
            Quest.ScriptObject = this;
            Quest.SetStaticReference();
        }

        void OnDestroy ()
        {
            // Only the back-reference is cleared here. The dictionary entry stays, so Get still
            // returns this definition after the object is destroyed.
            Quest.ScriptObject = null;
        }

        public static Definition Get (int chapter, int questIndex)
        {
            Identifier ident;
            ident.Chapter = chapter;
            ident.QuestIndex = questIndex;
            return _definitions.ContainsKey(ident) ? _definitions[ident] : null;
        }
    }
}
