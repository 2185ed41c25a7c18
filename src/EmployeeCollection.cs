/*
 * Keeps the police roster. Live staff sit in Employees, and staff who were removed sit in
 * DeadEmployees and FiredEmployees. It also holds per-day views (current shift, shifts A and B,
 * absentees, cops and detectives on shift); these are not serialized and InitializeNewDay rebuilds
 * them. During the day, methods such as FireLegally, RageQuit and DeclareAllSoulsDead only set
 * flags, and the next InitializeNewDay moves the flagged employees into the archive lists.
 * InitializeNewDay also picks the church rage quitters, and StartTheDay later announces them, so
 * the day setup must run before StartTheDay. StartTheDay also runs the snitch, funerals,
 * complaints and day-off requests.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using UnityEngine;

[System.Serializable]
public class EmployeeCollection
{
    /// <summary>
    /// Reads initial slot counts and loyalty from GameParametersDatabase, so that singleton must
    /// exist first. Loyalty is written to the field directly, skipping the setter's clamp and the
    /// snitch notification.
    /// </summary>
    public EmployeeCollection()
    {
        Employees = new List<Employee>();
        CurrentShift = new List<Employee>();
        AbsentEmployees = new List<Employee>();
        CurrentShiftCops = new List<Employee>();
        CurrentShiftDetectives = new List<Employee>();
        ShiftA = new List<Employee>();
        ShiftB = new List<Employee>();
        CopSlots = GameParametersDatabase.Instance.InitialCopSlots;
        DetectivesSlots = GameParametersDatabase.Instance.InitialDetectiveSlots;
        Candidates = new CandidateCollection();
        teamLoyalty = GameParametersDatabase.Instance.InitialTL;
        Snitch = new Snitch();
        DeadEmployees = new List<Employee>();
        FiredEmployees = new List<Employee>();
    }

    public List<Employee> Employees { get; set; }

    public int Count
    {
        get { return Employees.Count; }
    }

    public int CopSlots { get; set; }

    public int DetectivesSlots { get; set; }

    /// <summary>
    /// Skips flagged employees who have not yet been moved out. An employee who is dead but not yet
    /// declared dead is still counted.
    /// </summary>
    public int NumCops
    {
        get
        {
            int retVal = 0;
            for (int i = 0; i < Employees.Count; i++) {
                var e = Employees[i];
                if(e.Type == ResourceTypes.Officer && !e.IsDeclaredDead && !e.IsFired && !e.IsUnderInvestigation)
                    retVal++;
            }
            return retVal;
        }
    }

    public int NumDetectives
    {
        get
        {
            int retVal = 0;
            for (int i = 0; i < Employees.Count; i++) {
                var e = Employees[i];
                if(e.Type == ResourceTypes.Detective && !e.IsDeclaredDead && !e.IsFired && !e.IsUnderInvestigation)
                    retVal++;
            }
            return retVal;
        }
    }

    /// <summary>
    /// Not saved, so after loading this stays empty until InitializeNewDay rebuilds it; the same
    /// holds for the other per-day lists below.
    /// </summary>
    [XmlIgnore]
    public List<Employee> CurrentShift { get; private set; }

    [XmlIgnore]
    public List<Employee> AbsentEmployees { get; private set; }

    [XmlIgnore]
    public List<Employee> CurrentShiftCops { get; private set; }

    [XmlIgnore]
    public List<Employee> CurrentShiftDetectives { get; private set; }

    [XmlIgnore]
    public List<Employee> ShiftA { get; private set; }

    [XmlIgnore]
    public List<Employee> ShiftB { get; private set; }

    /// <summary>
    /// Cache for the string indexer, keyed by Id, covering live, dead and fired employees.
    /// </summary>
    Dictionary<string, Employee> employeeDic = new Dictionary<string, Employee>();

    public Employee this[string id]
    {
        get
        {
            // Rebuilds the cache whenever its size differs from the three lists combined. For
            // example, 10 live, 2 dead and 1 fired employees should give 13 entries.
            // InitializeNewDay refills only live staff and HireInstantly adds nobody, so either
            // one triggers a rebuild on the next lookup. For a duplicate Id, the later list wins.
            if (employeeDic.Count != (Employees.Count + DeadEmployees.Count + FiredEmployees.Count)) {
                employeeDic.Clear();

                foreach (var e in Employees) {
                    employeeDic[e.Id] = e;
                }

                foreach (var e in DeadEmployees) {
                    employeeDic[e.Id] = e;
                }

                foreach (var e in FiredEmployees) {
                    employeeDic[e.Id] = e;
                }
            }

            Employee retVal = null;
            // An unknown id leaves retVal null, so callers get null rather than an exception.
            employeeDic.TryGetValue(id, out retVal);

            return retVal;
        }
    }

    public Employee this[int index]
    {
        get
        {
            // Covers live employees only; an out-of-range index throws.
            return Employees[index];
        }
    }

    public List<Employee> DeadEmployees { get; set; }
    public List<Employee> FiredEmployees { get; set; }

    public int OfficersDied { get; set; }
    public int DetectivesDied { get; set; }
    public int OfficersFired { get; set; }
    public int DetectivesFired { get; set; }

    public CandidateCollection Candidates { get; set; }

    public bool BoughtTotemAgainstChurch { get; set; }

    /// <summary>
    /// -1 marks loyalty as never set, which the setter treats as a first setting.
    /// </summary>
    int teamLoyalty = -1;
    public int TeamLoyalty
    {
        get { return teamLoyalty; }
        set
        {
            // A first setting, or any setting before the game is initialized, always applies and
            // skips the snitch. Otherwise changes are dropped on days 2 up to, but not including,
            // LoyaltyChangeStartingDay. If that were 5, changes on days 2 to 4 would be ignored,
            // while days 1 and 5 onward apply.
            var first_tl_setting = teamLoyalty == -1 || !GameManager.GameInitialized;
            if (!first_tl_setting && GameManager.State.Day > 1 && GameManager.State.Day < GameParametersDatabase.Instance.LoyaltyChangeStartingDay) {
                return;
            } else {
                // Clamped to 0..MaxTL; for example, with MaxTL 100, 120 becomes 100 and -5 becomes
                // 0.
                var newValue = Mathf.Clamp(value, 0, GameParametersDatabase.Instance.MaxTL);

                teamLoyalty = newValue;

                if (!first_tl_setting) {
                    Snitch.TLChanged();
                }
            }
        }
    }

    public bool FiledAComplaintForCurrentTL { get; set; }


    public bool IsTeamLoyaltyLow
    {
        // At or below threshold 1, the same bound DoComplaints files at.
        get { return TeamLoyalty <= GameParametersDatabase.Instance.TLThresholdForComplaint1; }
    }

    public Snitch Snitch { get; set; }

    public bool IsPoliceStationIntroduced
    {
        get { return GameManager.State.Day >= GameParametersDatabase.Instance.PoliceStationIntroductionDay; }
    }

    /// <summary>
    /// Only the archived and live lists are restored here; the per-day views wait for
    /// InitializeNewDay.
    /// </summary>
    public void OnDeserialization()
    {
        foreach (var e in Employees) {
            e.OnDeserialization();
        }

        foreach (var e in DeadEmployees) {
            e.OnDeserialization();
        }

        foreach (var e in FiredEmployees) {
            e.OnDeserialization();
        }
    }

    public void InitializeNewDay()
    {
        CurrentShift.Clear();
        AbsentEmployees.Clear();
        CurrentShiftCops.Clear();
        CurrentShiftDetectives.Clear();
        ShiftA.Clear();
        ShiftB.Clear();
        employeeDic.Clear();

        // Archives flagged employees before they are removed. Employees under investigation go to
        // FiredEmployees, and one who is both declared dead and fired lands in both lists.
        DeadEmployees.AddRange(Employees.FindAll((e) => { return e.IsDeclaredDead; }));
        FiredEmployees.AddRange(Employees.FindAll((e) => { return e.IsFired || e.IsUnderInvestigation; }));

        Employees.RemoveAll((e) => { return e.IsDeclaredDead || e.IsFired || e.IsUnderInvestigation; });

        foreach (var e in Employees) {
            e.InitializeNewDay();

            // Shift value 0 goes to ShiftA and any other value to ShiftB.
            if (e.Shift == 0) {
                ShiftA.Add(e);
            } else {
                ShiftB.Add(e);
            }

            // An employee works today if this is their shift or WorksExtra was set by SendHome.
            // GetReadyForWork then decides whether they show up or are marked absent.
            if (e.Shift == GameManager.State.Shift || e.WorksExtra) {
                if (e.GetReadyForWork()) {
                    e.IsWorkingToday = true;
                    CurrentShift.Add(e);

                    if (e.Type == ResourceTypes.Officer) {
                        CurrentShiftCops.Add(e);
                    } else {
                        CurrentShiftDetectives.Add(e);
                    }
                } else {
                    AbsentEmployees.Add(e);
                    e.IsWorkingToday = false;
                    e.Rest();
                }
            } else {
                e.Rest();
                e.IsWorkingToday = false;
            }

            // Cleared here so an extra day granted by SendHome lasts one day only.
            e.WorksExtra = false;

            employeeDic[e.Id] = e;
        }

        // Sorting uses Employee's own ordering, so Employee must be comparable.
        ShiftA.Sort();
        ShiftB.Sort();
        CurrentShift.Sort();

        Candidates.RefreshListIfNeeded();

        // Runs last so RageQuit can remove the chosen employees from the shift lists just built.
        InitializeChurchRageQuit();
    }

    /// <summary>
    /// Adds the employee to today's shift straight away, skipping GetReadyForWork. Their shift is
    /// the current one, so they also join ShiftA or ShiftB. employeeDic is not updated, but the
    /// indexer's size check rebuilds it on the next lookup.
    /// </summary>
    public void HireInstantly(string id)
    {
        var e = new Employee();
        e.Initialize(id);
        e.Shift = GameManager.State.Shift;
        e.HireDay = GameManager.State.Day;
        e.IsWorkingToday = true;
        e.EverStartedTheDay = true;

        if (GameManager.State.LabourUnion.PoliticalViewServiceBought)
            e.PoliticalViewKnown = true;

        Employees.Add(e);
        CurrentShift.Add(e);
        CurrentShift.Sort();

        if (e.Type == ResourceTypes.Officer) {
            CurrentShiftCops.Add(e);
        } else {
            CurrentShiftDetectives.Add(e);
        }

        if (GameManager.State.Shift == Shifts.A) {
            ShiftA.Add(e);
            ShiftA.Sort();
        } else {
            ShiftB.Add(e);
            ShiftB.Sort();
        }

        MapCardList.Instance.AddNewCopCard(e);
    }


    public void StartTheDay()
    {
        // The snitch goes first. DoFunerals only covers employees already in DeadEmployees, so a
        // snitch killed today is not buried in this call.
        Snitch.StartTheDay();
        DoFunerals();
        DoComplaints();
        DoDayOffRequests();
        DoChurchRageQuit();
    }


    public List<Employee> ReduceStaff()
    {
        var result = new List<Employee>();

        // Integer half of all slots; currentStaff actually counts empty slots.
        var maxStaff = (CopSlots + DetectivesSlots) / 2;
        var currentStaff = CopSlots - NumCops + (DetectivesSlots - NumDetectives);
        // Worked example: with 10 cop slots, 6 detective slots, 8 cops and 5 detectives, the half
        // is 8, there are 3 empty slots, and up to 5 people are fired. A result of zero or less
        // fires no one.
        maxStaff -= currentStaff;

        var randomized = ListRandomizer.Randomize(Employees);
        for (int i = 0; i < maxStaff; i++) {
            // Entries that are skipped still use up one of the maxStaff turns, so fewer people may
            // be fired than computed.
            Employee e = randomized[i];
            if (e.IsFired || e.IsDeclaredDead) {
                continue;
            }
            FireLegally(e);
            result.Add(e);
        }

        // Slots shrink to the headcount left, so the fired positions are not reopened.
        CopSlots = NumCops;
        DetectivesSlots = NumDetectives;

        return result;
    }

    public bool IsHired(Employee employee)
    {
        // Flagged employees not yet moved out still count as hired.
        return Employees.Contains(employee);
    }

    public void SendHome(Employee employee, bool comeToWorkTomorrow)
    {
        // Removes the employee only from today's working lists; they stay in Employees and in
        // their ShiftA/ShiftB view.
        employee.SendHome();

        CurrentShift.Remove(employee);
        CurrentShiftCops.Remove(employee);
        CurrentShiftDetectives.Remove(employee);

        if(comeToWorkTomorrow)
            employee.WorksExtra = true;
    }

    public void RageQuit(Employee employee)
    {
        // Unlike FireLegally, this does not touch the fired counters or CityHall. The employee is
        // removed from every per-day view but stays in Employees until the next InitializeNewDay.
        employee.IsFired = true;
        employee.IsWorkingToday = false;

        CurrentShift.Remove(employee);
        CurrentShiftCops.Remove(employee);
        CurrentShiftDetectives.Remove(employee);
        ShiftA.Remove(employee);
        ShiftB.Remove(employee);
    }

    public void ConsumeEnergy()
    {
        // Working employees spend energy and earn money. Those with SentHome set rest instead, and
        // anyone else is left unchanged.
        foreach (var e in Employees) {
            if (e.IsWorkingToday) {
                e.ConsumeEnergy();
                e.EarnMoney();
            } else if (e.SentHome) {
                e.Rest();
            }
        }
    }

    public void FireLegally(Employee employee)
    {
        // Only sets the flag; removal from Employees waits for the next InitializeNewDay.
        employee.IsFired = true;

        // Any non-officer counts as a detective here.
        if (employee.Type == ResourceTypes.Officer)
            OfficersFired++;
        else
            DetectivesFired++;

        GameManager.State.CityHall.UpdateAssignments();

        MyAnalytics.CustomEvent("CopFiredLegally", new Dictionary<string, object>
        {
            { "id", employee.Id },
            { "count", 1 }
        });
    }

    public void LeaveForce(Employee employee)
    {
        // No fired counter is incremented for a departure, unlike the two firing methods.
        employee.IsFired = true;
        employee.Stay();

        GameManager.State.CityHall.UpdateAssignments();

        MyAnalytics.CustomEvent("CopLeftForce", new Dictionary<string, object>
        {
            { "id", employee.Id },
            { "count", 1 }
        });
    }

    public void FireIllegally(Employee employee)
    {
        employee.IsFired = true;

        // The union report and loyalty penalty apply only to a living employee, and only when the
        // union firing service has not been bought. The penalty goes through the TeamLoyalty
        // setter, so it is clamped and can be dropped during the frozen day range.
        if (!employee.IsDead && !GameManager.State.LabourUnion.FireIllegallyServiceBought) {
            GameManager.State.LabourUnion.ReportIllegalActivity();
            TeamLoyalty += GameParametersDatabase.Instance.IllegalFireTLPenalty;
        }

        if (employee.Type == ResourceTypes.Officer)
            OfficersFired++;
        else
            DetectivesFired++;

        GameManager.State.CityHall.UpdateAssignments();

        MyAnalytics.CustomEvent("CopFiredIllegally", new Dictionary<string, object>
        {
            { "id", employee.Id },
            { "count", 1 }
        });
    }

    public void OnBoughtTotemAgainstChurch()
    {
        BoughtTotemAgainstChurch = true;
    }

    public bool Contains(string id)
    {
        // Uses the string indexer, so dead and fired employees also count as contained.
        return this [id] != null;
    }

    public void DeclareAllSoulsDead()
    {
        // Employees declared here, while still in Employees, move to DeadEmployees at the next
        // InitializeNewDay.
        foreach (var employee in Employees) {
            if (employee.IsDead && !employee.IsDeclaredDead)
                employee.DeclareDead();
        }

        foreach (var employee in DeadEmployees) {
            if (employee.IsDead && !employee.IsDeclaredDead)
                employee.DeclareDead();
        }
    }

    /// <summary>
    /// Marking every dead employee as buried makes DoFunerals show nothing for them.
    /// </summary>
    public void ClearFunerals()
    {
        foreach (var employee in Employees) {
            if (employee.IsDead)
                employee.HadFuneral = true;

        }

        foreach (var employee in DeadEmployees) {
            if (employee.IsDead)
                employee.HadFuneral = true;
        }
    }

    void DoFunerals()
    {
        // Example: on day 10 with FuneralDay 2, anyone declared dead on day 8 or earlier without a
        // funeral gets one.
        int maxDeathDay = GameManager.State.Day - GameParametersDatabase.Instance.FuneralDay;

        var toShowFunerals = DeadEmployees.FindAll((Employee e) =>
        {
            return e.DayDeclaredDead <= maxDeathDay && !e.HadFuneral;
        });

        foreach(var f in toShowFunerals) {
            ShowFuneral(f);
        }
    }

    static void ShowFuneral(Employee employee)
    {
        // Set before the message is queued, so each funeral is shown only once.
        employee.HadFuneral = true;

        string title = TextDatabase.GetLocalizedText("FuneralMessageTitle");
        string message = employee.FullName;

        MessageList.Instance.AddNewMessage(title, message, () =>
        {
            BaseWindowSingleton<EmployeeDiedWindow>.Instance.ShowFuneral(employee);
        });
    }

    void DoComplaints()
    {
        // Rising above threshold 1 re-arms the complaint, so a new one can be filed when loyalty
        // drops again.
        if (!IsTeamLoyaltyLow) {
            FiledAComplaintForCurrentTL = false;
        }

        if (!FiledAComplaintForCurrentTL && TeamLoyalty <= GameParametersDatabase.Instance.TLThresholdForComplaint1 && !GameManager.State.LabourUnion.FiledAComplaint
                                          && GameManager.State.LabourUnion.HadRecentIllegalActivity) {
            // The argument is true only when loyalty is also at or below the second threshold.
            GameManager.State.LabourUnion.FileAComplaint(TeamLoyalty <= GameParametersDatabase.Instance.TLThresholdForComplaint2);
            FiledAComplaintForCurrentTL = true;
        }
    }

    /// <summary>
    /// Each employee on today's shift who is tired, drunk or has a family problem asks to go home;
    /// ComplaintWindow's answer sends them home (0), home but to work tomorrow (1), or keeps them
    /// working (2).
    /// </summary>
    void DoDayOffRequests()
    {
        // The request list is collected before any window opens; later SendHome calls change
        // CurrentShift, not this copy.
        var requests = CurrentShift.FindAll((e) => {
            return !e.IsDead && (e.Energy <= GameParametersDatabase.Instance.EmployeeTiredExcuseEnergyLevel || e.IsDrunk || e.FamilyProblemSeverity > 0);
        });

        foreach (var employee in requests) {
            DayManager.Instance.DoActionWhenStartingDay((callback) => {
                BaseWindowSingleton<ComplaintWindow>.Instance.Show(employee, (result) => {
                    if (result == 2) {
                        employee.DenyGoingHome();
                    } else {
                        SendHome(employee, result == 1);
                    }
                    // The callback runs after the answer is applied, whichever choice was made.
                    callback();
                });
            });
        }
    }

    /// <summary>
    /// Filled by InitializeChurchRageQuit and shown by DoChurchRageQuit; it stays null until a
    /// totem day first fills it.
    /// </summary>
    List<string> rageQuitCopIds;

    void InitializeChurchRageQuit()
    {
        if (!BoughtTotemAgainstChurch)
            return;

        // This filter does not check employee type, so detectives can be chosen as well as
        // officers.
        var aliveCops = Employees.FindAll((e) => { return !e.IsFired && !e.IsDead && !e.IsUnderInvestigation; });
        aliveCops = ListRandomizer.Randomize(aliveCops);

        rageQuitCopIds = new List<string>();

        // At most 4 quit, or fewer if fewer employees are eligible.
        for (int i = 0; i < 4 && i < aliveCops.Count; i++) {
            var quittingCop = aliveCops[i];

            rageQuitCopIds.Add(quittingCop.Id);

            quittingCop.IsFired = true;
            RageQuit(quittingCop);
        }
    }

    void DoChurchRageQuit()
    {
        if (!BoughtTotemAgainstChurch)
            return;

        // Cleared so the totem's effect and its message happen once.
        BoughtTotemAgainstChurch = false;

        DayManager.Instance.DoActionWhenStartingDay((callback) => {
            string title = TextDatabase.GetLocalizedText("BlameChurchQuitTitle");
            string from = TextDatabase.GetLocalizedText("BlameChurchQuitFrom");
            string message = TextDatabase.GetLocalizedText("BlameChurchQuitMessage");

            BaseWindowSingleton<GenericMessageWindow>.Instance.Show(title, from, message, rageQuitCopIds, "Messages/BlameChurchRageQuit", string.Empty, true, callback, null);
        });
    }
}
