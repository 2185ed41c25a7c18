/*
 * Runs the city hall inspection cycle from StartTheDay and EndTheDay. Each day that loyalty is
 * below the penalty threshold adds to a streak. The streak shows a penalty message until it
 * reaches the required length, and then an inspection starts. During an inspection, InspectionDay
 * counts up from 1. Cops are picked for questioning on day 1 and day 4 and released at the end of
 * days 3 and 5. Day 7 brings a money penalty and a scheduled message that ends the inspection. The
 * id list and the employee list for questioned cops are changed together, and OnDeserialization
 * rebuilds the employee list from the ids.
 */
using System.Collections.Generic;
using UnityEngine;

public class Inspection
{
    /// <summary>
    /// This counts consecutive day starts with loyalty below the threshold. It resets to 0 when
    /// loyalty recovers or when an inspection starts.
    /// </summary>
    public int DaysInBadRelations { get; set; }

    public bool IsInspecting { get; set; }

    /// <summary>
    /// This is set to 1 when an inspection starts and goes up by one at every later day start while
    /// IsInspecting is true.
    /// </summary>
    public int InspectionDay { get; set; }

    public List<string> CopsForQuestioningIds { get; set; }

    /// <summary>
    /// This list is not restored directly. OnDeserialization refills it by looking up each id in
    /// CopsForQuestioningIds.
    /// </summary>
    private List<Employee> copsForQuestioning = new List<Employee>();

    public Inspection()
    {
        CopsForQuestioningIds = new List<string>();
    }

    public void OnDeserialization()
    {
        foreach (var id in CopsForQuestioningIds) 
        {
            var cop = GameManager.State.Employees[id];
            // An id that no longer resolves to an employee is skipped, so this list can end up
            // shorter than the id list.
            if (cop != null)
            {
                copsForQuestioning.Add(cop);
            }
        }
    }

    public void StartTheDay()
    {
        var cityHall = GameManager.State.CityHall;
        if (!IsInspecting)
        {
            if (cityHall.Loyalty < GameParametersDatabase.Instance.CHLThresholdForPenalties)
            {
                // With CHBadRelationDaysForInspection at 3, the first two bad days each show the
                // penalty message. The third bad day starts the inspection and shows no penalty
                // message.
                DaysInBadRelations++;
                if (DaysInBadRelations < GameParametersDatabase.Instance.CHBadRelationDaysForInspection)
                {
                    ShowCityHallPenaltyMessage();
                }
                else
                {
                    StartInspection();
                }
            }
            else
            {
                DaysInBadRelations = 0;
            }
        }
        else
        {
            UpdateInspection();
        }
    }

    public void EndTheDay()
    {
        // Cops picked on day 1 are released at the end of day 3, and cops picked on day 4 are
        // released at the end of day 5. Both lists are cleared so the next round starts empty.
        if (IsInspecting && (InspectionDay == 3 || InspectionDay == 5))
        {
            foreach (var cop in copsForQuestioning)
            {
                cop.IsBeingQuestionedForInspection = false;
            }
            copsForQuestioning.Clear();
            CopsForQuestioningIds.Clear();
        }
    }

    private void StartInspection()
    {
        IsInspecting = true;
        InspectionDay = 1;
        // The streak resets here, so once the inspection ends, the count toward the next
        // inspection starts from zero.
        DaysInBadRelations = 0;

        var title = TextDatabase.GetLocalizedText("InspectorsArrivedTitle");
        var subject = TextDatabase.GetLocalizedText("Inspection");
        var body = TextDatabase.GetLocalizedText("InspectorsArrivedMessage");
        var image = "Messages/Inspection/Arrived";

        MessageList.Instance.AddNewMessage(subject, title,  () =>
        {
            BaseWindowSingleton<GenericMessageWindow>.Instance.Show(subject, null, body, image);
        });

        ScheduleCopsForQuestioning();
    }

    private void UpdateInspection()
    {
        if (!IsInspecting)
        {
            return;
        }

        InspectionDay ++;

        // Day 4 runs the second questioning round. Day 7 applies the penalty and schedules the
        // message that ends the inspection.
        if (InspectionDay == 4)
        {
            ScheduleCopsForQuestioning();
        }

        if (InspectionDay == 7)
        {
            ShowInspectionPenaltyMessage();
            ScheduleGoingAwayMessage();
        }
    }

