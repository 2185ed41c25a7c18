/// <summary>
/// Achievements unlocked through AchievementsManager.
/// </summary>
public enum Achievements
{
    WhaleboatOnWater,
    HarpoonedWhale,
    SinkingPequod
}
