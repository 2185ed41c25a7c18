/*
 * Represents one staff member whose fixed profile (type, race, age, gender, starting stats) comes
 * from EmployeeDatabase and whose changing state is saved through XmlSerializer, while per-day
 * flags are marked XmlIgnore and reset on load. Initialize or OnDeserialization must run first,
 * because they attach the profile record that Type, Race, Age and Gender read. Each day,
 * InitializeNewDay clears the day's flags and pays salary. GetReadyForWork then rolls laziness and
 * alcoholism to decide availability. SendHome or DenyGoingHome settle any excuse, and Rest and
 * ConsumeEnergy move energy. While on an assignment, the JP methods give this employee's
 * contribution, and Update runs one accident check per trip.
 */
using System;
using System.Xml.Serialization;
using UnityEngine;

[Serializable]
public class Employee : Resource, IComparable<Employee>, IEquatable<Employee>
{
    public string Id { get; set; }

    public override ResourceTypes Type
    {
        // Reads the unsaved profile record, so it throws until Initialize or OnDeserialization has
        // set it.
        get { return data.Type; }
    }

    public string Name
    {
        // The text key is the Id with a suffix appended, so Id "A" looks up "A_NAME".
        get { return TextDatabase.GetLocalizedText(Id+"_NAME"); }
    }

    public string Surname
    {
        get { return TextDatabase.GetLocalizedText(Id+"_SURNAME"); }
    }

    public string FullName
    {
        get { return Name + " " + Surname; }
    }

    public RaceGroups Race
    {
        get { return data.Race; }
    }

    public AgeGroups Age
    {
        get { return data.Age; }
    }

    public GenderTypes Gender
    {
        get { return data.Gender; }
    }

    [XmlIgnore]
    public Sprite Portrait
    {
        // Nothing is stored here; the sprite is fetched from the database on every read.
        get { return EmployeeDatabase.Instance.GetEmployeePortrait(Id); }
    }

    public int Professionalism { get; set; }

    public int SuccessfulAssignments { get; set; }

    public int FailedAssignments { get; set; }

    public int FailedAssignmentsInARow { get; set; }

    public PoliticalViewTypes PoliticalViews { get; set; }

    public bool PoliticalViewKnown { get; set; }

    public int Badges { get; set; }

    public bool PromotedRecently { get; set; }

    private float alcoholismTendency;

    public float AlcoholismTendency
    {
        get { return alcoholismTendency; }
        // Clamped to 0–100 on every write, so a tendency of 95 raised by 10 stays at 100.
        set { alcoholismTendency = Mathf.Clamp(value, 0, 100); }
    }

    /// <summary>
    /// While above zero, GetReadyForWork treats the tendency as zero and counts this down by one
    /// per call that reaches that step.
    /// </summary>
    public int ZeroAlcoholicTendencyOverrideDays { get; set; }

    private float alcoholism;

    public float Alcoholism
    {
        get { return alcoholism; }
        // Clamped to 0–100, which lets Rest subtract freely without going negative.
        set { alcoholism = Mathf.Clamp(value, 0, 100); }
    }

    [XmlIgnore]
    public bool IsDrunk { get; private set; }

    public bool GotDrunkOnSideQuest { get; set; }

    private int laziness;

    public int Laziness
    {
        get { return laziness; }
        set { laziness = Mathf.Clamp(value, 0, 100); }
    }

    [XmlIgnore]
    public int FamilyProblemSeverity { get; private set; }

    private int energy;

    public int Energy
    {
        get { return energy; }
        // Clamped to 0–5, so ConsumeEnergy at 0 and Rest at 5 leave the value unchanged.
        set { energy = Mathf.Clamp(value, 0, 5); }
    }

    public bool IsTired
    {
        get { return energy <= GameParametersDatabase.Instance.EmployeeTiredEnergyLevel; }
    }

    public bool EverStartedTheDay { get; set; }

    public Shifts Shift { get; set; }

    public bool IsFromOtherShift
    {
        // Working a shift other than the game's current one is what makes EarnMoney pay overtime
        // and makes an absence fine use the overtime penalty.
        get { return Shift != GameManager.State.Shift; }
    }

    public bool IsMovingToOtherShift { get; set; }

