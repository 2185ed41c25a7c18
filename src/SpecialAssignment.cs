/*
 * A city hall assignment with a deadline, built from SpecialAssignmentData. Initialize records the
 * start day and prepares what its type needs: a random active cop, candidates to hire, the target
 * gang or a list of current detectives. OnDeserialization restores the data, the cop and the gang
 * from stored ids. IsDone checks a completion rule for each type and keeps a true result, and
 * IsFailed covers the types that can fail early. SetBacklogMessageId reflects the current state in
 * the backlog. ApplyLoyaltyChange settles the outcome, adding the reward or the penalty to city
 * hall loyalty.
 */
using System;
using System.Collections.Generic;
using SVGImporter;
using UnityEngine;

[Serializable]
public class SpecialAssignment
{
    /// <summary>
    /// This holds a cached completion result. Once it is true, IsDone stays true even if the
    /// condition later stops holding.
    /// </summary>
    private bool isDone;

    private SpecialAssignmentData data;

    private Employee cop;

    private Gang gang;


    public string Id { get; set; }

    public string Title
    {
        get { return TextDatabase.GetLocalizedText(Id + "_TITLE"); }
    }

    public string Message
    {
        get 
        { 
            var message = TextDatabase.GetLocalizedText(Id + "_MESSAGE");
            // DayStarted + Deadline - 1 is the last day before overdue, and day n falls on
            // StartingDate + n - 1 days; day 10 with deadline 3 gives StartingDate + 11 days.
            var date = GameParametersDatabase.Instance.StartingDate.AddDays(DayStarted + data.Deadline - 2).ToString("MMMM d");
            switch (data.Assignment)
            {
                case SpecialAssignmentTypes.TakeCareOfCop:

                    // Female cops use a separate text key, and the format arguments stay the same.
                    if (cop.Gender == GenderTypes.Female)
                    {
                        message = TextDatabase.GetLocalizedText(Id + "_MESSAGE_FEMALE");
                    }

                    // The cop's id is appended in brackets after the formatted text.
                    return string.Format(message, cop.FullName, date) + "[" + CopId + "]";
                case SpecialAssignmentTypes.HireAsianCops:
                    return string.Format(message, date);
                default:
                    return message;
            }
        }
    }

    public string Warning
    {
        get
        {
            return TextDatabase.GetLocalizedText(Id + "_WARNING");
        }
    }

    public SVGAsset VectorImage
    {
        get
        {
            return SpecialAssignmentDatabase.GetAssignmentVectorImage(data.Id);
        }
    }

    public int DayStarted { get; set; }


    public bool IsOverdue
    {
        get
        {
            // With DayStarted 10 and Deadline 3, the assignment is overdue from day 13 onward, and
            // IsOverdueSoon is true only on day 12.
            return GameManager.State.Day >= DayStarted + data.Deadline;
        }
    }

    public bool IsOverdueSoon
    {
        get
        {
            return GameManager.State.Day == DayStarted + data.Deadline - 1;
        }
    }

    public bool IsDone
    {
        get
        {
            if (isDone)
            {
                return isDone;
            }
            // A false result is not cached, so the condition is checked again on every read until
            // it first becomes true.
            isDone = HasMetDoneCondition();
            return isDone;
        }
    }

    public bool IsFailed
    {
        get
        {
            // Only TakeCareOfCop and EliminateRedMask can fail before the deadline. Other types
            // fail only through IsOverdue.
            switch (data.Assignment)
            {
                case SpecialAssignmentTypes.TakeCareOfCop:
                    return cop.IsFired || cop.IsDead || cop.IsUnderInvestigation;
                case SpecialAssignmentTypes.EliminateRedMask:
                    return gang.IsFailed;
                default:
                    return false;
            }
        }
    }

    public string CopId { get; set; }

    public List<string> DetectiveIds { get; set; }

    public int NumSentToAcademy { get; set; }

    public int BacklogMessageId { get; set; }

    public void Initialize(SpecialAssignmentData data)
    {
        Id = data.Id;
        this.data = data;
        DayStarted = GameManager.State.Day;
        if (data.Assignment == SpecialAssignmentTypes.TakeCareOfCop)
        {
            var cops = GameManager.State.Employees.Employees.FindAll(c => !c.IsFired && !c.IsUnderInvestigation && !c.IsDead);
            // The integer overload of Random.Range excludes the upper bound, so the index runs
            // from 0 to Count-1 among employees who are not fired, under investigation or dead.
            cop = cops[UnityEngine.Random.Range(0, cops.Count)];
            CopId = cop.Id;
        }

        switch (data.Assignment)
        {
            case SpecialAssignmentTypes.HireAsianCops:
                // Three matches the three Asian cops that HasMetDoneCondition requires.
                GameManager.State.Employees.Candidates.MakeCandidatesAvailable(e => e.Race == RaceGroups.Asian, 
                    e => e.Race == RaceGroups.Asian, 3);
                break;
            case SpecialAssignmentTypes.HireFemaleCops:
                GameManager.State.Employees.Candidates.MakeCandidatesAvailable(e => e.Gender == GenderTypes.Female, 
                    e => e.Gender == GenderTypes.Female, 3);
                break;
            case SpecialAssignmentTypes.EliminateRedMask:
                gang = GameManager.State.Gangs[GameParametersDatabase.Instance.SpecialAssignmentGangId];

                break;
            case SpecialAssignmentTypes.ReplaceDetectives:
                DetectiveIds = new List<string>();
                // This takes a snapshot of the detectives at the start. A dead detective is still
                // counted unless also declared dead.
                foreach (var detective in GameManager.State.Employees.Employees.FindAll(e => e.Type == ResourceTypes.Detective 
                    && !e.IsFired && !e.IsUnderInvestigation && !(e.IsDead && e.IsDeclaredDead)))
                {
                    DetectiveIds.Add(detective.Id);
                }
                break;
        }
    }

