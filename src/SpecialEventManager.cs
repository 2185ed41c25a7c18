/*
 * Runs the special events of each game day: scheduled court hearings, a daily order that becomes a
 * riot on the map, and an officer who was blamed at a hearing. InitializeNewDay must run before
 * StartTheDay. It takes today's hearing out of the schedule and resets the per-day state.
 * StartTheDay then posts messages and sets up today's event, unless a hearing or a press
 * conference fills the day. Update drives the active riot each frame.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Xml.Serialization;

[System.Serializable]
public class SpecialEventManager
{
    /// <summary>
    /// XmlSerializer writes only public read/write properties, so this field and the next are not
    /// saved and are null after loading a game.
    /// </summary>
    Riot riot = null;
    /// <summary>
    /// Set only when the previous day's hearing ended with OfficerBlamed; StartTheDay uses it to
    /// post the investigation message.
    /// </summary>
    Employee officerUnderInvestigation = null;

    public SpecialEventManager()
    {
        ScheduledHearings = new List<SpecialEvent>();
    }

    [XmlIgnore]
    public SpecialEvent TodayEvent { get; private set; }
    public List<SpecialEvent> ScheduledHearings { get; set; }
    public SpecialEvent Hearing { get; set; }
    public bool HasHearing { get { return Hearing != null; } }
    /// <summary>
    /// True as soon as any scheduled hearing still has an unthreatened prosecutor, and false for an
    /// empty schedule.
    /// </summary>
    public bool CanThreatenProsecutor
    {
        get
        {
            foreach (var se in ScheduledHearings)
            {
                if (!se.ProsecutorIsThreatened)
                    return true;
            }
            return false;
        }
    }

    public bool OfficerBlamed { get; set; }

    /// <summary>
    /// Today's riot once its order is taken, else null.
    /// </summary>
    public Riot Riot { get { return riot; } }

    /// <summary>
    /// Must be called after XML loading so that each restored hearing, and today's hearing if any,
    /// can rebuild what was not serialized.
    /// </summary>
    public void OnDeserialization()
    {
        foreach (var hearing in ScheduledHearings)
        {
            hearing.OnDeserialization();
        }
        if (Hearing != null)
        {
            Hearing.OnDeserialization();
        }
    }

    public void InitializeNewDay()
    {
        // On a press conference day all special event state, including yesterday's hearing and
        // blame, is left untouched.
        if (GameManager.State.PressConference.HasPressConference)
            return;

        officerUnderInvestigation = null;
        // Yesterday's blame has to be read before Hearing and OfficerBlamed are cleared just
        // below.
        if (Hearing != null)
        {
            if (OfficerBlamed)
            {
                officerUnderInvestigation = Hearing.OfficerToBlame;
            }
        }
        Hearing = null;
        TodayEvent = null;
        riot = null;
        OfficerBlamed = false;

        // Only the first hearing that falls on today is taken, even if several share the day.
        foreach(var se in ScheduledHearings)
        {
            if(se.HearingDay == GameManager.State.Day)
            {
                Hearing = se;
                se.CrossOutBacklogMessage();
                break;
            }
        }
        // The hearing is removed after the loop, because removing it inside the foreach would
        // invalidate the enumerator.
        if(Hearing != null)
        {
            ScheduledHearings.Remove(Hearing);
        }
    }

    /// <summary>
    /// On a hearing day or a press conference day, no messages are posted and no order or riot is
    /// created.
    /// </summary>
    public void StartTheDay()
    {
        if (Hearing != null)
            return;

        if (GameManager.State.PressConference.HasPressConference)
            return;

        if (officerUnderInvestigation != null)
        {
            var sender = TextDatabase.GetLocalizedText("ProsecutorOffice");
            MessageList.Instance.AddNewMessage(TextDatabase.GetLocalizedText("SpecialEventOfficerUnderInvestigationMessageTitle"), sender, () =>
            {
                BaseWindowSingleton<EmployeeUnderInvestigationWindow>.Instance.Show(officerUnderInvestigation);
            });
        }

        foreach (var hearing in ScheduledHearings)
        {

            ShowWarning(hearing);
        }

        InitializeTodayEvent();
    }

    void ShowWarning(SpecialEvent hearing)
    {
        // DaysToHearing is not checked for a lower bound, so 3, 2, 1, 0 or a negative count all
        // post a reminder each day.
        if(hearing.DaysToHearing <= 3)
        {
            var sender = TextDatabase.GetLocalizedText("ProsecutorOffice");
            MessageList.Instance.AddNewMessage(hearing.Title, sender, () =>
            {
                var body = TextDatabase.GetLocalizedText("SpecialEventHearingReminderMessage");
                body += "\n\n<b>" + string.Format(TextDatabase.GetLocalizedText("SpecialEventHearingReminderDate"), hearing.HearingDate.ToString("MMM d"),hearing.DaysToHearing) + "</b>";
                BaseWindowSingleton<GenericMessageWindow>.Instance.Show(hearing.Title, sender, body, "Messages/SpecialEvents/HearingReminder", "Sounds/Court Order");
            });
        }
    }

    /// <summary>
    /// Queues a start-of-day step that shows the order. The riot is created only when the window's
    /// callback runs, and callback() is what lets the day go on. The backlog entry is marked
    /// InProgress at once, then Success or Fail when the riot reports done.
    /// </summary>
    void InitializeTodayEvent()
    {
        var today = SpecialEventDatabase.Instance.GetTodayEvent(GameManager.State.Day);
        if (today == null)
            return;

        TodayEvent = new SpecialEvent();
        TodayEvent.Initialize(today);

        DayManager.Instance.DoActionWhenStartingDay(new System.Action<System.Action>((callback) =>
        {

            var eventTitle = TextDatabase.GetLocalizedText(today.Id + "_TITLE");
            var orderText = TextDatabase.GetLocalizedText(today.Id + "_ORDER");

            int backlogId = 0;
            // The lambdas capture the variable backlogId itself, not its value, so they read the
            // id that Show returns even though the variable starts at 0.
            backlogId = BaseWindowSingleton<GenericMessageWindow>.Instance.Show(eventTitle, TextDatabase.GetLocalizedText("SpecialEventOrderFrom"), orderText, "Messages/SpecialEvents/NewOrder", null, true, () =>
            {
                riot = new Riot(today, TodayEvent, (done) =>
                {
                    GameManager.State.Backlog.SetMessageProgress(backlogId, done ? BacklogItemProgress.Success : BacklogItemProgress.Fail);
                });

                Map.AddNewRiotPin(riot);
                callback();
            });

            GameManager.State.Backlog.SetMessageProgress(backlogId, BacklogItemProgress.InProgress);
        }));
    }

    /// <summary>
    /// Needs a non-null Hearing. tl is added to team loyalty as it is, so a negative value lowers
    /// it. The next InitializeNewDay picks up the blamed officer.
    /// </summary>
    public void BlameOfficer(int tl)
    {
        GameManager.State.Employees.TeamLoyalty += tl;
        Hearing.OfficerToBlame.IsUnderInvestigation = true;
        OfficerBlamed = true;
    }


    public void Update(float deltaTime)
    {
        // The riot is paused for the whole of a hearing day.
        if (Hearing != null)
            return;

        if (riot != null)
        {
            riot.Update(deltaTime);
        }
    }

    /// <summary>
    /// Adds TodayEvent as it is; its hearing day is taken from the event itself.
    /// </summary>
    public void ScheduleHearing()
    {
        ScheduledHearings.Add(TodayEvent);
    }

    public void ThreatenProsecutor()
    {
        foreach (var se in ScheduledHearings)
        {
            if (!se.ProsecutorIsThreatened)
                se.ThreatenProsecutor();
        }
    }

    /// <summary>
    /// Records the totem and charges the price before the special case for the configured event id
    /// is checked.
    /// </summary>
    public void BuyTotem(TotemTypes totem, int price)
    {
        TodayEvent.BoughtTotem = totem;

        GameManager.State.Jack.Spend(price);
        if(TodayEvent.Id == GameParametersDatabase.Instance.LGBTEventId && totem == TotemTypes.BlameMafia)
        {
            GameManager.State.Employees.OnBoughtTotemAgainstChurch();
        }
    }
}