    public bool WorksExtra { get; set; }

    [XmlIgnore]
    public bool IsWorkingToday { get; set; }

    [XmlIgnore]
    public bool SentHome { get; private set; }

    [XmlIgnore]
    public bool IsAbsentWitoutProperReason { get; private set; }

    public int AcademyEndDay { get; set; }

    public bool IsGoingToAcademy
    {
        // An end day of 0 means no academy. With an end day of 10, the employee is away through
        // day 9 and back on day 10.
        get { return AcademyEndDay > 0 && GameManager.State.Day < AcademyEndDay; }
    }

    public int BarbecueDay { get; set; }

    public bool IsGoingToBarbecue
    {
        // Inclusive, so the barbecue day itself counts as away. Any day past BarbecueDay gives
        // false.
        get { return BarbecueDay >= GameManager.State.Day; }
    }

    public bool IsDead { get; set; }

    public int DayDied { get; set; }

    public int DayDeclaredDead { get; set; }

    public bool IsDeclaredDead
    {
        // DayDeclaredDead only counts once it has reached DayDied. Until DeclareDead runs, a dead
        // employee stays undeclared and GetSalaryMultiplier keeps growing.
        get { return IsDead && DayDeclaredDead >= DayDied; }
    }

    public bool HadFuneral { get; set; }

    public int MoneyMade { get; set; }

    public int OutstandingSalary { get; set; }

    public bool IsFired { get; set; }

    [XmlIgnore]
    public bool IsGoingToResign { get; set; }

    public bool IsUnderInvestigation { get; set; }

    public bool IsSnitch { get; set; }

    public int SnitchHireDay { get; set; }

    public bool IsWorkingOnACase { get; set; }

    public int HireDay { get; set; }

    public bool IsBeingQuestionedForInspection { get; set; }

    [NonSerialized]
    private EmployeeData data;

    public bool IsAbsentTomorrow
    {
        get
        {
            if (IsGoingToBarbecue || IsBeingQuestionedForInspection)
            {
                return true;
            }

            // Looks one day ahead. On day 5, an end day of 7 gives 7 > 6, so absent. An end day of
            // 6 gives false.
            if (AcademyEndDay > 0 && AcademyEndDay > GameManager.State.Day + 1)
            {
                return true;
            }

            return false;
        }
    }

    /// <summary>
    /// Copies the starting stats from the profile through the clamping setters. Badges is capped at
    /// 3, because the salary and laziness switches only handle 0–3.
    /// </summary>
    public void Initialize(string id)
    {
        Id = id;
        data = EmployeeDatabase.Instance[Id];
        Professionalism = data.Professionalism;
        Badges = Mathf.Min(data.Badges, 3);
        Alcoholism = data.Alcoholism;
        AlcoholismTendency = data.AlcoholismTendency;
        Energy = data.Energy;
        PoliticalViews = data.PoliticalViews;
        Laziness = data.Laziness;
    }

    public void OnDeserialization()
    {
        // Reattaches the unsaved profile. A Neutral view is treated as unset and refilled from the
        // profile's default.
        data = EmployeeDatabase.Instance[Id];
        if (PoliticalViews == PoliticalViewTypes.Neutral)
        {
            PoliticalViews = data.PoliticalViews;
        }
    }

    public void InitializeNewDay()
    {
        // Every per-day flag is cleared before the shift change and pay, so nothing from yesterday
        // carries over.
        SentHome = false;
        IsAbsentWitoutProperReason = false;
        IsDrunk = false;
        GotDrunkOnSideQuest = false;
        FamilyProblemSeverity = 0;

        if (IsMovingToOtherShift)
        {
            // The pending move is applied once and the flag cleared, so the employee switches
            // shifts only a single time.
            Shift = Shift.NextShift();
            IsMovingToOtherShift = false;
        }

        if (GameManager.State.IsPayday)
        {
            // Pay runs after the shift change and uses the current badge count.
            EarnSalary();
        }
    }

