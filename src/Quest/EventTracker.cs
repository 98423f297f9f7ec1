/*
 * Keeps one static count per EventType for the current run, treating any type never incremented as
 * 0. GetFromTracker reads these counts when judging stars, and Clear drops them all.
 */
using System.Collections.Generic;
using Quest;
using UnityEngine;
namespace Quest
{
    public static class EventTracker
    {
        /// <summary>
        /// Counts are uint, so they cannot go negative.
        /// </summary>
        private static Dictionary<EventType, uint> _events;

        static EventTracker()
        {
            _events = new Dictionary<EventType, uint>();
        }

        public static uint Get(EventType type)
        {
            return _events.ContainsKey(type) ? _events[type] : 0;
        }

        public static void Increment(EventType type)
        {
            if (_events.ContainsKey(type))
            {
                ++_events[type];
                if (type == EventType.QuestCompleted) 
                {
                    // Only counts after the first one pass through here. From the 60th
                    // QuestCompleted on, Hard_Worker is reported again on every increment.
                    if(_events[type]>=60)
                    {
                        AchievementManager.Instance.ReportAchievement(Achievements.Hard_Worker);
                    }
                }
            }
            else
            {
                // The first increment creates the entry at 1, skipping the QuestCompleted check
                // above.
                _events[type] = 1;
            }
        }

        public static void Clear()
        {
            _events.Clear();
        }



    }
}
