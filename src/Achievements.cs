/// <summary>
/// The game's achievements; AchievementManager maps each to its Play Games ID.
/// </summary>
public enum Achievements
{
    Hard_Worker,
    True_Warrior,
    True_Pacifist,
    Got_Light_Sword,
    Got_Light_Shield,
    Balanced_Player,
    Chapter_1_Completed,
    Chapter_2_Completed,
    Chapter_3_Completed,
    Chapter_4_Completed
}
