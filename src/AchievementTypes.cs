/// <summary>
/// Kind of an achievement in AchievementManager.AchievementsInfo; no kind is named by the game yet.
/// </summary>
public enum AchievementTypes
{
}
