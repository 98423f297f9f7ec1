namespace Quest
{
    /// <summary>
    /// Events of a quest level counted by EventTracker and read for the quest's stars.
    /// </summary>
    public enum EventType
    {
        EnemiesInLevel,
        EnemiesKilled,
        EnemiesFled,
        CharacterDeaths,
        ItemsUsed,
        PotionsUsed,
        QuestCompleted
    }
}