    /// <summary>
    /// Up to three eligible cops of the current shift, fewer when fewer are left after filtering.
    /// </summary>
    private void GetCopsForQuestioning()
    {
        var cops = GameManager.State.Employees.CurrentShift.Randomize();
        // The list is filtered in place, and the loop then takes at most its first three entries.
        // With only two eligible cops, two are questioned.
        cops.RemoveAll(cop => cop.IsDead || cop.IsFired || cop.IsUnderInvestigation);
        for (int i = 0; i < Mathf.Min(3, cops.Count); i++)
        {
            var cop = cops[i];
            cop.IsBeingQuestionedForInspection = true;
            cop.Stay();
            copsForQuestioning.Add(cop);
            // Each id is added together with its employee, so that both lists describe the same
            // cops.
            CopsForQuestioningIds.Add(cop.Id);
        }

    }

    private void ShowCityHallPenaltyMessage()
    {
        DayManager.Instance.DoActionWhenStartingDay(callback => 
            {
                var title = TextDatabase.GetLocalizedText("CityHallPenaltyTitle");
                var message = TextDatabase.GetLocalizedText("CityHallPenaltyMessage");
                var subtitle = TextDatabase.GetLocalizedText("CityHallRequestResultMessageText");
                var image = "Messages/SpecialEvents/MayorDisappointed";
                BaseWindowSingleton<GenericMessageWindow>.Instance.Show(title, subtitle, message, image, "Sounds/Phone Ring", false, () => 
                {  
                    // The day-start callback is passed on to the slot penalty window instead of
                    // being invoked here.
                    BaseWindowSingleton<EmployeeSlotPenaltyWindow>.Instance.Show(callback);
                });
            }
        );
    }

    private void ScheduleCopsForQuestioning()
    {
        var title = TextDatabase.GetLocalizedText("InspectionQuestioningCopsTitle");
        var subject = TextDatabase.GetLocalizedText("Inspection");
        // The cops are chosen by the second callback, not at scheduling time. The delay is 15
        // minus DayStartHour, which is 7 when the day starts at hour 8.
        MessageList.Instance.ScheduleNewMessage(subject, title, ShowMessageForQuestioning, () => GetCopsForQuestioning(), 15 - GameManager.State.DayStartHour);
    }

    private void ShowMessageForQuestioning()
    {
        var subject = TextDatabase.GetLocalizedText("Inspection");
        var message = TextDatabase.GetLocalizedText("InspectionQuestioningCopsMessage");
        var image = "Messages/Inspection/Questioning";
        BaseWindowSingleton<GenericMessageWindow>.Instance.Show(subject, null, message, CopsForQuestioningIds, image);
    }

    private void ShowInspectionPenaltyMessage()
    {
        var title = TextDatabase.GetLocalizedText("InspectionPenaltyTitle");
        var subject = TextDatabase.GetLocalizedText("Inspection");
        // The configured percentage is negated only for the displayed text.
        var message = string.Format(TextDatabase.GetLocalizedText("InspectionPenaltyMessage"), - GameParametersDatabase.Instance.CHInspectionMoneyPenaltyPercentage);
        var image = "Messages/Inspection/Penalty";
        MessageList.Instance.AddNewMessage(subject, title, () =>
        {
            BaseWindowSingleton<GenericMessageWindow>.Instance.Show(subject, null, message, image, null, false, () => 
            {
                var jack = GameManager.State.Jack;
                // The change is applied in the window's callback, not when the message is added.
                // With Money 1000 and a percentage of -20, RoundToInt(-200) gives 800.
                jack.Money += Mathf.RoundToInt(jack.Money * (GameParametersDatabase.Instance.CHInspectionMoneyPenaltyPercentage / 100f));
            });
        });
    }

    private void ScheduleGoingAwayMessage()
    {
        var title = TextDatabase.GetLocalizedText("InspectionGoingAwayTitle");
        var subject = TextDatabase.GetLocalizedText("Inspection");
        var message = TextDatabase.GetLocalizedText("InspectionGoingAwayMessage");
        var image = "Messages/Inspection/GoingAway";
        MessageList.Instance.ScheduleNewMessage(subject, title, () =>
        {
            BaseWindowSingleton<GenericMessageWindow>.Instance.Show(subject, null, message, image);
        },
        () =>
        {
            // The inspection ends only when this scheduled action runs. Until then,
            // UpdateInspection keeps increasing InspectionDay.
            IsInspecting = false;
        },
        15 - GameManager.State.DayStartHour);
    }
}
