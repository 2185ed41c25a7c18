/*
 * Keeps the candidate pool as a list of employee id strings, which is the part that gets
 * serialized, plus a cache of Employee objects built from those ids. Every property that reads the
 * cache first compares the two counts and rebuilds the cache if they differ. RefreshList fills the
 * id list from the employee database, skipping hired staff and capping officers and detectives,
 * then CheckForBackers completes the backer pair. MakeCandidatesAvailable adds ids that match a
 * filter, first dropping officers that don't match so the officer cap still holds. Hire sets up
 * the employee, adds it to the staff, and removes it from both the id list and the cache.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using UnityEngine;

[System.Serializable]
public class CandidateCollection : List<string> 
{
    #region Private Fields

    /// <summary>
    /// These two ids are handled as a pair by CheckForBackers. If one is in the pool, the other is
    /// added unless it is already listed or hired.
    /// </summary>
    private const string BackerId1 = "COP1053";
    private const string BackerId2 = "COP1025";

    /// <summary>
    /// Cache of Employee objects built from the ids in the base list. It is only rebuilt when its
    /// count differs from the id count, so changes that keep the two counts equal are not picked
    /// up.
    /// </summary>
    List<Employee> candidates = new List<Employee>();
    #endregion

    #region Public Properties

    /// <summary>
    /// Gets the candidates.
    /// </summary>
    /// <value>The candidates.</value>
    [XmlIgnore]
    public List<Employee> Candidates
    {
        get { 
            // The counts differ after deserialization, which fills only the base list because this
            // property is XmlIgnore. They also differ after ids are added or removed without a
            // rebuild.
            if(candidates.Count != Count)
            {
                InitializeCandidates();
            }
            return candidates; 
        }
    }

    /// <summary>
    /// Gets the number of cops.
    /// </summary>
    /// <value>The number of cops.</value>
    public int NumCops
    {
        get
        {
            if (candidates.Count != Count)
            {
                InitializeCandidates();
            }

            int officerCount = 0;
            for (int i = 0; i < candidates.Count; i++)
            {
                if (candidates[i].Type == ResourceTypes.Officer)
                {
                    officerCount++;
                }
            }
            return officerCount;
        }
    }

    /// <summary>
    /// Gets the number of detectives.
    /// </summary>
    /// <value>The number of detectives.</value>
    public int NumDetectives
    {
        get
        {
            if (candidates.Count != Count)
            {
                InitializeCandidates();
            }

            int detectiveCount = 0;
            for (int i = 0; i < candidates.Count; i++)
            {
                if (candidates[i].Type == ResourceTypes.Detective)
                {
                    detectiveCount++;
                }
            }
            return detectiveCount;
        }
    }

    /// <summary>
    /// Gets the number possible hires.
    /// </summary>
    /// <value>The number possible hires.</value>
    public int NumPossibleHires
    {
        get
        {
            if (candidates.Count != Count)
            {
                InitializeCandidates();
            }

            // Example: CopSlots 5 and 3 cops on staff leave 2 openings. With 4 officer candidates
            // the clamp gives 2, and with 1 it gives 1. If staff exceed the slots the result is
            // negative and clamps to 0. NumCops on the right is this pool's count, not the
            // staff's.
            int numOfficersHires = GameManager.State.Employees.CopSlots - GameManager.State.Employees.NumCops;
            numOfficersHires = Mathf.Clamp(numOfficersHires, 0, NumCops);

            int numDetevtivesHires = GameManager.State.Employees.DetectivesSlots - GameManager.State.Employees.NumDetectives;
            numDetevtivesHires = Mathf.Clamp(numDetevtivesHires, 0, NumDetectives);

            return numOfficersHires + numDetevtivesHires;
        }
    }
    #endregion

    #region Public methods

    /// <summary>
    /// Refreshes the list of candidates if needed.
    /// </summary>
    public void RefreshListIfNeeded()
    {
        // With an interval of 7, the list refreshes on days 1, 8, 15 and so on. With an interval
        // of 1, Day % 1 is always 0, so the list refreshes only when the pool is empty.
        if (GameManager.State.Day % GameParametersDatabase.Instance.CandidatesRefeshDays == 1 || Count == 0)
        {
            RefreshList();
        }
    }

    /// <summary>
    /// Refreshes the list if there's no candidates.
    /// </summary>
    public void RefreshListIfNoCandidates()
    {
        if(Count == 0)
        {
            RefreshList();
        }
    }

    /// <summary>
    /// Hire the specified employee and add to the list.
    /// </summary>
    /// <param name="employee">Employee.</param>
    public void Hire(Employee employee, Shifts shift)
    {
        employee.Shift = shift;
        employee.HireDay = GameManager.State.Day;

        if(GameManager.State.LabourUnion.PoliticalViewServiceBought)
        {
            employee.PoliticalViewKnown = true;
        }

        GameManager.State.Employees.Employees.Add(employee);
        // The employee is removed from both the id list and the cache. This keeps the two counts
        // equal, so the cache is not rebuilt and later reads don't recreate it.
        this.Remove(employee.Id);
        candidates.Remove(employee);
    }

    /// <summary>
    /// Makes candidates available.
    /// </summary>
    /// <param name="match">Match.</param>
    /// <param name="matchData">Match data.</param>
    /// <param name="numNeeded">Number needed.</param>
    public void MakeCandidatesAvailable(System.Predicate<Employee> match, System.Predicate<EmployeeData> matchData, int numNeeded)
    {
        List<Employee> candidatesInArea = Candidates.FindAll(match);

        //Do we need more candidates?
        if (candidatesInArea.Count < numNeeded)
        {
            int numExtraMatches = numNeeded - candidatesInArea.Count;

            // Example: cap 10, 8 officer candidates, 5 extra needed. The pool has room for 2, so
            // up to 3 officers that don't match are dropped. The result is clamped to
            // 0..numNeeded.
            int maxLosses = Mathf.Clamp(numExtraMatches - (GameParametersDatabase.Instance.MaxCopCandidates - NumCops), 0, numNeeded);

            //Clear extra cops
            while (maxLosses > 0)
            {
                // Removing from both lists keeps the counts in step, so the NumCops read below
                // counts the cache as it is now.
                var cop = candidates.Find(c => !match(c) && c.Type == ResourceTypes.Officer);

                if(cop == null)
                {
                    break;
                }

                candidates.Remove(cop);
                this.Remove(cop.Id);
                maxLosses--;
            }

            // Caps the number of additions by the officer room left, whatever the type of each
            // added entry. Continuing the example: after 3 removals, NumCops is 5, so min(5, 5) =
            // 5.
            numExtraMatches = Mathf.Min(numExtraMatches, GameParametersDatabase.Instance.MaxCopCandidates - NumCops);

            // A filtered copy of the database list is passed to Randomize, so the database's own
            // list is never handed to it.
            var data = new List<EmployeeData>(EmployeeDatabase.Instance.Items).FindAll(matchData).Randomize();

            for (int i = 0; i < data.Count && numExtraMatches > 0; i++)
            {
                EmployeeData employeeData = data[i];

                // Ids already on staff or already in the pool are skipped, so the loop may end
                // with fewer additions than requested.
                if (GameManager.State.Employees.Contains(employeeData.Id) || Contains(employeeData.Id))
                {
                    continue;
                }

                Add(employeeData.Id);
                numExtraMatches--;
            }

            // New ids were added, so the cache is rebuilt to create their Employee objects.
            InitializeCandidates();
        }
    }
    #endregion

    #region Private Methods

    private void RefreshList()
    {
        this.Clear();

        List<EmployeeData> data = new List<EmployeeData>(EmployeeDatabase.Instance.Items).Randomize();

        int numOfficers = 0;
        int numDetectives = 0;
        foreach (var employeeData in data)
        {
            //If employee's been hired, he's not a candidate
            if (GameManager.State.Employees.Contains(employeeData.Id))
            {
                continue;
            }

            // This configured id is never offered as a candidate by a refresh.
            if (employeeData.Id == GameParametersDatabase.Instance.InYourFaceCopId)
            {
                continue;
            }

            // Only officers and detectives are capped; ids of any other type are always added.
            if ((employeeData.Type == ResourceTypes.Officer && numOfficers >= GameParametersDatabase.Instance.MaxCopCandidates) ||
                (employeeData.Type == ResourceTypes.Detective && numDetectives >= GameParametersDatabase.Instance.MaxDetectiveCandidates))
            {
                continue;
            }

            Add(employeeData.Id);

            if (employeeData.Type == ResourceTypes.Officer)
            {
                numOfficers++;
            }
            else if (employeeData.Type == ResourceTypes.Detective)
            {
                numDetectives++;
            }
        }

        //They want to make sure both criminals are always available, not just one.
        CheckForBackers();

        // CheckForBackers can push the pool past the caps. It runs before the rebuild so that any
        // backer it adds gets an Employee object.
        InitializeCandidates();
    }

    void CheckForBackers()
    {
        // If both ids are already present, neither branch adds anything.
        if(Contains(BackerId1))
        {
            if(!Contains(BackerId2) && !GameManager.State.Employees.Contains(BackerId2))
            {
                Add(BackerId2);
            }
        }
        else if(Contains(BackerId2))
        {
            if (!Contains(BackerId1) && !GameManager.State.Employees.Contains(BackerId1))
            {
                Add(BackerId1);
            }
        }
    }

    private void InitializeCandidates()
    {
        // Every Employee is recreated from its id, so any state set on the old cached objects is
        // lost on each rebuild. The sort uses Employee's own default comparison.
        candidates.Clear();
        foreach (var key in this)
        {
            Employee employee = new Employee();
            employee.Initialize(key);
            candidates.Add(employee);
        }
        candidates.Sort();
    }
    #endregion
}
