/*
 * Models a detective case as an Assignment. Officers are sent, and on arrival the first allocated
 * resource becomes LeadDetective and the others become Detectives. Each day StartTheDay counts
 * days, prunes dead or fired detectives and enforces the arrest deadline, while Simulate rolls a
 * score that either delivers clue frames or kills a detective. Once FramesOnTheWall matches the
 * correct order, CheckSolution spawns arrests, and OnArrestLocationInvestigated closes the case
 * when suspects are caught or escape. Employees are saved only as Ids, so UpdateIds must follow
 * every change to the team and OnDeserialization rebuilds the references.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Xml.Serialization;

[System.Serializable]
public class Investigation : Assignment
{
	/// <summary>
	/// Static case definition assigned in Initialize. Most members dereference it, so Initialize
	/// must run first; OnDeserialization does that on load.
	/// </summary>
	private InvestigationData data;
	/// <summary>
	/// Makes OnUpdate call FailBecauseNoCopsArrived at most once.
	/// </summary>
	private bool failedBecauseOfTimeOut;
	/// <summary>
	/// Set by SpawnArrests and cleared by EndTheDay. This means arrests spawn at most once per day,
	/// even though both CheckSolution and StartTheDay request them.
	/// </summary>
	private bool spawnedArrests;

	/// <summary>
	/// Creates every saved list empty so Initialize can pad them. DeadDetectives stays null until a
	/// DetectiveDies result is executed.
	/// </summary>
	public Investigation()
	{
		Detectives = new List<Employee>();
		DetectivesIds = new List<string>();
		DetectiveAssists = new List<DetectiveAssist>();
		FramesFound = new List<int>();
		FramesOnTheWall = new List<int>();
		ArrestLocationsInvestigated = new List<bool>();
	}

    [XmlIgnore]
    public override Sprite Image
	{
		get
		{
            // Keyed by data.Id, so this is only valid after Initialize.
            return InvestigationDatabase.GetInvestigationImage(data.Id);
		}
    }

    [XmlIgnore]
    public LocalizedTextCollection WitnessNames { get; private set; }
	[XmlIgnore]
	public LocalizedTextCollection Clues { get; private set; }
	[XmlIgnore]
	public LocalizedTextCollection SuspectNames { get; private set; }

	public int NumSuspects { get { return data.NumSuspects; } }

	[XmlIgnore]
	public LocalizedTextCollection SuspectDescriptions { get; private set; }

    [XmlIgnore]
	public override Color Color
	{
		get
		{
			return GameParametersDatabase.Instance.InvesigationColor;
		}
	}

	public override bool TimedOut
	{
		// The call times out when the shift finishes; OnUpdate checks this every frame.
		get { return GameManager.State.ShiftFinished; }
	}

	/// <summary>
	/// Saved with the case. Initialize fills it only while it is still 0, so a loaded value is
	/// kept.
	/// </summary>
	public int DayAdded { get; set; }
	
    [XmlIgnore]
	public Employee LeadDetective { get; private set; }

	/// <summary>
	/// LeadDetectiveId and DetectivesIds mirror LeadDetective and Detectives for saving and are
	/// rewritten by UpdateIds. Detectives never contains the lead.
	/// </summary>
	public string LeadDetectiveId { get; set; }
	
    [XmlIgnore]
	public List<Employee> Detectives { get; private set; }

	public List<string> DetectivesIds { get; set; }

	/// <summary>
	/// Per-detective count of correct frames found. Entries are never removed, so detectives who
	/// later left still receive XP and professionalism shares.
	/// </summary>
	public List<DetectiveAssist> DetectiveAssists { get; set; }
	/// <summary>
	/// Frame numbers from 1 to data.NumFrames already delivered; AddFrames never hands these out
	/// again.
	/// </summary>
	public List<int> FramesFound { get; set; }
	/// <summary>
	/// Grows by the number of frames each AddFrames call delivers and is never reset in this class.
	/// </summary>
	public int NewFramesCount { get; set; }

	/// <summary>
	/// One slot per position of data.CorrectOrder, with 0 meaning empty. CheckSolution compares the
	/// slots position by position.
	/// </summary>
	public List<int> FramesOnTheWall { get; set; }

    [XmlIgnore]
	public InvestigationResults Result { get; private set; }
	public List<int> NewFramesThisDay { get; set; }
    
    [XmlIgnore]
	public List<Employee> DeadDetectives { get; private set; }

	public bool SequenceIsSolved { get; set; }
	/// <summary>
	/// 0 means not yet solved. StartTheDay measures the arrest deadline from this day.
	/// </summary>
	public int DaySolved { get; set; }
	public bool SuspectHasEscaped { get; set; }
	public bool AllSuspectsCaught { get; set; }
	/// <summary>
	/// One flag per entry in data.Arrests; Initialize pads it to that length.
	/// </summary>
	public List<bool> ArrestLocationsInvestigated { get; set; }
	public bool GangInvestigationClosed { get; set; }
	public bool AllDetectivesDiedOrFired { get; set; }
	public int NumDaysWasOpen { get; set; }
	/// <summary>
	/// AllDetectivesDiedOrFired is not part of this, so callers test both conditions.
	/// </summary>
	public bool CaseIsClosed { get { return AllSuspectsCaught || SuspectHasEscaped || GangInvestigationClosed; } }
	public bool IsArchived { get; set; }
	public int NumDaysInArchive { get; set; }
	public bool HasReopened { get; set; }

    [XmlIgnore]
    public Dictionary<string, ProfessionalismChange> SequenceFinishedProfessionalismChanges { get; private set; }
    [XmlIgnore]
    public Dictionary<string, ProfessionalismChange> CaseClosedProfessionalismChanges { get; private set; }

	[XmlIgnore]
	public Gang Gang { get; private set; }

    /// <summary>
    /// These two dereference the result of GetInvestigationMember directly. They differ only in the
    /// member's IsLast flag.
    /// </summary>
    public bool WillOpenGangInvestigation { get { return Gang != null && Gang.GetInvestigationMember(Id).IsLast; } }
    public bool IsInvestigatingGangMember { get { return Gang != null && !Gang.GetInvestigationMember(Id).IsLast; } }

    [XmlIgnore]
    public GangMember InvestigatingGangMember
    {
        get
        {
            if (Gang == null) return null;
            return Gang.GetInvestigationMember(Id);
        }
    }

    [XmlIgnore]
    public bool ShownResult { get; set; }

    /// <summary>
    /// An archived case skips the base dispatch; the chosen resources are installed directly as the
    /// new team by Reopen.
    /// </summary>
    public override void SendOfficers(List<Resource> resources)
    {
        if (!IsArchived)
        {
            base.SendOfficers(resources);
        }
        else
        {
            Reopen(resources);
        }
    }

    /// <summary>
    /// Keeps Detectives, AllocatedResources and the saved Ids in step. This is meant for non-lead
    /// detectives only.
    /// </summary>
    public void RemoveDetective(Employee detective)
    {
        detective.IsWorkingOnACase = false;
        Detectives.Remove(detective);
        AllocatedResources.Remove(detective);
        UpdateIds();
    }

    public void AddDetective(Employee detective)
    {
        detective.IsWorkingOnACase = true;
        Detectives.Add(detective);
        AllocatedResources.Add(detective);
        UpdateIds();
    }

    /// <summary>
    /// Setting GangInvestigationClosed makes CaseIsClosed true, so StartTheDay and Simulate stop.
    /// The team is released only when the player closes the CaseClosedWindow.
    /// </summary>
    public void FailBecauseOfGangClosed()
    {
        GangInvestigationClosed = true;
        CaseClosedProfessionalismChanges = new Dictionary<string, ProfessionalismChange>();
        UpdateProfessionalism(CaseClosedProfessionalismChanges, GameParametersDatabase.Instance.CaseClosedLeadProfessionalismPenalty, GameParametersDatabase.Instance.CaseClosedProfessionalismPenalty, false);
        MessageList.Instance.AddNewMessage(Title, TextDatabase.GetLocalizedText("InvestigationCanceledMessage"),
            () => BaseWindowSingleton<CaseClosedWindow>.Instance.Show(this, () =>
            {
                LeadDetective.IsWorkingOnACase = false;
                RemoveAllNonLeadDetectives();
            })
        );
    }

    /// <summary>
    /// Releases and clears the whole team. LeadDetectiveId is not cleared here, and
    /// OnDeserialization treats an empty LeadDetectiveId as corruption even for archived cases.
    /// LeadDetective becomes null, which is why StartTheDay and Simulate return before touching it
    /// while IsArchived is set.
    /// </summary>
    public void Archive()
    {
        IsArchived = true;

        RemoveAllNonLeadDetectives();
        LeadDetective.IsWorkingOnACase = false;
        LeadDetective = null;

        Detectives.Clear();
        DetectivesIds.Clear();
        AllocatedResources.Clear();

        GameManager.State.CityHall.OnInvestigationArchived(this);
        GameManager.State.Mafia.OnInvestigationArchived(this);
    }

    /// <summary>
    /// Expects at least one resource and treats every resource as an Employee, with index 0
    /// becoming the lead. Clearing AllDetectivesDiedOrFired lets StartTheDay and Simulate run
    /// again.
    /// </summary>
    public void Reopen(List<Resource> detectives)
    {
        IsArchived = false;
        HasReopened = true;
        AllDetectivesDiedOrFired = false;

        AllocatedResources.Clear();
        AllocatedResources.AddRange(detectives);

        LeadDetective = detectives[0] as Employee;
        LeadDetective.IsWorkingOnACase = true;
        
        Detectives.Clear();

        for (int i = 1; i < detectives.Count; i++)
        {
            Employee employee = detectives[i] as Employee;
            Detectives.Add(employee);
            employee.IsWorkingOnACase = true;
        }

        UpdateIds();

        GameManager.State.Mafia.OnInvestigationReopened(this);
    }

	/// <summary>
	/// Can run on a new object or a loaded one. Saved lists are only reset or padded where their
	/// length does not fit data.
	/// </summary>
	public void Initialize(InvestigationData data)
	{
		base.Initialize(data);

		this.data = data;

		// Filling spaces
		if (FramesOnTheWall.Count != data.CorrectOrder.Length)
		{
			FramesOnTheWall.Clear();
			for (int i = 0; i < data.CorrectOrder.Length; i++)
			{
				FramesOnTheWall.Add(0);
			}
		}

        WitnessNames = new LocalizedTextCollection(data.Id + "_WITNESS");
        Clues = new LocalizedTextCollection(data.Id + "_CLUE");
        SuspectNames = new LocalizedTextCollection(data.Id + "_SUSPECTNAME");
        SuspectDescriptions = new LocalizedTextCollection(data.Id + "_SUSPECTDESC");

		if (DayAdded == 0)
		{
            DayAdded = GameManager.State.Day;
		}

		// If the state has no gang for this Id, a fresh Gang is built and initialized locally.
		if (!string.IsNullOrEmpty(data.GangId))
		{
			Gang = GameManager.State.Gangs[data.GangId];
			if (Gang == null)
			{
				Gang = new Gang();
				Gang.Initialize(data.GangId);
			}
		}

		// With 2 saved flags and 3 arrests, one false is appended. Surplus flags are never
		// removed.
		while (ArrestLocationsInvestigated.Count < data.Arrests.Length)
		{
			ArrestLocationsInvestigated.Add(false);
		}
	}

	internal InvestigationData GetData()
	{
		return data;
	}

    /// <summary>
    /// Closed or fully failed cases are left as loaded, without data or employee references.
    /// Archived cases only get data, because Archive already emptied their team.
    /// </summary>
    public void OnDeserialization()
    {
        if (CaseIsClosed || AllDetectivesDiedOrFired)
        {
            return;
        }

        Initialize(InvestigationDatabase.Instance[Id]);
        if (string.IsNullOrEmpty(LeadDetectiveId) || DetectivesIds.Contains(null) || DetectivesIds.Contains(string.Empty))
        {
            // Invalid investigation, it's better to have the suspect escape so it disappears
            SuspectHasEscaped = true;
            Debug.LogError("Corrupted investigation: " + Id);
            return;
        }

        if (!IsArchived)
        {
            // The lead is added first to keep the convention that AllocatedResources[0] is the
            // lead. Detectives that are missing or dead are dropped.
            LeadDetective = GameManager.State.Employees[LeadDetectiveId];
            AllocatedResources.Add(LeadDetective);

            foreach (var id in DetectivesIds)
            {
                var detective = GameManager.State.Employees[id];
                if (detective != null && !detective.IsDead)
                {
                    Detectives.Add(detective);
                    AllocatedResources.Add(detective);
                }
            }
        }
    }

	/// <summary>
	/// Days are counted before the early returns, so an archived unsolved case still advances
	/// NumDaysInArchive. Pruning happens before the deadline check so that a wiped team fails
	/// instead.
	/// </summary>
	public void StartTheDay()
	{
        if (CaseIsClosed || AllDetectivesDiedOrFired)
        {
            return;
        }

		if (!SuspectHasEscaped && !AllSuspectsCaught && !SequenceIsSolved)
		{
            if (IsArchived) NumDaysInArchive++;
            else NumDaysWasOpen++;
		}

		if (SuspectHasEscaped || IsArchived)
		{
			return;
		}

        if (AllSuspectsCaught)
        {
            return;
        }
		
		CleanUpDetectives();

		if (AllDetectivesDiedOrFired)
		{
			return;
		}
		
		if (SequenceIsSolved)
		{
            // With DaySolved 10 and a deadline of 3, days 10 to 12 (delta 0 to 2) spawn arrests
            // and day 13 marks the suspect escaped.
            int deltaDay = GameManager.State.Day - DaySolved;
            if (deltaDay < GameParametersDatabase.Instance.InvestigationArrestDeadline)
            {
                SpawnArrests();
            }
            else
            {
                SuspectHasEscaped = true;

                // Built inline rather than through UpdateProfessionalism, so every current member
                // of Detectives is penalised, not just the credited ones.
                CaseClosedProfessionalismChanges = new Dictionary<string, ProfessionalismChange>();
                CaseClosedProfessionalismChanges[LeadDetective.Id] = new ProfessionalismChange(
                    LeadDetective,
                    GameParametersDatabase.Instance.CaseClosedLeadProfessionalismPenalty, false);
                foreach (var detective in Detectives)
                {
                    CaseClosedProfessionalismChanges[detective.Id] = new ProfessionalismChange(
                        detective,
                        GameParametersDatabase.Instance.CaseClosedProfessionalismPenalty, false);
                }

                MessageList.Instance.AddNewMessage(Title, TextDatabase.GetLocalizedText("SuspectEscapedMessage"),
                    () => BaseWindowSingleton<CaseClosedWindow>.Instance.Show(this, () =>
                        {
                            LeadDetective.IsWorkingOnACase = false;
                            RemoveAllNonLeadDetectives();
                        }
                    )
                );

                if (Gang != null)
                {
                    Gang.OnInvestigationFailed(this);
                }

                if (IsInvestigatingGangMember)
                {
                    MessageList.Instance.AddNewMessage(Gang.Name, TextDatabase.GetLocalizedText("GangFailedMessageText"),
                        () => BaseWindowSingleton<GangScreen>.Instance.Show(Gang)
                    );
                }
            }
		}
	}

	/// <summary>
	/// The score is jobPoints scaled by a random percentage. For example, 200 job points at an SRM
	/// of 80 gives 160. The result is then chosen against data.Scores. Nothing happens when no
	/// allocated detective works today.
	/// </summary>
	public void Simulate()
	{
		if (SequenceIsSolved || IsArchived || NoDetectiveOnThisShift || AllDetectivesDiedOrFired || CaseIsClosed)
		{
			return;
		}
		
		float jobPoints = CalculateJobPoints();
		float srm = CalculateSRM();
		float score = jobPoints * (srm / 100f);

		List<InvestigationResults> results = GeneratePossibleResults();

		InvestigationResults result = GetResultByScore(results, data.Scores, score);
		
		Execute(result);
	}

	public void EndTheDay()
	{
		// allow arrests to spawn again next day
		spawnedArrests = false;
	}

	/// <summary>
	/// Returns true straight away once the sequence is solved. Otherwise the first mismatched slot
	/// returns false.
	/// </summary>
	public bool CheckSolution()
	{
		if (SequenceIsSolved)
		{
			return true;
		}

		for (int i = 0; i < data.CorrectOrder.Length; i++)
		{
			if (FramesOnTheWall[i] != data.CorrectOrder[i])
			{
				return false;
			}
		}

		if (DaySolved == 0)
		{
			DaySolved = GameManager.State.Day;
		}

		SequenceIsSolved = true;
		
		// XP must be computed before the team changes, since it reads DetectiveAssists and
		// employee state.
		CalculateXPForSolvingSequecee();

		// Non-lead detectives stop being busy but stay in Detectives, where the deadline penalties
		// still reach them. The lead keeps working the arrests.
		foreach (Employee detective in Detectives)
		{
			detective.IsWorkingOnACase = false;
		}

		UpdateIds();

        SpawnArrests();

        GameManager.State.Mafia.OnInvestigationCompleted(this);

		return true;
	}

	protected override void OnUpdate(float deltaTime)
	{
		// Fails once when the shift ends with nobody dispatched and the call still open.
		if (TimedOut && !OfficersSent && !IsCallFinished && !failedBecauseOfTimeOut)
		{
			failedBecauseOfTimeOut = true;
			FailBecauseNoCopsArrived();
		}
	}
    
	/// <summary>
	/// index refers to data.Arrests. Outcomes that arrive after the case was already caught or
	/// escaped are ignored.
	/// </summary>
	public void OnArrestLocationInvestigated(int index, bool successful)
	{
		if (AllSuspectsCaught || SuspectHasEscaped)
		{
			// Don't do anything - something's already happened
			return;
		}

		ArrestLocationsInvestigated[index] = true;

		if (successful)
		{
			AllSuspectsCaught = true;
			// All suspects count as caught only once every arrest that has offenders is
			// investigated. With arrests [offenders, none, offenders], success at 0 while 2 is
			// still pending keeps the case open.
			for (int i = 0; i < data.Arrests.Length; i++)
			{
				if (data.Arrests[i].ActualOffenders.Length > 0 && !ArrestLocationsInvestigated[i])
				{
					AllSuspectsCaught = false;
					break;
				}
			}

			if (AllSuspectsCaught)
			{
				Debug.Log("Case closed: All suspects caught!");

				CaseClosedProfessionalismChanges = new Dictionary<string, ProfessionalismChange>();
				UpdateProfessionalism(CaseClosedProfessionalismChanges, GameParametersDatabase.Instance.CaseClosedLeadProfessionalismAward, GameParametersDatabase.Instance.CaseClosedProfessionalismAward, false);
				
                GameManager.State.CityHall.OnInvestigationClosed(this);
				if (Gang != null)
				{
					Gang.OnInvestigationSuccessful(this);
				}

                GameManager.State.Investigations.ReportSolvedCase(this);
			}
		}
		else
		{
			Debug.Log("Case closed: suspects escaped!");

			// Failing at a location with no offenders only marks it investigated, and the case
			// continues.
			if (data.Arrests[index].ActualOffenders.Length > 0)
			{
				SuspectHasEscaped = true;

				CaseClosedProfessionalismChanges = new Dictionary<string, ProfessionalismChange>();
				UpdateProfessionalism(CaseClosedProfessionalismChanges, GameParametersDatabase.Instance.CaseClosedLeadProfessionalismPenalty, GameParametersDatabase.Instance.CaseClosedProfessionalismPenalty, false);

                GameManager.State.CityHall.OnInvestigationClosed(this);
				LeadDetective.IsWorkingOnACase = false;
                RemoveAllNonLeadDetectives();
				
                if (Gang != null)
				{
					Gang.OnInvestigationFailed(this);
				}
			}
		}
	}

	protected override void OnOfficersSent()
	{
		// Provisional lead; OnOfficersArrived replaces it if this detective died on the way.
		LeadDetective = AllocatedResources[0] as Employee;

        if (InvestigatingGangMember != null)
        {
            InvestigatingGangMember.DetectivesAreOnTheWay = true;
        }
	}
	
	protected override void OnOfficersArrived()
	{
		if (AllocatedResources.Count == 0)
		{
			FailBecauseNoCopsArrived();
			return;
		}

		// Every allocated resource is cast to Employee. The one that comes last after Employee's
		// own ordering takes over.
		if (LeadDetective.IsDead)
		{
			List<Employee> seniors = new List<Employee>();
			foreach (Employee res in AllocatedResources)
			{
				seniors.Add(res);
			}

			seniors.Sort();

			LeadDetective = seniors[seniors.Count - 1];
		}

		LeadDetective.IsWorkingOnACase = true;

		// Rebuilds Detectives from the survivors, excluding the lead.
		Detectives.Clear();
		foreach (Employee detective in AllocatedResources)
		{
			if (!detective.IsDead && detective != LeadDetective)
			{
				detective.IsWorkingOnACase = true;
				Detectives.Add(detective);
			}
		}

		UpdateIds();

		GameManager.State.Investigations.Add(this);

        if (InvestigatingGangMember != null)
        {
            InvestigatingGangMember.DetectivesAreOnTheWay = false;
        }

		MessageList.Instance.AddNewMessage(Title, TextDatabase.GetLocalizedText("InvestigationStartedMessage"),
            () => BaseWindowSingleton<InvestigationScreen>.Instance.Show(this, null)
        );

        GameManager.State.Mafia.OnInvestigationStarted(this);

        // Called last, after the case has registered itself with the investigations list.
        FinishCall(true, true);
	}

	private void FailBecauseNoCopsArrived()
	{
        // Non-gang cases, and cases whose gang member has IsLast set, produce a city hall penalty
        // and a crime report. Other gang cases only clear the on-the-way flag.
        if (Gang == null || WillOpenGangInvestigation)
        {
            GameManager.State.CityHall.OnNoDetectivesSentToCrimeScene();
            MessageList.Instance.AddNewMessage(Title, TextDatabase.GetLocalizedText("CrimeReportMessage"),
                () => BaseWindowSingleton<CrimeReportWindow>.Instance.Show(this)
            );
        }
        else
        {
            InvestigatingGangMember.DetectivesAreOnTheWay = false;
        }

        FinishCall(false, false);
	}

	private void CalculateXPForSolvingSequecee()
	{
		// The per-position base XP depends on whether the first score threshold is below 1000, and
		// it is multiplied by the number of positions. Every entry in DetectiveAssists has a
		// positive Assist, so totalAssist is never 0 while the loop body runs.
		int amount = data.Scores[0] < 1000 ? GameParametersDatabase.Instance.SequenceFinishedXP1 : GameParametersDatabase.Instance.SequenceFinishedXP2;
		amount = amount * data.CorrectOrder.Length;

		float totalAssist = 0;
		foreach (DetectiveAssist assist in DetectiveAssists)
		{
			totalAssist += assist.Assist;
		}

		SequenceFinishedProfessionalismChanges = new Dictionary<string, ProfessionalismChange>();
		foreach (DetectiveAssist assist in DetectiveAssists)
		{
			Employee detective = GameManager.State.Employees[assist.Id];
            // The share is rounded, then cut down to a multiple of 5. For example, with amount 100
            // and assists 2 and 1, the shares 66.67 and 33.33 become 67→65 and 33→30.
            int portion = (Mathf.RoundToInt(assist.Assist / totalAssist * amount) / 5) * 5;

			if (!detective.IsDead)
			{
				SequenceFinishedProfessionalismChanges[assist.Id] = new ProfessionalismChange(detective, portion, false);
			}
		}
	}

	private void Execute(InvestigationResults result)
	{
		// Range(0, 100) yields 0 to 99, so only the 34 values from 0 to 33 keep the death result.
		// Everything else becomes three wrong frames.
		if (result == InvestigationResults.DetectiveDies && UnityEngine.Random.Range(0, 100) > 33)
		{
			result = InvestigationResults.Brings3Incorrect;
		}

		Debug.Log("Investigation result: " + result);

		switch (result)
		{
			case InvestigationResults.Brings3Correct:
				NewFramesThisDay = AddFrames(3, 0);
				break;
			case InvestigationResults.Brings2Correct1Incorrect:
				NewFramesThisDay = AddFrames(2, 1);
				break;
			case InvestigationResults.Brings1Correct2Incorrect:
				NewFramesThisDay = AddFrames(1, 2);
				break;
			case InvestigationResults.Brings3Incorrect:
				NewFramesThisDay = AddFrames(0, 3);
				break;
			case InvestigationResults.DetectiveDies:
				DeadDetectives = KillAFewCops(0);
				if (DeadDetectives.Count > 0)
				{
					// Prunes the dead before the surviving allocated resources take the alcoholism
					// increase.
					CleanUpDetectives();
					foreach (Employee res in AllocatedResources)
					{
						res.AlcoholismTendency += GameParametersDatabase.Instance.CrimeDeathTendencyChange;
					}
				}
				break;
			default:
				// Any result not handled above is rejected.
				throw new System.ApplicationException("Invalid investigation result: " + result);
		}

		Result = result;

        // No report is posted when the death wiped out the whole team, because
        // FailBecauseAllDeadOrFired already posted its own message.
        if (!AllDetectivesDiedOrFired)
        {
            MessageList.Instance.AddNewMessage(Title, TextDatabase.GetLocalizedText("InvestigationReportMessage"),
                () => BaseWindowSingleton<InvestigationReportWindow>.Instance.Show(this)
            );
        }
	}

	/// <summary>
	/// Splits the undelivered frames into those in CorrectOrder and the rest. It draws up to
	/// numCorrect correct frames and credits assists for the number actually drawn. Any shortfall
	/// is filled with extra incorrect frames. For example, a request for 2 correct and 1 incorrect
	/// with only one correct frame left yields 1 correct and 2 incorrect, or fewer once frames run
	/// out.
	/// </summary>
	private List<int> AddFrames(int numCorrect, int numIncorrect)
	{
		List<int> correctFrames = new List<int>();
		List<int> incorrectFrames = new List<int>();

		for (int i = 1; i <= data.NumFrames; i++)
		{
			if (!FramesFound.Contains(i))
			{
				if (IsCorrectFrame(i))
				{
					correctFrames.Add(i);
				}
				else
				{
					incorrectFrames.Add(i);
				}
			}
		}

		int numCorrectAdded = 0;
		List<int> results = new List<int>();

		for (int i = 0; i < numCorrect && correctFrames.Count > 0; i++)
		{
			results.Add(ListExtensions.PopRandomItem(correctFrames));
			numCorrectAdded++;
		}

		AddAssists(numCorrectAdded);

		for (int i = 0; i < numIncorrect && incorrectFrames.Count > 0; i++)
		{
			results.Add(ListExtensions.PopRandomItem(incorrectFrames));
		}

		while (results.Count < numCorrect + numIncorrect && incorrectFrames.Count > 0)
		{
			results.Add(ListExtensions.PopRandomItem(incorrectFrames));
		}

		// Shuffled so the correct frames do not come first in the returned list.
		results = ListRandomizer.Randomize(results);
		
		FramesFound.AddRange(results);
		NewFramesCount += results.Count;
		
		return results;
	}

	/// <summary>
	/// Credits every living allocated detective working today, the lead included, by the number of
	/// correct frames.
	/// </summary>
	private void AddAssists(int numCorrectAdded)
	{
		if (numCorrectAdded == 0)
		{
			return;
		}

		foreach (Employee detective in AllocatedResources)
		{
			if (!detective.IsDead && detective.IsWorkingToday)
			{
				AddAssists(detective.Id, numCorrectAdded);
			}
		}
	}

	/// <summary>
	/// Adds to the existing entry for this Id or creates one, so each Id appears at most once.
	/// </summary>
	private void AddAssists(string id, int numCorrectAdded)
	{
		for (int i = 0; i < DetectiveAssists.Count; i++)
		{
			DetectiveAssist detectiveAssist = DetectiveAssists[i];
			if (detectiveAssist.Id == id)
			{
				detectiveAssist.Assist += numCorrectAdded;
				return;
			}
		}

		DetectiveAssist assist = new DetectiveAssist();
		assist.Id = id;
		assist.Assist = numCorrectAdded;
		DetectiveAssists.Add(assist);
	}

	/// <summary>
	/// The lead is excluded from the bulk removal from AllocatedResources and handled last. If the
	/// lead is removed, the last detective after sorting is promoted; if none remain, the case
	/// fails with the old lead still referenced.
	/// </summary>
	private void CleanUpDetectives()
	{
		foreach (Employee detective in Detectives)
		{
			if (ShouldBeRemoved(detective))
			{
				detective.IsWorkingOnACase = false;
			}
		}

		Detectives.RemoveAll((Employee d) =>
		{
			return ShouldBeRemoved(d);
		});

		AllocatedResources.RemoveAll((Resource d) =>
		{
			return d != LeadDetective && ShouldBeRemoved(d as Employee);
		});

		if (ShouldBeRemoved(LeadDetective))
		{
			LeadDetective.IsWorkingOnACase = false;
			AllocatedResources.Remove(LeadDetective);

			List<Employee> detectives = new List<Employee>(Detectives);
			if (detectives.Count == 0)
			{
				// Investigation failed - all detectives are dead/fired
				FailBecauseAllDeadOrFired();
			}
			else
			{
				// Pick the most senior as the new lead detective
				detectives.Sort();
				LeadDetective = detectives[detectives.Count - 1];
				Detectives.Remove(LeadDetective);
			}
		}

		UpdateIds();
	}

	private bool ShouldBeRemoved(Employee detective)
	{
		// A fired detective is kept while still working today and removed after that. A dead
		// detective is always removed.
		return detective.IsDead || (detective.IsFired && !detective.IsWorkingToday);
	}

	/// <summary>
	/// Notifies city hall and the mafia. Gang bookkeeping only applies to gang members that do not
	/// have IsLast set. Team release is deferred to the CaseClosedWindow callback.
	/// </summary>
	private void FailBecauseAllDeadOrFired()
	{
		AllDetectivesDiedOrFired = true;
        GameManager.State.CityHall.OnInvestigationFailed(this);
		GameManager.State.Mafia.OnInvestigationFailed(this);

        if (Gang == null || WillOpenGangInvestigation)
        {
        }
        else 
        {
            if (InvestigatingGangMember != null)
            {
                InvestigatingGangMember.DetectivesAreOnTheWay = false;
            }
            if (Gang != null)
            {
                Gang.OnInvestigationFailed(this);
            }
        }

        MessageList.Instance.AddNewMessage(Title, TextDatabase.GetLocalizedText("CrimeReportMessage"),
            () => BaseWindowSingleton<CaseClosedWindow>.Instance.Show(this, () =>
            {
                if (LeadDetective != null)
                {
                    LeadDetective.IsWorkingOnACase = false;
                }
                RemoveAllNonLeadDetectives();
            })
        );
	}

	private bool IsCorrectFrame(int frameId)
	{
		for (int i = 0; i < data.CorrectOrder.Length; i++)
		{
			if (frameId == data.CorrectOrder[i])
			{
				return true;
			}
		}

		return false;
	}

	private float CalculateSRM()
	{
		float srmPercentageStart = GameParametersDatabase.Instance.MinInvestigationSRMPercent;
        float srmPercentageEnd = GameParametersDatabase.Instance.MaxInvestigationSRMPercent;

		// Uniform float between the configured minimum and maximum percentages.
		return UnityEngine.Random.Range(srmPercentageStart, srmPercentageEnd);
	}

	/// <summary>
	/// The four frame outcomes are always possible; DetectiveDies is added only when the case
	/// allows deaths.
	/// </summary>
	private List<InvestigationResults> GeneratePossibleResults()
	{
		List<InvestigationResults> results = new List<InvestigationResults>();

		results.Add(InvestigationResults.Brings3Correct);
		results.Add(InvestigationResults.Brings2Correct1Incorrect);
		results.Add(InvestigationResults.Brings1Correct2Incorrect);
		results.Add(InvestigationResults.Brings3Incorrect);

		if (data.DetectiveCanDie)
		{
			results.Add(InvestigationResults.DetectiveDies);
		}

		return results;
	}

	private void UpdateIds()
	{
		if (LeadDetective == null)
		{
			LeadDetectiveId = null;
		}
		else
		{
			LeadDetectiveId = LeadDetective.Id;
		}

		DetectivesIds.Clear();
		foreach (Employee detective in Detectives)
		{
			DetectivesIds.Add(detective.Id);
		}
	}

	/// <summary>
	/// Also true when AllocatedResources is empty. Every allocated resource is treated as an
	/// Employee.
	/// </summary>
	bool NoDetectiveOnThisShift
	{
		get
		{
			foreach (Employee detective in AllocatedResources)
			{
				if (detective.IsWorkingToday)
				{
					return false;
				}
			}

			return true;
		}
	}

	/// <summary>
	/// Queues one InvestigationArrest per location not yet investigated.
	/// </summary>
	void SpawnArrests()
	{
		if (spawnedArrests) return;

		spawnedArrests = true;
		for (int i = 0; i < data.Arrests.Length; i++)
		{
			if (!ArrestLocationsInvestigated[i])
			{
				DayManager.Instance.AddArrest(new InvestigationArrest(this, i));
			}
		}
	}

    /// <summary>
    /// The lead always gets leadChange, even when originalsChange is 0, so LeadDetective must be
    /// set. Others qualify only through DetectiveAssists and only if alive, not fired, not under
    /// investigation and not the lead.
    /// </summary>
    private void UpdateProfessionalism(Dictionary<string, ProfessionalismChange> changeList, int leadChange, int originalsChange, bool anyoneDied)
    {
        changeList[LeadDetective.Id] = new ProfessionalismChange(LeadDetective, leadChange, anyoneDied);

        if (originalsChange != 0)
        {
            foreach (var assist in DetectiveAssists)
            {
                var detective = GameManager.State.Employees[assist.Id];
                if (!detective.IsDead && !detective.IsFired && !detective.IsUnderInvestigation && detective != LeadDetective)
                {
                    changeList[detective.Id] = new ProfessionalismChange(detective, originalsChange, anyoneDied);
                }
            }
        }
    }

    /// <summary>
    /// Leaves the lead and AllocatedResources unchanged; only the non-lead list and its saved Ids
    /// are emptied.
    /// </summary>
    public void RemoveAllNonLeadDetectives()
    {
        foreach (var detective in Detectives)
        {
            detective.IsWorkingOnACase = false;
        }
        Detectives.Clear();
        UpdateIds();
    }
}
