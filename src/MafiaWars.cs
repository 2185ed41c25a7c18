/*
 * Tracks the points race between the old and new mafia families over a fixed run of days, and on
 * the last day decides whether the new family takes over. Mafia reads NewMafiaWon through
 * IsNewMafia and reads the lagging-days counter in InitializeNewDay, while EndTheDay scores each
 * day and, on a new-family win, resets the mafia's loyalty.
 */
using System;
using UnityEngine;

[Serializable]
public class MafiaWars
{
    public MafiaWars()
    {
    }

    public bool IsStartOfMafiaWars { get { return (GameParametersDatabase.Instance.MafiaWarsStartDay == GameManager.State.Day); } }

    public bool SupportingNewMafia { get; set; }

    public int OldMafiaPoints { get; set; }

    public int NewMafiaPoints { get; set; }

    public bool NewMafiaWon { get; set; }

    public bool WarsOngoing
    {
        // Inclusive range: with start day 10 and duration 5, the wars run on days 10 to 14.
        get { return GameManager.State.Day >= GameParametersDatabase.Instance.MafiaWarsStartDay && GameManager.State.Day <= LastDayOfWars; }
    }

    public int ConsecutiveDaysLowerPointsForOldMafia { get; set; }

    public bool IsLastDayOfWars { get { return (LastDayOfWars == GameManager.State.Day); } }

    public void OnAssignmentDone(bool newMafia)
    {
        if (newMafia)
        {
            // new mafia added a point
            NewMafiaPoints++;
        }
        else
        {
            // old mafia added a point
            OldMafiaPoints++;
        }
    }

    public void StartTheDay()
    {
        if (IsStartOfMafiaWars)
        {
            // Queued into the day-start sequence, with its callback passed on to the window.
            DayManager.Instance.DoActionWhenStartingDay((callback) =>
            {
                string title = TextDatabase.GetLocalizedText("MafiaWarsBeginTitle");
                string text = TextDatabase.GetLocalizedText("MafiaWarsBeginMessage");
                BaseWindowSingleton<GenericMessageWindow>.Instance.Show(title, null, text, "Messages/MafiaWars/MafiaWarsBegin", null, false, callback);
            });
        }
    }

    public void EndTheDay()
    {
        if (!WarsOngoing)
            return;

        if (!SupportingNewMafia)
        {
            // When not supported, the new family gains 0, 1 or 2 free points a day, since the
            // integer Range excludes 3.
            NewMafiaPoints += UnityEngine.Random.Range(0, 3);
        }

        if (OldMafiaPoints < NewMafiaPoints)
        {
            ++ConsecutiveDaysLowerPointsForOldMafia;
        }
        else
            ConsecutiveDaysLowerPointsForOldMafia = 0;

        if (IsLastDayOfWars)
        {
            // Winning needs both the minimum points and a strict lead; a tie keeps the old family
            // in charge.
            if (NewMafiaPoints >= GameParametersDatabase.Instance.NewMafiaWinMinPoints && NewMafiaPoints > OldMafiaPoints)
            {
                NewMafiaWon = true;

                // Assigned through the Loyalty setter, so its freeze and clamp rules still apply.
                if (SupportingNewMafia)
                    GameManager.State.Mafia.Loyalty = GameParametersDatabase.Instance.InitialNewMafiaLoyaltyIfSupported;
                else
                    GameManager.State.Mafia.Loyalty = GameParametersDatabase.Instance.InitialNewMafiaLoyaltyIfNotSupported;
            }
        }
    }

    private int LastDayOfWars
    {
        get
        {
            return GameParametersDatabase.Instance.MafiaWarsStartDay + GameParametersDatabase.Instance.MafiaWarsDuration - 1;
        }
    }
}
