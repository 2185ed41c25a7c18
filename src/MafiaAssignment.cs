/*
 * Tracks a mafia request, either tied to a crime or to an investigation, from creation to success
 * or failure. Initialize or OnDeserialization must run first, since most properties read the
 * loaded data and crime data. After the coma end day with the old mafia still in power, a request
 * shows up only half the time and its money reward and failure penalty are halved. Fail and
 * Succeed change mafia loyalty and update the backlog message, whose progress SetBacklogMessageId
 * also syncs to an outcome reached earlier.
 */
using System;
using System.Xml.Serialization;
using UnityEngine;

[Serializable]
public class MafiaAssignment
{
  private MafiaAssignmentData data;
  /// <summary>
  /// Loaded only when the data names a crime; LocationName and CrimeTime read it, so they need a
  /// crime assignment.
  /// </summary>
  private CrimeData crimeData;

  private bool failed;
  private bool successful;

  /// <summary>
  /// Scales the money reward and the failure penalties, but not the loyalty rewards given in
  /// Succeed.
  /// </summary>
  private float multiplier = 1;

  public MafiaAssignment()
  {
  }

  public string Id { get; set; }

  public float Time
  {
    get { return GameUtilities.DataTimeToGameTime(data.Time); }
  }

  public bool IsCrimeAssignment
  {
    get { return !string.IsNullOrEmpty(data.CrimeId); }
  }

  public string CrimeId
  {
    get
    {
      if (IsCrimeAssignment)
      {
        return crimeData.Id;
      }
      return null;
    }
  }

  public string LocationName
  {
    get { return TextDatabase.GetLocalizedText(crimeData.LocationId + "_NAME"); }
  }

  public string CrimeTime
  {
    get
    {
      var date = new DateTime();
      // Fractional hours become minutes: 13.5 gives "13:30".
      return date.AddHours(crimeData.Time).ToString("HH:mm");
    }
  }

  public string InvestigationId
  {
    get { return data.InvestigationId; }
  }

  public int Reward
  {
    // Rounding follows Mathf.RoundToInt: a reward of 25 at 0.5 gives 12.5, which rounds to 12.
    get { return Mathf.RoundToInt(data.Reward * multiplier); }
  }

  public string From
  {
    get
    {
      if (IsFromNewMafia)
      {
        return GameManager.State.Mafia.NewMafiaBossName;
      }

      return GameManager.State.Mafia.OldMafiaBossName;
    }
  }

  public int DeadlineDay { get; set; }
  public float DeadlineTime { get; set; }

  public bool IsFromNewMafia
  {
    get
    {
      // From the coma end day on, the sender follows the live mafia state; before it, the flag in
      // the data decides.
      if (GameManager.State.Day >= GameParametersDatabase.Instance.ComaEndDay)
      {
        return GameManager.State.Mafia.IsNewMafia;
      }

      return data.NewMafia;
    }
  }

  [XmlIgnore]
  public bool ShouldShowUp { get; private set; }

  public int BacklogMessageId { get; set; }

  public void Initialize(MafiaAssignmentData data)
  {
    this.data = data;
    Id = data.Id;
    if (!string.IsNullOrEmpty(data.CrimeId))
    {
      crimeData = CrimeDatabase.Instance[data.CrimeId];
    }

    ShouldShowUp = true;
    // This uses a strict day comparison, while IsFromNewMafia uses greater than or equal.
    if (GameManager.State.Day > GameParametersDatabase.Instance.ComaEndDay && !GameManager.State.Mafia.IsNewMafia)
    {
      ShouldShowUp = UnityEngine.Random.Range(0, 100) < 50;
      multiplier = 0.5f;
    }
  }

  public void OnDeserialization()
  {
    // Only Id is needed to rebuild the data and crime data from the databases; ShouldShowUp is set
    // to true again.
    data = MafiaAssignmentDatabase.Instance[Id];
    ShouldShowUp = true;
    if (!string.IsNullOrEmpty(data.CrimeId))
    {
      crimeData = CrimeDatabase.Instance[data.CrimeId];
    }
  }

  public void SetBacklogMessageId(int messageId)
  {
    BacklogMessageId = messageId;

    // The message id can arrive after the outcome, so the stored outcome is replayed onto the new
    // message.
    if (failed)
    {
      GameManager.State.Backlog.SetMessageProgress(BacklogMessageId, BacklogItemProgress.Fail);
    }
    else if (successful)
    {
      GameManager.State.Backlog.SetMessageProgress(BacklogMessageId, BacklogItemProgress.Success);
    }
    else
    {
      GameManager.State.Backlog.SetMessageProgress(BacklogMessageId, BacklogItemProgress.InProgress);
    }
  }

  public void Fail()
  {
    failed = true;

    if (IsCrimeAssignment)
    {
      // Penalties are scaled and rounded before being added to loyalty.
      GameManager.State.Mafia.Loyalty += Mathf.RoundToInt(GameParametersDatabase.Instance.MafiaCrimeAssignmentLoyaltyPenalty * multiplier);
    }
    else
    {
      GameManager.State.Mafia.Loyalty += Mathf.RoundToInt(GameParametersDatabase.Instance.MafiaInvestigationAssignmentLoyaltyPenalty * multiplier);
    }

    GameManager.State.Backlog.SetMessageProgress(BacklogMessageId, BacklogItemProgress.Fail);
  }

  public void Succeed()
  {
    successful = true;

    if (IsCrimeAssignment)
    {
      GameManager.State.Mafia.Loyalty += GameParametersDatabase.Instance.MafiaCrimeAssignmentLoyaltyReward;
    }
    else
    {
      GameManager.State.Mafia.Loyalty += GameParametersDatabase.Instance.MafiaInvestigationAssignmentLoyaltyReward;
    }

    GameManager.State.Jack.Earn(Reward);

    GameManager.State.Backlog.SetMessageProgress(BacklogMessageId, BacklogItemProgress.Success);
  }

  /// <summary>
  /// The day is compared first, and the hour only on the deadline day; with a deadline of 14.0 on
  /// day 3, 13.9 on day 3 is not past, 14.0 is.
  /// </summary>
  public bool HasPastDealine()
  {
    if (GameManager.State.Day < DeadlineDay)
    {
      return false;
    }

    if (GameManager.State.Day > DeadlineDay)
    {
      return true;
    }

    return GameManager.State.HoursPassed >= DeadlineTime;
  }
}