    public PoliticalViewTypes GetKnownPoliticalView(bool isCandidate)
    {
        // The true view is revealed if it is already known. Candidates also see it through the
        // union service. Non-candidates see it when a snitch exists during the political struggle.
        // Otherwise Neutral stands for unknown.
        if (PoliticalViewKnown)
        {
            return PoliticalViews;
        }

        if (isCandidate && GameManager.State.LabourUnion.PoliticalViewServiceBought)
        {
            return PoliticalViews;
        }

        if (!isCandidate && GameManager.State.Employees.Snitch.HaveSnitch && GameManager.State.PoliticalStruggle)
        {
            return PoliticalViews;
        }

        return PoliticalViewTypes.Neutral;
    }

    public void GetDrunkOnSideQuest()
    {
        IsDrunk = true;
        GotDrunkOnSideQuest = true;
    }

    public void Kill()
    {
        IsDead = true;
        DayDied = GameManager.State.Day;

        // Any type other than Officer is counted as a detective death.
        if (Type == ResourceTypes.Officer)
        {
            ++GameManager.State.Employees.OfficersDied;
        }
        else
        {
            ++GameManager.State.Employees.DetectivesDied;
        }

        // Assignments are refreshed right after the death is recorded.
        GameManager.State.CityHall.UpdateAssignments(false);

        // Before DeadSoulIntroductionDay a death is declared at once. After it, the employee stays
        // undeclared until DeclareDead is called.
        if (GameManager.State.Day < GameParametersDatabase.Instance.DeadSoulIntroductionDay)
        {
            DeclareDead();
        }

        MyAnalytics.CustomEvent("CopDied", new System.Collections.Generic.Dictionary<string, object>
        {
            { "id", Id },
            { "count", 1 }
        });
    }

    public void DeclareDead()
    {
        DayDeclaredDead = GameManager.State.Day;
    }

    public void Promote()
    {
        // No cap is applied here. Only the 2- and 3-badge cases below carry extra alcohol effects.
        ++Badges;
        Professionalism += GameParametersDatabase.Instance.PromotionProfessionalismBonus;
        PromotedRecently = true;
        Alcoholism = 0;

        switch (Badges)
        {
            case 2:
                ZeroAlcoholicTendencyOverrideDays = GameParametersDatabase.Instance.Promotion2BadgesNoTendencyDays;
                break;
            case 3:
                AlcoholismTendency = 0;
                break;
        }
    }

    /// <summary>
    /// Returns TRUE when employee is available for work, FALSE when he is busy/sent home/unavailable.
    /// </summary>
    public bool GetReadyForWork()
    {
        // Dead employees report available with full energy and skip every roll below.
        if (IsDead)
        {
            Energy = 5;
            return true;
        }

        // The view may flip and any trip is cut short before the day starts. EverStartedTheDay is
        // what lets Rest work from now on.
        ChangePoliticalView();
        GoBackInstantly();

        EverStartedTheDay = true;

        // On days 1 and 2 the employee is always available, and the promotion energy and rolls are
        // skipped.
        if (GameManager.State.Day <= 2)
        {
            return true;
        }

        // give energy
        if (PromotedRecently)
        {
            PromotedRecently = false;
            Alcoholism = 0f;
            Energy = 5;
        }

        // Scheduled absences make the employee unavailable without any roll.
        if (IsGoingToAcademy || IsGoingToBarbecue || IsBeingQuestionedForInspection)
        {
            return false;
        }

        // Laziness is a percent chance. With Laziness 30, about 30% of days produce an excuse.
        var isLazyToday = UnityEngine.Random.Range(0f, 100f) < Laziness;

        if (isLazyToday)
        {
            var lazinessSeverity = UnityEngine.Random.Range(0f, 100f);

            // Severity buckets are cumulative. With chances of 50 and 30, a roll of 20 gives 1, 65
            // gives 2 and 90 gives 3. The employee stays available and the excuse is settled later
            // by SendHome or DenyGoingHome.
            if (lazinessSeverity < GameParametersDatabase.Instance.ExcuseSeverity1ChancePercent)
            {
                FamilyProblemSeverity = 1;
            }
            else if (lazinessSeverity < GameParametersDatabase.Instance.ExcuseSeverity1ChancePercent + GameParametersDatabase.Instance.ExcuseSeverity2ChancePercent)
            {
                FamilyProblemSeverity = 2;
            }
            else
            {
                FamilyProblemSeverity = 3;
            }
        }

        // Three-badge employees skip the interrogation check and all alcohol effects.
        if (Badges == 3)
        {
            return true;
        }

        if (GameManager.State.LabourUnion.ShouldGoToInterrogation(this))
        {
            return false;
        }

        // The multiplier and override work on a local copy, so the stored tendency is left
        // unchanged.
        var alcoholismTendency = AlcoholismTendency;

        if (GameManager.State.Day > GameParametersDatabase.Instance.BarWithFreeDrinksStartDay)
        {
            alcoholismTendency *= GameParametersDatabase.Instance.BarWithFreeDrinksMultiplier;
        }

        if (ZeroAlcoholicTendencyOverrideDays > 0)
        {
            alcoholismTendency = 0;
            ZeroAlcoholicTendencyOverrideDays--;
        }

        // Alcoholism only grows on low-energy days. A tendency of 4 with a 1.5 bar multiplier adds
        // 6.
        if (Energy <= 3)
        {
            Alcoholism += alcoholismTendency;
        }

        // Alcoholism acts as a percent chance. If it hits, half the time the employee is absent
        // and fined, and otherwise comes in drunk but still available.
        var canNotWorkDueToAlcoholism = UnityEngine.Random.Range(0f, 99.99f) < Alcoholism;

        if (canNotWorkDueToAlcoholism)
        {
            if (UnityEngine.Random.Range(0f, 100f) < 50f)
            {
                IsAbsentWitoutProperReason = true;
                FineForBeingAbsent();
                return false;
            }
            else
            {
                IsDrunk = true;
            }
        }

        return true;
    }

