/*
 * Runs the police arrest at one of an investigation's candidate locations. The constructor loads
 * the location's data by investigation id and arrest index and builds the title and description.
 * When officers arrive, the arrest fails if no living cops came or the lead detective is dead.
 * Otherwise a wrong location ends with no result, and a right location is resolved through a
 * scored random roll in Simulate. ExecuteResult records the result, hands out professionalism
 * changes, reports back to the Investigation and posts a crime report message.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using UnityEngine;

public class InvestigationArrest : Assignment
{

  /// <summary>
  /// Built once in the constructor: the localized prefix, then the suspect names joined by ", ".
  /// </summary>
  private string arrestTitle;
  private string description;
  private int arrestIndex;
  private InvestigationData.InvestigationArrestData data;
  /// <summary>
  /// Living employees among AllocatedResources, refilled by GetCops each time officers arrive.
  /// </summary>
  private List<Employee> Cops = new List<Employee>();

  public InvestigationArrest(Investigation investigation, int arrestIndex)
  {
    Investigation = investigation;
    this.arrestIndex = arrestIndex;

    // arrestIndex is zero-based and must be within the investigation's Arrests array.
    data = InvestigationDatabase.Instance[investigation.Id].Arrests[arrestIndex];

    Location = new Location(LocationDatabase.Instance[data.LocationId]);

    arrestTitle = TextDatabase.GetLocalizedText("InvestigationArrestTitle") + " ";
    // PossibleOffenders holds one-based suspect numbers, so 1 maps to SuspectNames[0]; {2, 3}
    // gives "prefix Name2, Name3".
    for (int i = 0; i < data.PossibleOffenders.Length; i++)
    {
      arrestTitle += investigation.SuspectNames[data.PossibleOffenders[i] - 1];
      if (i < data.PossibleOffenders.Length - 1)
      {
        arrestTitle += ", ";
      }
    }

    // The key uses a one-based index, so arrestIndex 0 reads "<Id>_LOCATIONDESC1".
    description = TextDatabase.GetLocalizedText(investigation.Id + "_LOCATIONDESC" + (arrestIndex + 1));

    Result = new CrimeResult();
  }

  public override string Title
  {
    get { return Investigation.Title; }
  }

  public string ArrestTitle
  {
    get
    {
      return arrestTitle;
    }
  }

  public override string Description
  {
    get { return description; }
  }

  public override bool TimedOut
  {
    // The arrest stops being actionable once the shift ends or the case is settled either way, by
    // all suspects caught or one escaped.
    get { return GameManager.State.ShiftFinished || Investigation.AllSuspectsCaught || Investigation.SuspectHasEscaped; }
  }

  public override Sprite Image
  {
    get { return Investigation.Image; }
  }

  public override PoliticalViewTypes PoliticalView
  {
    get { return Investigation.PoliticalView; }
  }

  public override Color Color
  {
    get { return GameParametersDatabase.Instance.InvesigationColor; }
  }

  public Employee LeadDetective
  {
    get { return Investigation.LeadDetective; }
  }

  public bool LeadDetectiveAvailable { get; internal set; }

  public bool IsWrongPlace
  {
    get
    {
      // A location with no actual offenders is a wrong place: it never produces a result other
      // than None and never changes professionalism.
      return data.ActualOffenders.Length == 0;
    }
  }

  public CrimeResult Result { get; private set; }
  public Investigation Investigation { get; private set; }

  public override void SendOfficers(List<Resource> resources)
  {
    if (LeadDetectiveAvailable)
    {
      // The lead detective goes to the front of the list only when flagged available; otherwise
      // only the chosen resources are sent.
      resources.Insert(0, LeadDetective);
    }
    base.SendOfficers(resources);
  }

  protected override void OnOfficersArrived()
  {
    GetCops();

    // A dead lead detective fails the arrest even when he was not sent and living cops did arrive.
    if (LeadDetective.IsDead || Cops.Count == 0)
    {
      FailBecauseNoCopsArrived();
      return;
    }

    if (IsWrongPlace)
    {
      ExecuteResult(CrimeResults.None);
      FinishCall(true, false);
      return;
    }

    Simulate();
  }

  void FailBecauseNoCopsArrived()
  { 
    // With cops missing, a real location takes the last possible result, which is not BestResult,
    // so the investigation is told the arrest did not succeed.
    if (IsWrongPlace)
    {
      ExecuteResult(CrimeResults.None);
    }
    else
    {
      List<CrimeResults> possibleResults = GeneratePossibleResults();
      ExecuteResult(possibleResults[possibleResults.Count - 1]);
    }
    FinishCall(false, false);
  }

  private void Simulate()
  {
    float jobPoints = CalculateJobPoints();
    float srm = CalculateSRM();
    // The random SRM percentage scales the job points; for example 80 points at 90 percent give a
    // score of 72.
    float jobScore = jobPoints * (srm / 100f);

    List<CrimeResults> possibleResults = GeneratePossibleResults();
    // data.Score is the only threshold passed for choosing between the two possible results.
    CrimeResults result = GetResultByScore<CrimeResults>(possibleResults, new int[] { data.Score }, jobScore);

    // Without the lead detective, a roll from 0 to 99 at or below the fail rate replaces the
    // scored result with the lesser one.
    if (!LeadDetectiveAvailable && Random.Range(0, 100) <= GameParametersDatabase.Instance.InvestigationArrestNoLeadFailRate)
    {
      result = CrimeResults.CopsUnharmed | CrimeResults.CiviliansUnharmed;
    }

    ExecuteResult(result);
    FinishCall(true, false);
  }

  private void ExecuteResult(CrimeResults result)
  {
    Debug.Log("Arrest results: " + result);
    Result.Result = result;

    // Professionalism changes are keyed by cop id, so a later call for the same cop overwrites the
    // earlier entry.
    if (!IsWrongPlace)
    {
      foreach (var cop in Cops)
      {
        if (cop.IsDead)
        {
          continue;
        }

        // Only BestResult earns the award; any other result gives each living cop the penalty.
        if (result == CrimeResults.BestResult)
        {
          Result.ProfessionalismChanges[cop.Id] = new ProfessionalismChange(cop, GameParametersDatabase.Instance.InvestigationArrestProfessionalismAward, false);
        }
        else
        {
          Result.ProfessionalismChanges[cop.Id] = new ProfessionalismChange(cop, GameParametersDatabase.Instance.InvestigationArrestProfessionalismPenalty, false);
        }
      }
    }

    // The investigation learns the index and whether the arrest fully succeeded; the report window
    // opens from the message's action with this arrest.
    Investigation.OnArrestLocationInvestigated(arrestIndex, result == CrimeResults.BestResult);
    MessageList.Instance.AddNewMessage(Investigation.Title, TextDatabase.GetLocalizedText("CrimeReportMessage"), () => BaseWindowSingleton<CrimeReportWindow>.Instance.Show(this));
  }

  private float CalculateSRM()
  {
    var min = GameParametersDatabase.Instance.MinCrimeSRMPercent;
    var max = GameParametersDatabase.Instance.MaxCrimeSRMPercent;

    // SWAT only raises the upper bound, so it widens the random range upward without lifting the
    // minimum.
    if (HasSwat)
    {
      max += GameParametersDatabase.Instance.SwatSRMChangePercent;
    }

    return Random.Range(min, max);
  }

  private List<CrimeResults> GeneratePossibleResults()
  {
    var results = new List<CrimeResults>();
    // Order matters: FailBecauseNoCopsArrived takes the last entry as the failure result.
    results.Add(CrimeResults.BestResult);
    results.Add(CrimeResults.CopsUnharmed | CrimeResults.CiviliansUnharmed);
    return results;
  }

  private void GetCops()
  {
    Cops.Clear();
    for (int i = 0; i < AllocatedResources.Count; i++)
    {
      var cop = AllocatedResources[i] as Employee;
      if (cop != null)
      {
        if (cop.IsDead)
        {
          // Dead employees are removed from AllocatedResources in place; i is stepped back so the
          // element shifted into this slot is not skipped.
          AllocatedResources.Remove(cop);
          i--;
        }
        else
        {
          Cops.Add(cop);
        }
      }
    }
  }
}
