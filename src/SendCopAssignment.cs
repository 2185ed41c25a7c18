/*
 * A request from City Hall or a mafia family to send a number of cops. The constructor resolves
 * which side sends it and, for the old mafia between the coma end day and the second blackout
 * start, a 50 percent show-up roll with a halved penalty; an eliminated mafia's requests never
 * show. IsValid is rechecked against the current state. Refusing costs loyalty with the sender.
 * Helping a mafia is reported to the labour union. On arrival, City Hall cops stay at the
 * location, while a mafia job finishes at once.
 */
using System.Xml.Serialization;
using UnityEngine;

public class SendCopAssignment : Assignment
{
  private SendCopAssignmentData data;
  private SendCopAssignmentGivers from;

  private bool shouldShowUp = true;
  private float multiplier = 1f;

  public SendCopAssignment(SendCopAssignmentData data)
  {
    this.data = data;
    Time = GameUtilities.DataTimeToGameTime(data.Time);

    from = data.From;

    if (from == SendCopAssignmentGivers.BothMafia)
    {
      // BothMafia is resolved here to whichever family is in power at creation, so Title and
      // IsValid never see it.
      from = GameManager.State.Mafia.IsNewMafia ? SendCopAssignmentGivers.NewMafia : SendCopAssignmentGivers.OldMafia;
    }

    if (from == SendCopAssignmentGivers.OldMafia)
    {
      if (!GameManager.State.Mafia.IsNewMafia && GameManager.State.Day > GameParametersDatabase.Instance.ComaEndDay
        && GameManager.State.Day <= GameParametersDatabase.Instance.SecondBlackoutStartDay)
      {
        shouldShowUp = Random.Range(0, 100) < 50;
        multiplier = 0.5f;
      }
    }

    if (from == SendCopAssignmentGivers.OldMafia || from == SendCopAssignmentGivers.NewMafia)
    {
      if (GameManager.State.Mafia.IsEliminated)
      {
        shouldShowUp = false;
      }
    }
  }

  public override string Title
  {
    get
    {
      switch (from)
      {
        case SendCopAssignmentGivers.CityHall:
          return TextDatabase.GetLocalizedText("MunicipalAssignmentTitle");
        case SendCopAssignmentGivers.OldMafia:
          return string.Format(TextDatabase.GetLocalizedText("MafiaSendCopAssignmentTitle"),
            GameManager.State.Mafia.OldMafiaFamilyName);
        case SendCopAssignmentGivers.NewMafia:
          return string.Format(TextDatabase.GetLocalizedText("MafiaSendCopAssignmentTitle"),
            GameManager.State.Mafia.NewMafiaFamilyName);
        default:
          // Any sender other than City Hall or one of the two mafia families throws.
          throw new System.ApplicationException("Invalid sender: " + from);
      }
    }
  }

  public override SVGImporter.SVGAsset VectorImage
  {
    get
    {
      // City Hall always uses its own image; mafia calls pick one of four by snow and day or
      // night.
      if (from == SendCopAssignmentGivers.CityHall)
      {
        return Resources.Load<SVGImporter.SVGAsset>("Messages/SendCop/MunicipalAssignment");
      }
      if (GameManager.State.IsSnowing)
      {
        if (GameManager.State.IsDay)
        {
          return Resources.Load<SVGImporter.SVGAsset>("Messages/SendCop/CallDaySnow");
        }
        else
        {
          return Resources.Load<SVGImporter.SVGAsset>("Messages/SendCop/CallNightSnow");
        }
      }
      else
      {
        if (GameManager.State.IsDay)
        {
          return Resources.Load<SVGImporter.SVGAsset>("Messages/SendCop/CallDay");
        }
        else
        {
          return Resources.Load<SVGImporter.SVGAsset>("Messages/SendCop/CallNight");
        }
      }
    }
  }

  public override string Description
  {
    get { return TextDatabase.GetLocalizedText(data.Id + "_MESSAGE"); }
  }

  public override bool CanDieOnTheRoad
  {
    get { return false; }
  }

  public int NumNeededCops
  {
    get { return data.NumCops; }
  }

  public string From
  {
    get
    {
      if (from == SendCopAssignmentGivers.CityHall)
      {
        return TextDatabase.GetLocalizedText("CityHall");
      }

      if (from == SendCopAssignmentGivers.NewMafia)
      {
        return GameManager.State.Mafia.NewMafiaBossName;
      }

      return GameManager.State.Mafia.OldMafiaBossName;
    }
  }

  public bool IsValid
  {
    get
    {
      if (!shouldShowUp)
      {
        return false;
      }

      switch (from)
      {
        case SendCopAssignmentGivers.CityHall:
          // City Hall requests lapse once the labour union's NoMunicipalServiceBought flag is set.
          return !GameManager.State.LabourUnion.NoMunicipalServiceBought;
        case SendCopAssignmentGivers.OldMafia:
          // A mafia request stays valid only while its family holds power, so a change of power
          // voids pending ones.
          return !GameManager.State.Mafia.IsNewMafia;
        case SendCopAssignmentGivers.NewMafia:
          return GameManager.State.Mafia.IsNewMafia;
        default:
          throw new System.ApplicationException("Invalid sender: " + from);
      }
    }
  }

  public override void SendOfficers(System.Collections.Generic.List<Resource> resources)
  {
    base.SendOfficers(resources);

    // Only mafia requests count as illegal activity, reported after the base send.
    if (from != SendCopAssignmentGivers.CityHall)
    {
      GameManager.State.LabourUnion.ReportIllegalActivity();
    }
  }

  public override void RefuseToSendOfficers()
  {
    if (from == SendCopAssignmentGivers.CityHall)
    {
      GameManager.State.CityHall.Loyalty += data.Penalty;
    }
    else
    {
      // The City Hall penalty is applied as is; the mafia penalty is scaled by the multiplier and
      // rounded.
      GameManager.State.Mafia.Loyalty += Mathf.RoundToInt(data.Penalty * multiplier);
    }
  }

  /// <summary>
  /// The empty override means no per-update work is done for this assignment.
  /// </summary>
  protected override void OnUpdate(float deltaTime)
  {

  }

  protected override void OnOfficersArrived()
  {
    if (from == SendCopAssignmentGivers.CityHall)
    {
      foreach (var resource in AllocatedResources)
      {
        // City Hall cops are told to stay at the location instead of the call finishing.
        resource.Stay();
      }
    }
    else
    {
      FinishCall(true, false);
    }
  }
}