    /// <summary>
    /// Granting leave clears the unexcused flag. If there was an excuse, laziness rises by a
    /// per-badge amount, clamped to 100.
    /// </summary>
    public void SendHome()
    {
        IsWorkingToday = false;
        SentHome = true;
        IsAbsentWitoutProperReason = false;

        if (FamilyProblemSeverity > 0)
        {
            switch (Badges)
            {
                case 0:
                    Laziness += GameParametersDatabase.Instance.LazinessIncreaseBadge0;
                    break;
                case 1:
                    Laziness += GameParametersDatabase.Instance.LazinessIncreaseBadge1;
                    break;
                case 2:
                    Laziness += GameParametersDatabase.Instance.LazinessIncreaseBadge2;
                    break;
                case 3:
                    Laziness += GameParametersDatabase.Instance.LazinessIncreaseBadge3;
                    break;
                default:
                    Debug.LogError("Invalid badge count = " + Badges);
                    break;
            }
        }
    }

    public void DenyGoingHome()
    {
        // Drunk or tired employees cost a flat loyalty penalty. Otherwise the penalty follows the
        // excuse severity, and laziness changes by a per-badge amount. A severity of 0 only logs.
        if (IsDrunk || Energy <= GameParametersDatabase.Instance.EmployeeTiredExcuseEnergyLevel)
        {
            GameManager.State.Employees.TeamLoyalty += GameParametersDatabase.Instance.NoDayOffTLPenalty;
        }
        else
        {
            switch (FamilyProblemSeverity)
            {
                case 1:
                    GameManager.State.Employees.TeamLoyalty += GameParametersDatabase.Instance.ExcuseSeverity1TLPenalty;
                    break;
                case 2:
                    GameManager.State.Employees.TeamLoyalty += GameParametersDatabase.Instance.ExcuseSeverity2TLPenalty;
                    break;
                case 3:
                    GameManager.State.Employees.TeamLoyalty += GameParametersDatabase.Instance.ExcuseSeverity3TLPenalty;
                    break;
                default:
                    Debug.LogError("FamilyProblemSeverity = " + FamilyProblemSeverity);
                    break;
            }

            switch (Badges)
            {
                case 0:
                    Laziness += GameParametersDatabase.Instance.LazinessDecreaseBadge0;
                    break;
                case 1:
                    Laziness += GameParametersDatabase.Instance.LazinessDecreaseBadge1;
                    break;
                case 2:
                    Laziness += GameParametersDatabase.Instance.LazinessDecreaseBadge2;
                    break;
                case 3:
                    Laziness += GameParametersDatabase.Instance.LazinessDecreaseBadge3;
                    break;
                default:
                    Debug.LogError("Invalid badge count = " + Badges);
                    break;
            }
        }
    }

