/*
 * Holds every Investigation in the game state and fans the day cycle out to each of them.
 * StartTheDay resets the once-per-day simulation guard, forwards the call and registers a
 * start-of-day step that opens at most one queued gang investigation. Solved cases are counted,
 * and a case flagged to open a gang investigation queues that gang's id for a later day start.
 * Lookups by id go through a dictionary that is rebuilt lazily from the list.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class InvestigationCollection
{
  private bool investigationsSimulated;
  /// <summary>
  /// Cache for lookups by id; it is rebuilt from Investigations whenever the two counts differ, for
  /// example after Add or after loading.
  /// </summary>
  private Dictionary<string, Investigation> dic = new Dictionary<string, Investigation>();

  public InvestigationCollection()
  {
    Investigations = new List<Investigation>();
    GangInvestigationsToOpen = new List<string>();
  }

  public List<Investigation> Investigations { get; set; }
  public int NumCasesSolved { get; set; }
  public List<string> GangInvestigationsToOpen { get; set; }

  public Investigation this[int index]
  {
    get { return Investigations[index]; }
  }

  public Investigation this[string id]
  {
    get
    {
      if (dic.Count != Investigations.Count)
      {
        dic.Clear();
        for (int i = 0; i < Investigations.Count; i++)
        {
          var inv = Investigations[i];
          // On duplicate ids the later investigation in the list wins; an unknown id returns null.
          dic[inv.Id] = inv;
        }
      }
      Investigation investigation = null;
      dic.TryGetValue(id, out investigation);
      return investigation;
    }
  }

  public void OnDeserialization()
  {
    foreach (var investigation in Investigations)
    {
      investigation.OnDeserialization();
    }
  }

  public void StartTheDay()
  {
    investigationsSimulated = false;
    foreach (var investigation in Investigations)
    {
      investigation.StartTheDay();
    }

    // The step passes callback on to the window or calls it at once, so the day start continues in
    // both branches.
    DayManager.Instance.DoActionWhenStartingDay(
      callback =>
      {
        if (GangInvestigationsToOpen.Count > 0)
        {
          Gang gang = new Gang();
          // Queued gangs are opened first in, first out, one per day start.
          gang.Initialize(GangInvestigationsToOpen[0]);
          GangInvestigationsToOpen.RemoveAt(0);
          BaseWindowSingleton<FirstGangMemberCaughtWindow>.Instance.Show(gang, callback);
        }
        else
        {
          callback();
        }
      });
  }

  public void Add(Investigation investigation)
  {
    Investigations.Add(investigation);
  }

  public void Simulate()
  {
    // Investigations advance at most once per day and not at all from day NumDays - 1 onward; with
    // NumDays 10 that is day 9 and later.
    if (investigationsSimulated || GameManager.State.Day >= GameParametersDatabase.Instance.NumDays - 1)
    {
      return;
    }

    investigationsSimulated = true;

    foreach (var investigation in Investigations)
    {
      investigation.Simulate();
    }
  }

  public void EndTheDay()
  {
    foreach (var investigation in Investigations)
    {
      investigation.EndTheDay();
    }
  }

  public Investigation GetCurrentGangInvestigation(Gang gang)
  {
    foreach (var investigation in Investigations)
    {
      // Returns the first open case for the gang, or null when all of its cases are closed.
      if (!investigation.CaseIsClosed && investigation.Gang == gang)
      {
        return investigation;
      }
    }

    return null;
  }

  public void ReportSolvedCase(Investigation investigation)
  {
    // The count is raised on the collection held by GameManager.State, not through this instance.
    GameManager.State.Investigations.NumCasesSolved++;

    if (investigation.WillOpenGangInvestigation)
    {
      GangInvestigationsToOpen.Add(investigation.Gang.Id);
    }
  }
}
