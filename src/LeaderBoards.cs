/// <summary>
/// Leaderboards for AchievementManager.ReportScore, whose ID is the value's name; no leaderboard
/// is named by the game yet.
/// </summary>
public enum LeaderBoards
{
}
