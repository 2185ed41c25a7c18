using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Unlocks the player's achievements. Each one is unlocked once per run and reported in the log;
/// this build has no platform service to pass them on to.
/// </summary>
public static class AchievementsManager
{
    private static readonly HashSet<Achievements> unlocked = new HashSet<Achievements>();

    public static void UnlockAchievement(Achievements achievement)
    {
        if (!unlocked.Add(achievement))
        {
            return;
        }

        Debug.Log("Achievement unlocked: " + achievement);
    }
}