    public void OnDeserialization()
    {
        data = SpecialAssignmentDatabase.Instance[Id];
        // CopId is set only for TakeCareOfCop, so the cop stays null for other types.
        if (!string.IsNullOrEmpty(CopId))
        {
            cop = GameManager.State.Employees[CopId];
        }

        if (data.Assignment == SpecialAssignmentTypes.EliminateRedMask)
        {
            gang = GameManager.State.Gangs[GameParametersDatabase.Instance.SpecialAssignmentGangId];
        }
    }

    public void SetBacklogMessageId(int messageId)
    {
        BacklogMessageId = messageId;
        // Done is checked first, so a completed assignment shows success even if it is also
        // overdue.
        if (IsDone)
        {
            GameManager.State.Backlog.SetMessageProgress(BacklogMessageId, BacklogItemProgress.Success);
        }
        else if (IsFailed || IsOverdue)
        {
            GameManager.State.Backlog.SetMessageProgress(BacklogMessageId, BacklogItemProgress.Fail);
        }
        else
        {
            GameManager.State.Backlog.SetMessageProgress(BacklogMessageId, BacklogItemProgress.InProgress);
        }
    }

    public void OnSentToAcademy(Employee cop)
    {
        if (data.Assignment == SpecialAssignmentTypes.Academy)
        {
            NumSentToAcademy ++;
        }
    }

    private bool HasMetDoneCondition()
    {
        // For assignments that finish on their deadline, completion is only judged once the
        // assignment is overdue. Before that, the result is false and is not cached.
        if (data.FinishesOnDeadline && !IsOverdue)
        {
            return false;
        }

        switch (data.Assignment)
        {
            case SpecialAssignmentTypes.FireAllBlacks:
                foreach (var cop in GameManager.State.Employees.Employees)
                {
                    // Any employee with this race who is not dead, fired or under investigation
                    // keeps the assignment open.
                    if (!cop.IsDead && !cop.IsFired && !cop.IsUnderInvestigation && cop.Race == RaceGroups.African)
                    {
                        return false;
                    }
                }
                return true;
            case SpecialAssignmentTypes.TakeCareOfCop:
                // This condition is met while the chosen cop is still active. It mirrors IsFailed.
                if (cop.IsFired || cop.IsUnderInvestigation || cop.IsDead)
                {
                    return false;
                }

                return true;
            case SpecialAssignmentTypes.FireAllOldCops:
                foreach (var cop in GameManager.State.Employees.Employees)
                {
                    if (!cop.IsDead && !cop.IsFired && !cop.IsUnderInvestigation && cop.Age == AgeGroups.Old)
                    {
                        return false;
                    }
                }
                return true;
            case SpecialAssignmentTypes.HireAsianCops:
                var asianCount = 0;
                foreach (var cop in GameManager.State.Employees.Employees)
                {
                    if (!cop.IsDead && !cop.IsFired && !cop.IsUnderInvestigation && cop.Race == RaceGroups.Asian)
                    {
                        asianCount++;
                    }
                }
                return asianCount >= 3;
            case SpecialAssignmentTypes.EliminateRedMask:
                return gang != null && gang.IsEliminated;
            case SpecialAssignmentTypes.HireFemaleCops:
                var numActive = 0;
                var numFemale = 0;
                foreach (var cop in GameManager.State.Employees.Employees)
                {
                    if (!cop.IsDead && !cop.IsFired && !cop.IsUnderInvestigation)
                    {
                        numActive ++;
                        if (cop.Gender == GenderTypes.Female)
                        {
                            numFemale ++;
                        }
                    }
                }
                // Half the active employees, rounded up, must be female: 7 active need 4. With no
                // active employees, 0 is required, so the condition holds.
                return numFemale >= Mathf.CeilToInt(numActive / 2f);
            case SpecialAssignmentTypes.ReplaceDetectives:
                foreach (var detective in GameManager.State.Employees.Employees.FindAll(e => e.Type == ResourceTypes.Detective 
                    && !e.IsFired && !e.IsUnderInvestigation && !(e.IsDead && e.IsDeclaredDead)))
                {
                    // The condition is met once none of the detectives recorded at Initialize is
                    // still active. New hires do not affect it.
                    if (DetectiveIds.Contains(detective.Id))
                    {
                        return false;
                    }
                }

                return true;
            case SpecialAssignmentTypes.Academy:
                // Only OnSentToAcademy raises this count, and only for Academy assignments, so
                // four sends are needed.
                return NumSentToAcademy >= 4;
            default:
                // Any assignment type without a case here throws instead of returning a result.
                throw new ApplicationException("Invalid spcial assignment: " + data.Assignment);
        }
    }

    public void ApplyLoyaltyChange()
    {
        // The backlog entry gets its final state at the moment loyalty is settled.
        GameManager.State.Backlog.SetMessageProgress(BacklogMessageId, IsDone ? BacklogItemProgress.Success : BacklogItemProgress.Fail);
        if (IsDone)
        {
            GameManager.State.CityHall.Loyalty += data.Reward;
        }
        else
        {
            // Penalty is added, not subtracted, so its sign in the data decides which way loyalty
            // moves.
            GameManager.State.CityHall.Loyalty += data.Penalty;
        }

        if (IsDone)
        {
            MyAnalytics.CustomEvent("CHAssignmentDone_" + Id);
        }
        else
        {
            MyAnalytics.CustomEvent("CHAssignmentFailed_" + Id);
        }
    }
}