    public void Rest()
    {
        // Only employees who started a day recover. Energy gains one and alcoholism drops by the
        // tendency, clamped at 0.
        if (!EverStartedTheDay)
        {
            return;
        }

        Energy++;
        Alcoholism -= AlcoholismTendency;
    }

    public void ConsumeEnergy()
    {
        Energy--;
    }

    /// <summary>
    /// Only other-shift work adds overtime to MoneyMade, which is collected on payday. Own-shift
    /// work is covered by the regular salary.
    /// </summary>
    public void EarnMoney()
    {
        if (IsFromOtherShift)
        {
            EarnOvertime();
        }
    }

    /// <summary>
    /// Starts from Professionalism and applies each active percent modifier in turn. For example,
    /// 10 with a drunk value of -20 gives 8, and then a tired value of -10 gives 7.2.
    /// </summary>
    public override float GetAdditiveJP(Assignment call)
    {
        if (!IsWorkingToday || IsDead)
        {
            return 0;
        }

        // A call tied to a political view gets nothing from employees holding a different one.
        if (call.PoliticalView != PoliticalViewTypes.Neutral && call.PoliticalView != PoliticalViews)
        {
            return 0;
        }

        var points = (float)Professionalism;

        if (call.CopsAreOfDifferentViews && GameManager.State.PoliticalStruggle)
        {
            points *= (100f + GameParametersDatabase.Instance.DifferentPoliticalViewsPenaltyPercent) / 100f;
        }

        if (Type == ResourceTypes.Detective)
        {
            var investigation = call as Investigation;
            if (investigation != null && investigation.LeadDetective == this)
            {
                points *= 1f + GameParametersDatabase.Instance.LeadDetectiveBonusPercent / 100f;
            }
        }

        if (IsDrunk)
        {
            points *= 1f + GameParametersDatabase.Instance.DrunkJPPenaltyPercent / 100f;
        }

        if (IsTired)
        {
            points *= 1f + GameParametersDatabase.Instance.TiredJPPenaltyPercent / 100f;
        }

        if (GameManager.State.Employees.IsTeamLoyaltyLow)
        {
            points *= 1f + GameParametersDatabase.Instance.TLLowJPPenaltyPercent / 100f;
        }

        return points;
    }

    /// <summary>
    /// Only the call's highest-ranking cop adds a bonus. Two badges at a 10% bonus give 1.2, and
    /// everyone else gives the neutral 1.
    /// </summary>
    public override float GetMultiplicativeJP(Assignment call)
    {
        if (!IsWorkingToday || IsDead)
        {
            return 1;
        }

        if (call.HighestRankingCop == this)
        {
            return 1f + Badges * (GameParametersDatabase.Instance.BadgeJPBonusPercent * 0.01f);
        }

        return 1;
    }

    public override void SendToCall(Assignment call)
    {
        base.SendToCall(call);
        // Picks the travel time within the trip at which the one accident check happens.
        timeToCheckForAccident = UnityEngine.Random.Range(.1f, .9f);
    }

    private float timeToCheckForAccident;

    public override void Update(float deltaTime)
    {
        base.Update(deltaTime);

        // Resetting the time to 0 afterwards means each trip is checked at most once.
        if (IsDead || Call == null || IsGoingBack || timeToCheckForAccident <= 0 || TravelTimer < timeToCheckForAccident)
        {
            return;
        }

        timeToCheckForAccident = 0f;
        CheckForAccident();
    }

    /// <summary>
    /// MoneyMade already holds overtime and fines. Salary times the multiplier is added, and a
    /// positive total replaces OutstandingSalary. The accumulator is then always cleared, even when
    /// the total is not positive.
    /// </summary>
    private void EarnSalary()
    {
        var salaryMultiplier = GetSalaryMultiplier();

        switch (Badges)
        {
            case 0:
                MoneyMade += GameParametersDatabase.Instance.CopSalary0Badges * salaryMultiplier;
                break;
            case 1:
                MoneyMade += GameParametersDatabase.Instance.CopSalary1Badges * salaryMultiplier;
                break;
            case 2:
                MoneyMade += GameParametersDatabase.Instance.CopSalary2Badges * salaryMultiplier;
                break;
            case 3:
                MoneyMade += GameParametersDatabase.Instance.CopSalary3Badges * salaryMultiplier;
                break;
        }

        if (MoneyMade > 0)
        {
            OutstandingSalary = MoneyMade;
        }

        MoneyMade = 0;
    }

