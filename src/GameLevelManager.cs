using System;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Changes levels behind a fade out, optionally saving the day that has just been finished.
/// </summary>
public static class GameLevelManager
{
    /// <summary>
    /// Once the screen has faded out: beforeLoad runs, then with saveGame the current state is kept
    /// as a finished day and written, then the level loads. The new level fades in as it loads.
    /// </summary>
    public static void LoadLevel(string level, bool saveGame = false, Action beforeLoad = null)
    {
        ScreenFade.FadeOut(() =>
        {
            if (beforeLoad != null)
            {
                beforeLoad();
            }

            if (saveGame)
            {
                SaveGame();
            }

            SceneManager.LoadScene(level);
        });
    }

    /// <summary>
    /// 0 continues from the last finished day, -1 starts over from the first day keeping the save,
    /// and any other number continues from that finished day. The day screen then moves the state
    /// on to the following day.
    /// </summary>
    public static void LoadDay(int day)
    {
        LoadLevel("DayStart", false, () =>
        {
            if (day == -1)
            {
                GameManager.State = new GameState();
                return;
            }

            GameState finishedDay = day == 0 ? GameManager.GameSave.LastDay : GameManager.GameSave.FinishedDays.Find(d => d.Day == day);
            GameState state = finishedDay.GetDeepCopy();
            // The rebuild links to GameManager.State's people, so the loaded state is made current first.
            GameManager.State = state;
            state.OnDeserialization();
        });
    }

    /// <summary>
    /// Days from the current one on are dropped first, so replaying from an older day replaces the
    /// days that followed it.
    /// </summary>
    private static void SaveGame()
    {
        GameState state = GameManager.State;
        GameSave save = GameManager.GameSave;

        save.FinishedDays.RemoveAll(d => d.Day >= state.Day);
        save.FinishedDays.Add(state.GetDeepCopy());
        save.Save();
    }
}
