/*
 * Tracks one dispatched call from sending officers until the call is finished. SendOfficers
 * records the resources, resets the timers and starts a route. Update then advances travel time
 * until the route duration plus an execution delay have passed. At that point it picks the senior
 * cop and the political mix and calls OnOfficersArrived. Subclasses hook OnOfficersSent,
 * OnOfficersArrived and OnUpdate, and end the call with FinishCall, which sends resources back and
 * either ends or reverses the route. Initialize must run before Location, Time or PoliticalView
 * are read, because they come from the stored call data.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Xml.Serialization;

public class Assignment
{
    public string Id { get; set; }

    public virtual PoliticalViewTypes PoliticalView { get { return data.PoliticalView; } }

    /// <summary>
    /// Title and Description look up text keys built from Id plus a suffix, so Id must already be
    /// set, normally by Initialize.
    /// </summary>
    public virtual string Title { get { return TextDatabase.GetLocalizedText(Id + "_TITLE"); } }
    public virtual string Description { get { return TextDatabase.GetLocalizedText(Id + "_DESC"); } }
    public virtual Sprite Image { get { return null; } }
    public virtual SVGImporter.SVGAsset VectorImage { get { return null; } }

    public virtual float Time { get; set; }
    /// <summary>
    /// When Location is null, InitializeNavigation builds no route and uses a fixed travel duration
    /// instead.
    /// </summary>
    [XmlIgnore]
    public Location Location { get; protected set; }

    public virtual Color Color { get { return Color.white; } }
    public virtual Color TextColor { get { return Color.white; } }
    public virtual bool IsCritical { get { return false; } }
    public virtual bool TimedOut { get { return false; } }

    [XmlIgnore]
    public List<Resource> AllocatedResources { get; private set; }

    [XmlIgnore]
    public bool HasSwat { get; private set; }
    [XmlIgnore]
    public bool HasPaddyWagon { get; private set; }
    public bool CopsAreOfDifferentViews { get; set; }
    [XmlIgnore]
    public Employee HighestRankingCop { get; private set; }
    public bool OfficersSent { get; set; }
    /// <summary>
    /// TravelTimer counts up to TravelDuration, and their ratio is the fill shown on the route.
    /// </summary>
    public float TravelTimer { get; set; }
    public float TravelDuration { get; set; }
    public bool OfficersArrived { get; set; }
    public bool SuccessfullyArrived { get; set; }
    public bool IsCallFinished { get; set; }
    /// <summary>
    /// When true, reaching the call or losing every officer also finishes the route at once.
    /// </summary>
    protected bool IsReinforcement { get; set; }

    SingleRoutePlanner routePlanner;
    CallData data;
    /// <summary>
    /// Time spent at the destination after travel. Arrival counts only once this exceeds
    /// CallExecutionDuration.
    /// </summary>
    float executionTimer;

    public Assignment()
    {
        AllocatedResources = new List<Resource>();
    }

    public virtual bool CanDieOnTheRoad { get { return true; } }

    /// <summary>
    /// Sums each resource's additive points, multiplies their factors, and returns the sum times
    /// the product. Example: points 3 and 5 with factors 1.5 and 2 give 8 × 3 = 24. With no
    /// resources the result is 0.
    /// </summary>
    public float CalculateJobPoints()
    {
        float jp = 0;
        float multiplier = 1;

        foreach (var res in AllocatedResources)
        {
            jp += res.GetAdditiveJP(this);
            multiplier *= res.GetMultiplicativeJP(this);
        }

        float result = jp * multiplier;

        return result;
    }

    public virtual void SendOfficers(List<Resource> resources)
    {
        // Navigation is set up first so TravelDuration is known before the timers reset. The route
        // itself starts last, after the resources and flags are in place.
        InitializeNavigation();

        AllocatedResources.Clear();
        AllocatedResources.AddRange(resources);

        OfficersSent = true;

        IsCallFinished = false;
        SuccessfullyArrived = false;

        TravelTimer = 0;
        executionTimer = 0;

        foreach (Resource res in resources)
        {
            res.SendToCall(this);
        }

        // Swat and paddy wagon are found by matching the shared instances held in the game state.
        HasSwat = resources.Contains(GameManager.State.Swat);
        HasPaddyWagon = resources.Contains(GameManager.State.PaddyWagon);

        OnOfficersSent();

        if (routePlanner != null)
            routePlanner.Start();
    }

    /// <summary>
    /// A map loaded again draws the route of officers on the road anew; Update puts its fill back.
    /// </summary>
    public void RestoreRoute()
    {
        // Unlike SendOfficers, this leaves the timers and resources as they are, so the fill
        // resumes from the current TravelTimer.
        InitializeNavigation();
        if (routePlanner != null)
            routePlanner.Start();
    }

    public virtual void RefuseToSendOfficers()
    {
    }

    /// <summary>
    /// Drops the dead employee. Only when two or fewer resources remain does it check whether any
    /// Employee is left. If none is, the call counts as arrived with nobody aboard, and
    /// OnOfficersArrived runs without PrepareResources or OnArrivedAtCall. Example: a cop and a
    /// paddy wagon lose the cop, leaving one non-employee, so the call is treated as arrived.
    /// </summary>
    public void OnOfficerDiedInAccident(Employee employee)
    {
        AllocatedResources.Remove(employee);
        if (AllocatedResources.Count <= 2)
        {
            bool everyOneOnCarDied = true;
            foreach (var r in AllocatedResources)
            {
                if (r is Employee)
                {
                    everyOneOnCarDied = false;
                    break;
                }
            }

            if (everyOneOnCarDied)
            {
                OfficersArrived = true;
                OnOfficersArrived();

                if (IsReinforcement && routePlanner != null)
                    routePlanner.Finish();
            }
        }
    }

    public void Update(float deltaTime)
    {
        // While on the road, the fill grows as TravelTimer / TravelDuration. Once travel is over,
        // the timer is pinned at TravelDuration, the route blinks, and executionTimer counts the
        // stay. Example: with TravelDuration 10 and CallExecutionDuration 2, arrival fires on the
        // first frame after about 12 seconds.
        if (OfficersSent && !OfficersArrived)
        {
            TravelTimer += deltaTime;
            if (routePlanner != null) routePlanner.OverrideFill(TravelTimer / TravelDuration);

            if (TravelTimer >= TravelDuration)
            {
                TravelTimer = TravelDuration;

                executionTimer += deltaTime;

                if (routePlanner != null) routePlanner.Blink();

                if (executionTimer > GameParametersDatabase.Instance.CallExecutionDuration)
                {
                    OfficersArrived = true;

                    // PrepareResources runs before OnOfficersArrived, so subclasses see
                    // HighestRankingCop and CopsAreOfDifferentViews up to date.
                    PrepareResources();
                    foreach (Resource r in AllocatedResources)
                        r.OnArrivedAtCall();

                    OnOfficersArrived();

                    if (IsReinforcement && routePlanner != null)
                        routePlanner.Finish();
                }
            }
        }

        // OnUpdate runs every frame, whether or not officers are on the road.
        OnUpdate(deltaTime);
    }

    protected virtual void OnUpdate(float deltaTime)
    {
    }

    protected void Initialize(CallData data)
    {
        this.data = data;

        Id = data.Id;
        Location = new Location(LocationDatabase.Instance[data.LocationId]);

        Time = GameUtilities.DataTimeToGameTime(data.Time);
    }

    protected virtual void OnOfficersSent()
    {
    }

    protected virtual void OnOfficersArrived()
    {
    }

    /// <summary>
    /// Marks the call finished and, on success, counts one Swat use for today if Swat was sent.
    /// Every resource except dead employees goes back, either instantly or along the road. If any
    /// of them reports IsGoingBack, the route plays in reverse; otherwise it ends. On failure the
    /// resource list is emptied. The card list refresh comes last so it shows the final state.
    /// </summary>
    protected void FinishCall(bool successfullyArrived, bool goBackInstantly)
    {
        IsCallFinished = true;
        SuccessfullyArrived = successfullyArrived;
        if (SuccessfullyArrived)
        {
            if (HasSwat)
                GameManager.State.Swat.UseCountToday++;
        }

        bool hasReinforcement = false;

        foreach (Resource res in AllocatedResources)
        {
            Employee cop = res as Employee;
            if (cop != null && cop.IsDead)
                continue;

            if (goBackInstantly)
                res.GoBackInstantly();
            else
                res.GoBack();

            if (res.IsGoingBack)
            {
                hasReinforcement = true;
            }
        }

        if (!successfullyArrived)
        {
            AllocatedResources.Clear();
        }

        if (routePlanner != null)
        {
            if (hasReinforcement)
                routePlanner.GoBack();
            else
                routePlanner.Finish();
        }

        MapCardList.Instance.UpdateCards();
    }

    /// <summary>
    /// Takes the first result whose threshold in scores the score reaches, pairing results and
    /// scores by index, and falls back to the last result. It then rolls 0 to 100 for a fluke:
    /// above 100 minus the number of other results, it takes the first other result copy[i] for
    /// which the dice exceeds 99 minus i. Example: score 40 with scores {80, 50, 30} picks
    /// results[2]. With four results, a dice of 98.5 passes 97 and picks copy[1].
    /// </summary>
    protected T GetResultByScore<T>(List<T> results, int[] scores, float score)
    {
        T result = results[results.Count - 1];
        for (int i = 0; i < scores.Length && i < results.Count; i++)
        {
            if (score >= scores[i])
            {
                result = results[i];
                break;
            }
        }

        float dice = UnityEngine.Random.Range(0f, 100f);
        List<T> copy = new List<T>(results);
        copy.Remove(result);
        if (dice > 100f - copy.Count)
        {
            for (int i = 0; i < copy.Count; i++)
            {
                if (dice > 100f - i - 1f)
                {
                    result = copy[i];
                    Debug.Log("fluke ;)");
                    break;
                }
            }
        }

        return result;
    }

    /// <summary>
    /// Living employees among the resources, optionally only those working today, sorted ascending
    /// by the same CompareTo that PrepareResources uses. The greatest therefore comes last.
    /// </summary>
    protected List<Employee> GetSortedEmployeeList(bool onlyFromThisShift)
    {
        List<Employee> employees = new List<Employee>();
        foreach (Resource res in AllocatedResources)
        {
            var employee = res as Employee;
            if (employee == null || employee.IsDead)
                continue;

            if (onlyFromThisShift && !employee.IsWorkingToday)
                continue;

            employees.Add(employee);
        }

        employees.Sort();

        return employees;
    }

    /// <summary>
    /// Kills a random number of today's living cops from the front of the sorted list and returns
    /// them. The upper bound of an int Random.Range is exclusive, so five cops with
    /// howManyNotToKill 1 give 1 to 4 deaths. When there are no more cops than howManyNotToKill,
    /// nobody dies. The cop whose Id is InYourFaceCopId is skipped without a replacement.
    /// </summary>
    protected List<Employee> KillAFewCops(int howManyNotToKill)
    {
        List<Employee> deadCops = new List<Employee>();

        List<Employee> cops = GetSortedEmployeeList(true);
        if (cops.Count <= howManyNotToKill)
            return deadCops;

        int amount = UnityEngine.Random.Range(1, cops.Count - howManyNotToKill + 1);
        for (int i = 0; i < amount; i++)
        {
            var c = cops[i];
            if (c.Id == GameParametersDatabase.Instance.InYourFaceCopId)
                continue;

            c.Kill();
            deadCops.Add(c);
        }

        return deadCops;
    }

    /// <summary>
    /// Scans living employees for the greatest by CompareTo and for differing political views. pt
    /// takes the view of the first cop met while it is still Neutral, so the order matters: a view
    /// followed by a Neutral cop flags a difference, while Neutral followed by that same view does
    /// not.
    /// </summary>
    private void PrepareResources()
    {
        HighestRankingCop = null;
        CopsAreOfDifferentViews = false;

        var pt = PoliticalViewTypes.Neutral;
        for (int i = 0; i < AllocatedResources.Count; i++)
        {
            var res = AllocatedResources[i];
            var e = res as Employee;
            if (e == null || e.IsDead)
                continue;

            if (HighestRankingCop == null || e.CompareTo(HighestRankingCop) > 0)
            {
                HighestRankingCop = e;
            }

            if (pt == PoliticalViewTypes.Neutral)
            {
                pt = e.PoliticalViews;
            }
            else
            {
                if (e.PoliticalViews != pt)
                    CopsAreOfDifferentViews = true;
            }
        }
    }

    /// <summary>
    /// Without a Location, travel time falls back to CallTravelDuration2 and routePlanner is left
    /// as it is. Otherwise a planner is fetched for this assignment, aimed at the location, and its
    /// travel time is used.
    /// </summary>
    private void InitializeNavigation()
    {
        if (Location == null)
        {
            TravelDuration = GameParametersDatabase.Instance.CallTravelDuration2;
            return;
        }

        routePlanner = MapRoutePlanner.GetRoutePlanner(this);
        routePlanner.SetGoal(Location.Position);

        TravelDuration = routePlanner.TravelDuration;
    }
}
