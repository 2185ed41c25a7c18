/*
 * Serializable state for the labour union storyline, advanced once per day through StartTheDay. It
 * offers the trigger mission until the union is unlocked or the offer window passes, and then
 * schedules daily union missions. It walks a filed complaint through its message, hearing and
 * interrogation steps, and schedules a Saturday poker invitation. Other code records illegal
 * activity, buys services and hires snitches through the public methods.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class LabourUnion
{
    public bool IsAvailable { get; set; }
    public bool RefusedQuest { get; set; }

    public bool PoliticalViewServiceBought { get; set; }
    public bool NoMunicipalServiceBought { get; set; }
    public bool FireIllegallyServiceBought { get; set; }



    /// <summary>
    /// The complaint fields below stay together from FileAComplaint until ClearComplaints resets
    /// them all. InterrogationDay is always four days after ComplaintDay.
    /// </summary>
    public bool FiledAComplaint { get; set; }
    public bool IsComplaintSerious { get; set; }
    public int ComplaintDay { get; set; }
    public int ComplaintStep { get; set; } // 0: None, 1: First Message, 2: Hearing Scheduled.
    /// <summary>
    /// The hearing counts as scheduled only once ProcessComplaints has advanced to step 2, which is
    /// also when the witnesses are chosen.
    /// </summary>
    public bool IsInterrogationScheduled
    {
        get
        {
            return ComplaintStep == 2;
        }
    }
    public int InterrogationDay { get; set; }
    public int HearingMessageBacklogId { get; set; }

    public bool KnowTheNames { get; set; }
    public List<string> WitnessIds { get; set; }

    public int LastIllegalActivityDay { get; set; }

    public bool HadRecentIllegalActivity
    {
        get
        {
            // Zero means no activity was ever reported. For example, on day 20 a last activity on
            // day 6 counts (6 > 5) but day 5 does not, so the window covers the current day and
            // the 14 days before it.
            return LastIllegalActivityDay > 0 && LastIllegalActivityDay > GameManager.State.Day - 15;
        }
    }

    public bool ProsecutorsThreatened { get; set; }
    public bool CanThreatenProsecutor
    {
        get
        {
            return FiledAComplaint && IsInterrogationScheduled && !ProsecutorsThreatened;
        }
    }

    public bool SilenceBought { get; set; }

    public bool IsPokerNight { get; set; }
    public int PokerLimit { get; set; }

    public LabourUnion()
    {
        WitnessIds = new List<string>();
    }

    public void StartTheDay()
    {
        ProcessMissions();
        ProcessComplaints();
        CheckForPoker();
    }

    public void ReportIllegalActivity()
    {
        LastIllegalActivityDay = GameManager.State.Day;
    }

    public void FileAComplaint(bool isSerious)
    {
        // Clearing first drops any earlier complaint, its witnesses and any protections bought for
        // it, so only one complaint is tracked at a time.
        ClearComplaints();
        FiledAComplaint = true;
        IsComplaintSerious = isSerious;
        ComplaintDay = GameManager.State.Day;
        // Example: a complaint filed on day 10 gets its first message from day 11, the hearing
        // notice and witnesses from day 12, and the interrogation on day 14.
        InterrogationDay = ComplaintDay + 4;

        if (IsAvailable)
        {
            // With the union unlocked, the player can buy off the complaint when the next day
            // starts. The callback is invoked after either choice, which hands control back to
            // DayManager.
            DayManager.Instance.DoActionWhenStartingDay(callback =>
                {
                    string title = TextDatabase.GetLocalizedText("UnionComplaintTitle");
                    string from = TextDatabase.GetLocalizedText("LabourUnionChiefName");
                    string message = TextDatabase.GetLocalizedText("BlockComplaintMessage");

                    BaseWindowSingleton<ConfirmationWithImageWindow>.Instance.Show(title, from, message, "LabourUnion/Block Complaint", GameParametersDatabase.Instance.BlockComplaintPrice, result =>
                    {
                        if (result)
                        {
                            GameManager.State.Jack.Spend(GameParametersDatabase.Instance.BlockComplaintPrice);
                            ClearComplaints();
                        }
                        else
                        {
                            ShowComplaintMessage();
                        }

                        callback();
                    });
                });
        }
        else
        {
            ShowComplaintMessage();
        }
    }

    public void ThreatenProsecutor()
    {
        ProsecutorsThreatened = true;
    }

    public void BuyWitnessSilence()
    {
        SilenceBought = true;
    }

    public bool ShouldGoToInterrogation(Employee employee)
    {
        return IsInterrogationScheduled && InterrogationDay == GameManager.State.Day && WitnessIds.Contains(employee.Id);
    }
   
    /// <summary>
    /// Every service first needs Jack to afford its price. On top of that, PoliticalViews requires
    /// the political struggle state, the one-off services require not having been bought yet, and
    /// HireSnitch defers to the snitch manager.
    /// </summary>
    public bool CanBuySerive(LabourUnionServices service)
    {
        if (GameManager.State.Jack.Money < service.GetPrice())
        {
            return false;
        }

        switch (service)
        {
            case LabourUnionServices.PoliticalViews:
                return !PoliticalViewServiceBought && GameManager.State.PoliticalStruggle;

            case LabourUnionServices.NoMunicipal:
                return !NoMunicipalServiceBought;

            case LabourUnionServices.FireIllegally:
                return !FireIllegallyServiceBought;

            case LabourUnionServices.HireSnitch:
                return GameManager.State.Employees.Snitch.CanHireNewSnitch;

            default:
                throw new ApplicationException("Invalid service: " + service);
        }
    }

    /// <summary>
    /// This covers the three one-off services. A snitch is hired through HireAsSnitch instead,
    /// because that needs an employee.
    /// </summary>
    public void BuyService(LabourUnionServices service)
    {
        GameManager.State.Jack.Spend(service.GetPrice());

        switch (service)
        {
            case LabourUnionServices.PoliticalViews:
                PoliticalViewServiceBought = true;
                break;

            case LabourUnionServices.NoMunicipal:
                NoMunicipalServiceBought = true;
                break;

            case LabourUnionServices.FireIllegally:
                FireIllegallyServiceBought = true;
                break;

            default:
                throw new ApplicationException("Invalid service: " + service);
        }
    }

    public void HireAsSnitch(Employee employee)
    {
        GameManager.State.Jack.Spend(LabourUnionServices.HireSnitch.GetPrice());
        GameManager.State.Employees.Snitch.HireAsSnitch(employee);
    }

    /// <summary>
    /// Every complaint field is reset here, including the threat and silence purchases, so none of
    /// them carries over to a later complaint. HearingMessageBacklogId is left alone, because
    /// DoInterrogation still reads it after clearing.
    /// </summary>
    public void ClearComplaints()
    {
        FiledAComplaint = false;
        IsComplaintSerious = false;
        ComplaintDay = 0;
        InterrogationDay = 0;
        WitnessIds.Clear();
        KnowTheNames = false;
        ComplaintStep = 0;
        ProsecutorsThreatened = false;
        SilenceBought = false;
    }

    void ProcessMissions()
    {
        // Nothing happens before the configured trigger start day, and nothing ever happens again
        // once the quest has been refused.
        if (RefusedQuest || GameManager.State.Day < GameParametersDatabase.Instance.LabourUnionTriggerDayStart)
        {
            return;
        }

        if (!IsAvailable && !RefusedQuest)
        {
            // Past the trigger end day without the union unlocked, the quest is marked as refused
            // for good. Before that day, a new trigger mission from the first database item is
            // added every day until officers reach one.
            if (GameManager.State.Day > GameParametersDatabase.Instance.LabourUnionTriggerDayEnd)
            {
                RefusedQuest = true;
            }
            else
            {
                LabourUnionMission mission = new LabourUnionMission(LabourUnionDatabase.Instance.Items[0], true);
                DayManager.Instance.AddAssignmentInstanly(mission);
                DispatchWindowSingletone<LabourUnionMissionDispatchWindow>.PreloadWindow();
            }

            return;
        }

        if (IsAvailable)
        {
            // Regular missions come from the database for the current day and hour, and they are
            // scheduled rather than added immediately. The dispatch window is preloaded only when
            // there is at least one mission.
            List<LabourUnionData> missions = LabourUnionDatabase.Instance.GetItemsForDay(GameManager.State.Day, GameManager.State.TimeOfDay.Hour);

            foreach (LabourUnionData data in missions) 
            {
                LabourUnionMission mission = new LabourUnionMission(data, false);
                DayManager.Instance.ScheduleAssignment(mission);
            }

            if (missions.Count > 0)
            {
                DispatchWindowSingletone<LabourUnionMissionDispatchWindow>.PreloadWindow();
            }
        }
    }

    void ShowComplaintMessage()
    {
        string title = TextDatabase.GetLocalizedText("UnionComplaintTitle");
        string from = TextDatabase.GetLocalizedText("LabourUnion");

        MessageList.Instance.AddNewMessage(title, from, () =>
            {
                BaseWindowSingleton<GenericMessageWindow>.Instance.Show(title, from, TextDatabase.GetLocalizedText("UnionComplaintMessage1"), "Messages/UnionComplaint1");
            });
    }

    void ProcessComplaints()
    {
        if (!FiledAComplaint)
        {
            return;
        }

        string title = TextDatabase.GetLocalizedText("UnionComplaintTitle");

        // These checks are separate ifs run in order. If days were skipped, more than one step can
        // advance in a single call, and each step's message is still queued once because
        // ComplaintStep moves past it.
        if (ComplaintStep == 0 && GameManager.State.Day >= ComplaintDay + 1)
        {
            ComplaintStep = 1;
            string from = TextDatabase.GetLocalizedText("LabourUnion");

            MessageList.Instance.AddNewMessage(title, from, () =>
            {
                BaseWindowSingleton<GenericMessageWindow>.Instance.Show(TextDatabase.GetLocalizedText("UnionComplaintTitle"), from, TextDatabase.GetLocalizedText("UnionComplaintMessage2"), "Messages/UnionComplaint2");
            });
        }

        if (ComplaintStep == 1 && GameManager.State.Day >= ComplaintDay + 2)
        {
            ComplaintStep = 2;

            SelectWitnesses();

            string from = TextDatabase.GetLocalizedText("ProsecutorOffice");
            string message = string.Format(TextDatabase.GetLocalizedText("UnionComplaintMessage3"), GetInterrogationDate());

            if (GameManager.State.Employees.Snitch.HaveSnitch)
            {
                message += "\n\n" + GetSnitchMessage();
            }

            MessageList.Instance.AddNewMessage(title, from, () =>
                {
                    // The backlog id returned by the window is stored so that DoInterrogation can
                    // later mark the hearing as a success or a failure.
                    HearingMessageBacklogId = BaseWindowSingleton<GenericMessageWindow>.Instance.Show(TextDatabase.GetLocalizedText("UnionComplaintTitle"), from, message, "Messages/SpecialEvents/HearingReminder", "Sounds/Court Order", true);
                    GameManager.State.Backlog.SetMessageProgress(HearingMessageBacklogId, BacklogItemProgress.InProgress);
                });
        }

        if (ComplaintStep == 2 && GameManager.State.Day >= InterrogationDay)
        {
            DoInterrogation();
        }
    }

    void DoInterrogation()
    {
        // Any one of three protections is enough: a threatened prosecutor, bought silence, or both
        // witnesses dead.
        if (ProsecutorsThreatened || SilenceBought || GotRidOfWitnesses())
        {
            GameManager.State.Backlog.SetMessageProgress(HearingMessageBacklogId, BacklogItemProgress.Success);
            ClearComplaints();
        }
        else
        {
            // On the interrogation day itself, the failure message is delayed by 15 hours. When
            // this runs on a later day, it is scheduled with no delay.
            float extraHours = 0f;
            if (GameManager.State.Day == InterrogationDay)
            {
                extraHours = 15f;
            }

            // Clearing here ends the complaint at once. The scheduled message's action then marks
            // the saved backlog id as failed and gives Jack a warning.
            ClearComplaints();

            MessageList.Instance.ScheduleNewMessage(TextDatabase.GetLocalizedText("UnionComplaintTitle"), TextDatabase.GetLocalizedText("ProsecutorOffice"), () =>
            {
                GameManager.State.Backlog.SetMessageProgress(HearingMessageBacklogId, BacklogItemProgress.Fail);
                GameManager.State.Jack.GiveWarning();
            }, null, extraHours);
        }
    }

    bool GotRidOfWitnesses()
    {
        Employee witness1 = GameManager.State.Employees[WitnessIds[0]];
        Employee witness2 = GameManager.State.Employees[WitnessIds[1]];

        return witness1.IsDead && witness2.IsDead;
    }

    string GetInterrogationDate()
    {
        // Day 1 is the starting date, so the offset is InterrogationDay - 1. The result is
        // formatted as abbreviated month and day for the message placeholder.
        DateTime date = GameParametersDatabase.Instance.StartingDate.AddDays(InterrogationDay - 1);
        return date.ToString("MMM d"); // UnionComplaintMessage3
    }

    /// <summary>
    /// Snitches, dead and fired employees are skipped. The highest by CompareTo becomes first. A
    /// displaced first, or any lower employee, becomes second when second is empty, or otherwise
    /// with chance 2 in Count, since Range(0, Count) yields 0..Count-1 and only 0 and 1 pass. With
    /// 10 employees, that chance is 20%.
    /// </summary>
    void SelectWitnesses()
    {
        Employee first = null;
        Employee second = null;

        for (int i = 0; i < GameManager.State.Employees.Count; i++)
        {
            Employee employee = GameManager.State.Employees[i];

            if (employee.IsSnitch || employee.IsDead || employee.IsFired)
            {
                continue;
            }

            if (first == null || employee.CompareTo(first) > 0)
            {
                if (first != null)
                {
                    if (second == null || UnityEngine.Random.Range(0, GameManager.State.Employees.Count) <= 1)
                    {
                        second = first;
                    }
                }

                first = employee;
            }
            else
            {
                if (second == null || UnityEngine.Random.Range(0, GameManager.State.Employees.Count) <= 1)
                {
                    second = employee;
                }
            }
        }

        WitnessIds.Add(first.Id);
        WitnessIds.Add(second.Id);

        KnowTheNames = GameManager.State.Employees.Snitch.HaveSnitch;
    }

    string GetSnitchMessage()
    {
        string message = "<#2d4aa4>" + TextDatabase.GetLocalizedText("UnionComplaintSnitchMessage") + "</color>";
        message += "[" + WitnessIds[0] + "]" + "[" + WitnessIds[1] + "]";
        return message;
    }

    void CheckForPoker()
    {
        IsPokerNight = false;
        if (!IsAvailable)
        {
            return;
        }

        // On Saturdays with the union unlocked, the invitation is queued 15 hours out and opens
        // the poker invitation window.
        if (GameManager.State.Date.DayOfWeek == DayOfWeek.Saturday)
        {
            string title = TextDatabase.GetLocalizedText("PokerMessageTitle");
            string from = TextDatabase.GetLocalizedText("LabourUnionChiefName");

            MessageList.Instance.ScheduleNewMessage(title, from, BaseWindowSingleton<PokerInvitationWindow>.Instance.Open, null, 15f);
        }
    }
}
