/*
 * Holds the mafia family's saved relationship with Jack: a clamped loyalty score, loot handed over
 * for sale, purchased services and active assignments, plus the MafiaWars state that decides which
 * family is in charge. InitializeNewDay decides whether the mafia wants Jack dead, StartTheDay
 * sells loot, applies loyalty penalties and issues services and assignments, and Update fails
 * overdue assignments. Crime and investigation events come in through the On methods, which
 * succeed or fail matching assignments and post messages. Once Eliminate sets IsEliminated, the
 * day-start methods, Update and most event handlers return early.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class Mafia
{
    /// <summary>
    /// -1 marks the score as never set, so the setter's freeze rule cannot block the constructor's
    /// first assignment; after that the clamp keeps it in 0 to MaxMafiaLoyalty.
    /// </summary>
    private int loyalty = -1;

    public Mafia()
    {
        Loyalty = GameParametersDatabase.Instance.InitialMafiaLoyalty;
        Loots = new List<Loot>();
        BoughtServices = new List<MafiaBoughtService>(3);
        Assignments = new List<MafiaAssignment>();

        Wars = new MafiaWars();
    }

    /// <summary>
    /// Once the wars end with a new-mafia win, every name property and the family filter on
    /// assignments switch to the new family.
    /// </summary>
    public bool IsNewMafia { get { return Wars.NewMafiaWon; } }

    public string OldMafiaFamilyName { get { return TextDatabase.GetLocalizedText("OldMafiaFamilyName"); } }

    public string OldMafiaBossName { get { return TextDatabase.GetLocalizedText("OldMafiaBossName"); } }

    public string NewMafiaFamilyName { get { return TextDatabase.GetLocalizedText("NewMafiaFamilyName"); } }

    public string NewMafiaBossName { get { return TextDatabase.GetLocalizedText("NewMafiaBossName"); } }

    public string BossName { get { return IsNewMafia ? NewMafiaBossName : OldMafiaBossName; } }

    public string FamilyName { get { return IsNewMafia ? NewMafiaFamilyName : OldMafiaFamilyName; } }

    public bool IsEliminated { get; set; }

    public int Loyalty
    {
        get
        {
            return loyalty;
        }

        set
        {
            // Once the game is initialized, changes are ignored from day 2 up to the day before
            // LoyaltyChangeStartingDay; e.g. with that parameter at 5, sets on days 2 to 4 do
            // nothing, while day 1 and day 5 onward apply.
            if (loyalty != -1 && GameManager.GameInitialized && GameManager.State.Day > 1 
                && GameManager.State.Day < GameParametersDatabase.Instance.LoyaltyChangeStartingDay)
            {
                return;
            }

            // With MaxMafiaLoyalty 10, setting 12 stores 10 and setting -3 stores 0, so large
            // penalties still land exactly on the zero checked in InitializeNewDay.
            loyalty = Mathf.Clamp(value, 0, GameParametersDatabase.Instance.MaxMafiaLoyalty);
        }
    }

    public List<Loot> Loots { get; set; }

    public int LastDayOfLootSale { get; set; }

    public List<MafiaBoughtService> BoughtServices { get; set; }

    public List<MafiaAssignment> Assignments { get; set; }

    public bool MafiaIsDissatisfied { get; set; }

    public MafiaWars Wars { get; set; }

    [System.Xml.Serialization.XmlIgnore]
    public bool MafiaWantsToKillJack { get; private set; }

    public bool GaveLastWarning { get; set; }

    public bool IsIntroduced
    {
        get { return GameManager.State.Day >= GameParametersDatabase.Instance.MafiaIntroductionDay; }
    }

    public bool JackAcceptedToWorkForMafia { get; set; }

    public bool JackIsInvestigatingMafia
    {
        get
        {
            // Picks the gang that matches the family in charge; an existing entry that has not
            // failed counts as investigating.
            Gang mafiaGang = null;

            if (IsNewMafia)
            {
                mafiaGang = GameManager.State.Gangs[GangDatabase.Instance.VargasGangId];
            }
            else
            {
                mafiaGang = GameManager.State.Gangs[GangDatabase.Instance.SandsGangId];
            }

            if (mafiaGang != null && !mafiaGang.IsFailed)
            {
                return true;
            }

            return false;
        }
    }

    /// <summary>
    /// Raised each new day while the suspicion conditions hold; this class only ever adds to it.
    /// </summary>
    public int InvestigationKillChance { get; set; }

    public bool ShownInvestigationWarning { get; set; }

    public void OnJackAcceptedToWorkForMafia(bool accept)
    {
        JackAcceptedToWorkForMafia = accept;

        // Refusing sets loyalty to a fixed value, still subject to the setter's freeze and clamp.
        if (!accept)
        {
            // lower the loyalty
            Loyalty = GameParametersDatabase.Instance.MafiaLoyaltyIfRefuse;
        }
    }

    public void GiveLootToSell(Loot loot)
    {
        Loots.Add(loot);
        // Each sale raises loyalty and restarts the no-sale countdown checked in StartTheDay.
        Loyalty += GameParametersDatabase.Instance.MafiaLootSaleLoyaltyBonus;
        LastDayOfLootSale = GameManager.State.Day;

        // report illegal activity to LabourUnion
        GameManager.State.LabourUnion.ReportIllegalActivity();
    }

    /// <summary>
    /// Forwards the post-load hook to each stored loot and assignment.
    /// </summary>
    public void OnDeserialization()
    {
        foreach (Loot loot in Loots)
        {
            loot.OnDeserialization();
        }

        foreach (MafiaAssignment assignment in Assignments)
        {
            assignment.OnDeserialization();
        }
    }

    /// <summary>
    /// Recomputes MafiaWantsToKillJack from false each day and ends by dropping assignments whose
    /// IsFromNewMafia no longer matches the family in charge, so a new-mafia win discards the old
    /// family's pending work.
    /// </summary>
    public void InitializeNewDay()
    {
        if (IsEliminated) { return; }

        MafiaWantsToKillJack = false;

        // Zero loyalty means death under the new family or after a warning; otherwise the old
        // family gives one last warning instead.
        if (Loyalty == 0)
        {
            if (IsNewMafia || GaveLastWarning)
                MafiaWantsToKillJack = true;
            else
            {
                GaveLastWarning = true;
                MafiaIsDissatisfied = false;
                // Loyalty one below the threshold with MafiaIsDissatisfied cleared makes the next
                // StartTheDay see a fresh change into dissatisfaction and post the message again;
                // e.g. threshold 3 stores 2.
                Loyalty = GameParametersDatabase.Instance.MafiaDissatisfactionThreshold - 1;
            }
        }

        // Three or more days in a row with the old family behind in the wars also marks Jack;
        // MafiaWars.EndTheDay keeps that counter.
        if (Wars.WarsOngoing && Wars.ConsecutiveDaysLowerPointsForOldMafia >= 3)
            MafiaWantsToKillJack = true;

        if (Loyalty < GameParametersDatabase.Instance.MafiaSuspicionThreshold && JackIsInvestigatingMafia)
        {
            // The chance grows each day: with a step of 10 it is 10, then 20, and so on while the
            // conditions hold.
            InvestigationKillChance += GameParametersDatabase.Instance.MafiaSuspicionKillChanceEachDay;

            // Range(0, 100) yields 0 to 99, so a chance of 10 matches 11 values, an 11 percent
            // roll, and 99 or more always triggers.
            if (UnityEngine.Random.Range(0, 100) <= InvestigationKillChance)
                MafiaWantsToKillJack = true;
        }

        // remove all the Assignments that are not of the same family
        Assignments.RemoveAll(ass => !(ass.IsFromNewMafia == IsNewMafia));
    }

    public void StartTheDay()
    {
        if (IsEliminated) { return; }

        // Wars run their start-of-day step before loot and services are handled.
        Wars.StartTheDay();

        // Check if any of the loot can be sold.
        for (int i = 0; i < Loots.Count; i++)
        {
            // Declared inside the loop so each message callback captures its own loot.
            Loot loot = Loots[i];

            // Loot becomes sellable LootSaleDelayInDays after it was found; e.g. found on day 4
            // with a delay of 3, it sells from day 7.
            if (GameManager.State.Day >= loot.DayFound + GameParametersDatabase.Instance.LootSaleDelayInDays)
            {
                MessageList.Instance.AddNewMessage(TextDatabase.GetLocalizedText("LootSoldMessageTitle"), TextDatabase.GetLocalizedText("LootSoldMessageText"), () =>
                {
                    BaseWindowSingleton<LootSoldWindow>.Instance.Show(loot);
                });
                Loots.RemoveAt(i);
                // Stepping back after RemoveAt keeps the element that shifted into index i from
                // being skipped.
                i--;
            }
        }

        // A LastDayOfLootSale of 0 means nothing was ever sold, so there is no penalty; otherwise
        // the penalty is added at every day start once the countdown has passed, until a new sale
        // moves the date.
        if (LastDayOfLootSale > 0 && GameManager.State.Day >= LastDayOfLootSale + GameParametersDatabase.Instance.MafiaLootNoSaleCountDown)
        {
            Loyalty += GameParametersDatabase.Instance.MafiaLootNoSaleLoyaltyPenalty;
        }

        // The message shows only on the change into dissatisfaction, not on each day that loyalty
        // stays low.
        bool wasAngry = MafiaIsDissatisfied;
        MafiaIsDissatisfied = (Loyalty < GameParametersDatabase.Instance.MafiaDissatisfactionThreshold);

        if (!wasAngry && MafiaIsDissatisfied)
        {
            ShowDissatisfactionMessage();
        }

        // Apply the purchased services
        AddCrimeTraps();

        // Add assignments for the day
        AddCrimeAssignments();
    }

    public void EndTheDay()
    {
        Wars.EndTheDay();
    }

    /// <summary>
    /// Only the first non-crime assignment past its deadline fails per frame; crime assignments
    /// are skipped, as they have no deadline here.
    /// </summary>
    public void Update(float deltaTime)
    {
        if (Assignments.Count == 0 || IsEliminated)
        {
            return;
        }

        for (int i = 0; i < Assignments.Count; i++)
        {
            MafiaAssignment assignment = Assignments[i];

            if (assignment.IsCrimeAssignment)
            {
                continue;
            }
            else if (assignment.HasPastDealine())
            {
                FailAssignment(assignment);
                // Returning here matters: FailAssignment removes from Assignments, which would
                // shift the indices this loop walks.
                return;
            }
        }
    }

    /// <summary>
    /// Threaten is never stored in BoughtServices, so only money and the prosecutor targets limit
    /// it, and it can be bought again while a target remains.
    /// </summary>
    public bool CanBuyService(MafiaServices service)
    {
        // check if we have the money
        if (GameManager.State.Jack.Money < service.GetPrice())
        {
            return false;
        }

        // check if this service were already purchased
        if (HasBoughtService(service))
        {
            return false;
        }

        if (service == MafiaServices.Threaten)
        {
            return GameManager.State.SpecialEvents.CanThreatenProsecutor
                || GameManager.State.LabourUnion.CanThreatenProsecutor;
        }

        return true;
    }

    public MafiaBoughtService BuyService(MafiaServices service)
    {
        // Spends without rechecking, so callers rely on CanBuyService first.
        GameManager.State.Jack.Spend(service.GetPrice());
        MafiaBoughtService boughtService = new MafiaBoughtService(service);

        // Threaten acts at once on every target that allows it and is kept out of BoughtServices,
        // because MafiaBoughtService.Process throws for it.
        if (service == MafiaServices.Threaten)
        {
            if (GameManager.State.SpecialEvents.CanThreatenProsecutor)
            {
                GameManager.State.SpecialEvents.ThreatenProsecutor();
            }
            if (GameManager.State.LabourUnion.CanThreatenProsecutor)
            {
                GameManager.State.LabourUnion.ThreatenProsecutor();
            }
        }
        else
        {
            // Other services wait in the list until the next StartTheDay processes and clears
            // them.
            BoughtServices.Add(boughtService);
        }

        return boughtService;
    }

    public bool HasBoughtService(MafiaServices service)
    {
        if (IsEliminated)
        {
            return false;
        }

        for (int i = 0; i < BoughtServices.Count; i++)
        {
            if (BoughtServices[i].Service == service)
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Only the first assignment with a matching crime id is handled.
    /// </summary>
    public void OnCrimeFailedBecauseNoCopsArrived(Crime crime)
    {
        if (IsEliminated)
        {
            return;
        }

        // Check if there is an assignment for this crime
        for (int i = 0; i < Assignments.Count; i++)
        {
            MafiaAssignment assignment = Assignments[i];

            if (assignment.CrimeId == crime.Id)
            {
                // succeed the assignment
                SucceedAssignment(assignment);
                return;
            }
        }
    }


    /// <summary>
    /// Officers reaching the crime fail the matching assignment, the reverse of the no-cops case.
    /// </summary>
    public void OnOfficersArrived(Crime crime)
    {
        if (IsEliminated)
        {
            return;
        }

        // Check if there is an assignment for this crime
        for (int i = 0; i < Assignments.Count; i++)
        {
            MafiaAssignment assignment = Assignments[i];

            if (assignment.CrimeId == crime.Id)
            {
                // fail the assignment
                FailAssignment(assignment);
                return;
            }
        }
    }

    public void OnInvestigationStarted(Investigation investigation)
    {
        if (IsEliminated)
        {
            return;
        }

        // Reuses an active assignment for this investigation, or builds a new one from the
        // database when the current family issued it; a new one is not yet in Assignments.
        MafiaAssignment assigment = GetInvestigationAssignment(investigation);

        if (assigment != null)
        {
            // add to messages and queue
            AddInvestigationAssignment(assigment, investigation);
        }
    }

    public void OnInvestigationArchived(Investigation investigation)
    {
        if (IsEliminated)
        {
            return;
        }

        // Passing false looks only at active assignments, so investigations without one are
        // ignored.
        MafiaAssignment assigment = GetInvestigationAssignment(investigation, false);

        if (assigment != null)
        {
            SucceedAssignment(assigment);
        }
    }

    public void OnInvestigationFailed(Investigation investigation)
    {
        if (IsEliminated)
        {
            return;
        }

        MafiaAssignment assigment = GetInvestigationAssignment(investigation, false);

        // A failed investigation counts as a success for the mafia, just as an archived one does.
        if (assigment != null)
        {
            SucceedAssignment(assigment);
        }
    }

    public void OnInvestigationCompleted(Investigation investigation)
    {
        if (IsEliminated)
        {
            return;
        }

        // This should not happen, fail the assignment
        MafiaAssignment assigment = GetInvestigationAssignment(investigation, false);


        if (assigment != null)
        {
            FailAssignment(assigment);
        }
    }

    public void OnInvestigationReopened(Investigation investigation)
    {
        // fail the assignment

        MafiaAssignment assigment = GetInvestigationAssignment(investigation, false);


        if (assigment != null)
        {
            FailAssignment(assigment);
        }
    }

    /// <summary>
    /// Besides setting the flag, disables the map building when one is present.
    /// </summary>
    public void Eliminate()
    {
        IsEliminated = true;

        // deactivate building
        if (ClickableBuildingSingleton<MafiaBuildingOnMap>.Instance != null)
            ClickableBuildingSingleton<MafiaBuildingOnMap>.Instance.Disable();
    }
    /// <summary>
    /// Each service bought earlier is processed at this day start, then the list is emptied, so it
    /// holds only purchases not yet processed.
    /// </summary>
    private void AddCrimeTraps()
    {
        // get the list of mafia bought services
        foreach (MafiaBoughtService service in BoughtServices)
        {
            // process this service today
            service.Process();
        }

        // there must be only one purchase per day
        BoughtServices.Clear();
    }

    private void AddCrimeAssignments()
    {
        // Today's database entries are filtered to the family in charge, and each becomes a
        // scheduled message rather than an active assignment.
        List<MafiaAssignmentData> assignmentsToIssue = MafiaAssignmentDatabase.Instance.GetItemsForDay(GameManager.State.Day);

        // inform the user
        foreach (MafiaAssignmentData data in assignmentsToIssue)
        {
            if (!IsAssignmentFromCurrentMafiaFamily(data))
                continue;

            MafiaAssignment assignment = new MafiaAssignment();
            assignment.Initialize(data);
            AddCrimeAssignment(assignment);
        }
    }

    private MafiaAssignment GetInvestigationAssignment(Investigation investigation, bool createIfNotFound = true)
    {
        foreach (MafiaAssignment mafiaAss in Assignments)
        {
            if (mafiaAss.InvestigationId == investigation.Id)
            {
                return mafiaAss;
            }
        }

        if (createIfNotFound)
        {
            // try to create a new one
            MafiaAssignmentData assignmentData = MafiaAssignmentDatabase.Instance.GetInvestigationAssignment(investigation.Id);
            // A new assignment is built only when the database has one for this investigation id
            // and it belongs to the current family.
            if (assignmentData != null && IsAssignmentFromCurrentMafiaFamily(assignmentData))
            {
                MafiaAssignment result = new MafiaAssignment();
                result.Initialize(assignmentData);
                return result;
            }
        }

        return null;
    }

    /// <summary>
    /// The message is scheduled for assignment.Time, and the assignment joins Assignments only
    /// through the accept callback, so offers that are not accepted never become active.
    /// </summary>
    private void AddCrimeAssignment(MafiaAssignment assignment)
    {
        // Assignments flagged not to show up are dropped without a message.
        if (!assignment.ShouldShowUp)
        {
            return;
        }

        // add to messages
        MessageList.Instance.ScheduleNewMessage(TextDatabase.GetLocalizedText("MafiaAssignmentMessageTitle"), assignment.From,
            () =>
            {
                string title = TextDatabase.GetLocalizedText("MafiaAssignmentTitle");
                string from = assignment.From;
                string spriteName = "Messages/MafiAssignment";
                string text = string.Format(TextDatabase.GetLocalizedText("MafiaCrimeAssignmentText"), "<b>" + assignment.LocationName + "</b>",
                    "<b>" + assignment.CrimeTime + "</b>", "<b>" + TextFormatter.Money(assignment.Reward) + "</b>");
                int id = BaseWindowSingleton<GenericMessageWindow>.Instance.Show(title, from, text, spriteName, null, true);
                assignment.SetBacklogMessageId(id);
            }, () => 
            {
                // onaccepted, add to the list of active assignments
                Assignments.Add(assignment);
            },
            assignment.Time);
    }

    private void AddInvestigationAssignment(MafiaAssignment assignment, Investigation investigation)
    {
        if (!assignment.ShouldShowUp)
        {
            return;
        }


        // Captured now, so the message shows when the offer was made even if it is opened later.
        string time = GameManager.State.TimeOfDay.ToString("HH:mm");

        // initialize deadline
        assignment.DeadlineDay = GameManager.State.Day + 1;
        // Deadline is the same hour on the next day: day 5 with HoursPassed 14 gives day 6, hour
        // 14.
        assignment.DeadlineTime = GameManager.State.HoursPassed;

        UnityEngine.Debug.Log(">>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>> Mafia assignment!!!");

        // add to messages
        MessageList.Instance.AddNewMessage(TextDatabase.GetLocalizedText("MafiaAssignmentMessageTitle"), assignment.From,
            () =>
            {
                string title = TextDatabase.GetLocalizedText("MafiaAssignmentTitle");
                string from = assignment.From;
                string spriteName = "Messages/MafiAssignment";
                string text = string.Format(TextDatabase.GetLocalizedText("MafiaInvestigationAssignmentText"), "<b>" + investigation.Title + "</b>",
                    "<b>" + TextFormatter.Money(assignment.Reward) + "</b>", "<b>" + time + "</b>");

                int id = BaseWindowSingleton<GenericMessageWindow>.Instance.Show(title, from, text, spriteName, null, true);

                UnityEngine.Debug.Log(">>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>> Mafia assignment added!!!");
                // The assignment joins Assignments when this message callback runs, with no
                // separate accept step as crime assignments have.
                Assignments.Add(assignment);
                assignment.SetBacklogMessageId(id);
            });
    }

    private void SucceedAssignment(MafiaAssignment assignment)
    {
        assignment.Succeed();

        // Only crime assignments leave the list on success; investigation ones stay in
        // Assignments.
        if (assignment.IsCrimeAssignment)
        {
            Assignments.Remove(assignment);
        }

        MessageList.Instance.AddNewMessage(TextDatabase.GetLocalizedText("MafiaAssignmentSuccessMessageTitle"), assignment.From, 
            () =>
            {
                BaseWindowSingleton<MoneyRecievedWindow>.Instance.ShowAssignmentReward(assignment);
            });
    }

    /// <summary>
    /// Failure removes the assignment whatever its kind, then queues the fail message.
    /// </summary>
    private void FailAssignment(MafiaAssignment assignment)
    {
        assignment.Fail();
        Assignments.Remove(assignment);
        ShowAssignmentFailMessage(assignment);
    }

    private static void ShowAssignmentFailMessage(MafiaAssignment assignment)
    {
        MessageList.Instance.AddNewMessage(TextDatabase.GetLocalizedText("MafiaAssignmentFailedMessageTitle"),
            assignment.From,
            () =>
            {
                string title = TextDatabase.GetLocalizedText("MafiaAssignmentFailedTitle");
                string from = assignment.From;
                string spriteName = "Messages/MafiaAssignmentFailed";
                string text;
                // The text depends on the assignment kind, read when the message opens.
                if (assignment.IsCrimeAssignment)
                {
                    text = TextDatabase.GetLocalizedText("MafiaCrimeAssignmentFailedText");
                }
                else
                {
                    text = TextDatabase.GetLocalizedText("MafiaInvestigationAssignmentFailedText");
                }

                BaseWindowSingleton<GenericMessageWindow>.Instance.Show(title, from, text, spriteName, null, false);
            });
    }

    private void ShowDissatisfactionMessage()
    {
        string title = TextDatabase.GetLocalizedText("MafiaDissatisfiedTitle");

        MessageList.Instance.AddNewMessage(title, 
            TextDatabase.GetLocalizedText("MafiaDissatisfiedMessage"),
            () =>
            {
                string spriteName = "Messages/MafiaDissatisfied";
                string text = TextDatabase.GetLocalizedText("MafiaDissatisfiedText");
                BaseWindowSingleton<GenericMessageWindow>.Instance.Show(title, null, text, spriteName);
            });
    }


    /// <summary>
    /// From ComaEndDay on, assignments from either family are accepted.
    /// </summary>
    private bool IsAssignmentFromCurrentMafiaFamily(MafiaAssignmentData data)
    {
        if (GameManager.State.Day >= GameParametersDatabase.Instance.ComaEndDay)
        {
            return true;
        }
        return (IsNewMafia == data.NewMafia);
    }
}