    private void EarnOvertime()
    {
        var salaryMultiplier = GetSalaryMultiplier();

        switch (Badges)
        {
            case 0:
                MoneyMade += GameParametersDatabase.Instance.CopOvertime0Badges * salaryMultiplier;
                break;
            case 1:
                MoneyMade += GameParametersDatabase.Instance.CopOvertime1Badges * salaryMultiplier;
                break;
            case 2:
                MoneyMade += GameParametersDatabase.Instance.CopOvertime2Badges * salaryMultiplier;
                break;
            case 3:
                MoneyMade += GameParametersDatabase.Instance.CopOvertime3Badges * salaryMultiplier;
                break;
        }
    }

    /// <summary>
    /// Doubles for every full week since death while undeclared. Died on day 10 and now day 24
    /// gives 14 / 7 = 2, so a multiplier of 4.
    /// </summary>
    private int GetSalaryMultiplier()
    {
        var multiplier = 1;

        if (IsDead && !IsDeclaredDead)
        {
            multiplier = 1 << ((GameManager.State.Day - DayDied) / 7);
        }

        return multiplier;
    }

    /// <summary>
    /// The fine goes into the same accumulator as overtime, so it is settled on the next payday.
    /// </summary>
    private void FineForBeingAbsent()
    {
        if (IsFromOtherShift)
        {
            MoneyMade += GameParametersDatabase.Instance.CopAbsentOvertimePenalty;
        }
        else
        {
            MoneyMade += GameParametersDatabase.Instance.CopAbsentSalaryPenalty;
        }
    }

    private void ChangePoliticalView()
    {
        if (UnityEngine.Random.Range(0f, 100f) < GameParametersDatabase.Instance.PoliticalViewChangeChance)
        {
            PoliticalViews = PoliticalViews.GetOpposingView();
        }
    }

    private void CheckForAccident()
    {
        // Chances add up from no energy, drunkenness and bad gasoline. They are forced to zero if
        // the call forbids road deaths or this is the configured exempt cop.
        var accidentChancePercent = 0f;

        if (Energy == 0)
        {
            accidentChancePercent += GameParametersDatabase.Instance.CarAccidentChanceWhenNoEnergy;
        }

        if (IsDrunk)
        {
            accidentChancePercent += GameParametersDatabase.Instance.CarAccidentChanceWhenDrunk;
        }

        if (GameManager.State.BadGasoline)
        {
            accidentChancePercent += GameParametersDatabase.Instance.CarAccidentChanceBadGasoline;
        }

        if (!Call.CanDieOnTheRoad)
        {
            accidentChancePercent = 0f;
        }

        if (Id == GameParametersDatabase.Instance.InYourFaceCopId)
        {
            accidentChancePercent = 0f;
        }

        var haveAccident = UnityEngine.Random.Range(Single.Epsilon, 100f) < accidentChancePercent;

        if (!haveAccident)
        {
            return;
        }

        // An accident kills the employee, notifies the call and shows the death window, in that
        // order.
        Kill();

        Call.OnOfficerDiedInAccident(this);

        BaseWindowSingleton<EmployeeDiedWindow>.Instance.ShowAccident(this);
    }

    /// <summary>
    /// Two employees are equal when their Ids match, and no other state is compared.
    /// </summary>
    public bool Equals(Employee other)
    {
        return other.Id == Id;
    }

    /// <summary>
    /// Sorts by type first, with officers after other types. Ties are broken by Professionalism and
    /// then Badges, both ascending. A null sorts first.
    /// </summary>
    public int CompareTo(Employee other)
    {
        if (other == null)
        {
            return 1;
        }

        if (Type != other.Type)
        {
            return Type == ResourceTypes.Officer ? 1 : -1;
        }

        if (Professionalism != other.Professionalism)
        {
            return Professionalism.CompareTo(other.Professionalism);
        }

        if (Badges != other.Badges)
        {
            return Badges.CompareTo(other.Badges);
        }

        return 0;
    }
}
