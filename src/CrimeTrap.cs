/*
 * A timed mafia trap call is placed at the configured crime-trap location with a configured
 * duration and shows one of three randomly picked text variants. When officers reach it, every
 * allocated employee is killed, the call is finished and a message is queued that opens the crime
 * report for this trap.
 */
using System;
using UnityEngine;

public class CrimeTrap : TimedAssignment
{
    /// <summary>
    /// UnityEngine.Random.Range with int bounds excludes the upper bound, so this is 1, 2 or 3.
    /// Title and Description append the same value, so their texts always match.
    /// </summary>
    int index = UnityEngine.Random.Range(1, 4);

    public CrimeTrap(float time)
    {
        Time = GameUtilities.DataTimeToGameTime(time);
        Location = new Location(LocationDatabase.Instance[GameParametersDatabase.Instance.MafiaCrimeTrapLocationId]);
        RemainingTime = GameParametersDatabase.Instance.MafiaCrimeTrapDuration;
    }

    public override string Title
    {
        get
        {
            return TextDatabase.GetLocalizedText("MafiaCrimeTrapTitle" + index);
        }
    }

    public override string Description
    {
        get
        {
            return TextDatabase.GetLocalizedText("MafiaCrimeTrapDescription" + index);
        }
    }

    public override Sprite Image
    {
        get
        {
            if (GameManager.State.IsDay)
            {
                return Resources.Load<Sprite>("Traps/TrapDay");
            }
            else
            {
                return Resources.Load<Sprite>("Traps/TrapNight");
            }
        }
    }

    public int MaxCops
    {
        get
        {
            return GameParametersDatabase.Instance.MafiaCrimeTrapMaxCops;
        }
    }

    protected override void OnOfficersSent()
    {
    }

    protected override void FailBecauseNoCopsArrived()
    {
    }

    protected override void OnOfficersArrived()
    {
        foreach (Employee resource in AllocatedResources)
        {
            resource.Kill();
        }

        FinishCall(true, false);
        MessageList.Instance.AddNewMessage(Title, TextDatabase.GetLocalizedText("CrimeReportMessage"), () =>
            {
                BaseWindowSingleton<CrimeReportWindow>.Instance.Show(this);
            });
    }
}
