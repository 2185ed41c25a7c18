/*
 * Carries extra officers to an ongoing Crime. When they arrive, each living officer joins the
 * crime's allocated resources and the waiting callback runs.
 */
using System;
using System.Xml.Serialization;
using UnityEngine;

public class Reinforcement : Assignment
{
  private Crime crime;
  private Action callback;

  public Reinforcement(Crime crime)
  {
    this.crime = crime;
    IsReinforcement = true;
    Location = crime.Location;        
  }

  public int MaxCops
  {
    get { return crime.NumReinforcements; }
  }

  /// <summary>
  /// Must be set before officers arrive, because OnOfficersArrived calls it without a check.
  /// </summary>
  public void WaitFor(Action callback)
  {
    this.callback = callback;
  }

  protected override void OnOfficersArrived()
  {
    foreach (var resource in AllocatedResources)
    {
      // Every allocated resource is taken to be an Employee.
      var cop = resource as Employee;
      if (cop.IsDead)
      {
        continue;
      }

      resource.ArrivedAsReinforcement(crime);
      crime.AllocatedResources.Add(resource);
    }

    // The list is emptied so the moved officers belong only to the crime.
    AllocatedResources.Clear();
    callback();
  }
}
