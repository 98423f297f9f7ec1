namespace Quest
{
    /// <summary>
    /// What a quest gives on completion; QuestReward.NewFromType builds the matching reward.
    /// </summary>
    public enum QuestRewardType
    {
        Potion,
        Equipment,
        Gems
    }
}
