using System;

namespace Quest
{
    /// <summary>
    /// Progress of one quest as flags, stored as an int in PlayerPrefs: unlocked, and the three
    /// stars earned.
    /// </summary>
    [Flags]
    public enum QuestProgress
    {
        None = 0,
        Unlocked = 1,
        Star0 = 2,
        Star1 = 4,
        Star2 = 8
    }
}
