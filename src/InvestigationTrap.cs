/*
 * An untimed variant of the mafia trap, placed at the same crime-trap location and drawn in the
 * investigation colour. It counts as timed out only once the shift has finished. On arrival it
 * kills the allocated employees, finishes the call and queues a crime report message, as the crime
 * trap does.
 */
using System;
using UnityEngine;

public class InvestigationTrap : Assignment 
{
    int index = UnityEngine.Random.Range(1, 4);

    public InvestigationTrap(float time)
    {
        Time = GameUtilities.DataTimeToGameTime(time);
        Location = new Location(LocationDatabase.Instance[GameParametersDatabase.Instance.MafiaCrimeTrapLocationId]);
    }

    public override string Title
    {
        get
        {
            return TextDatabase.GetLocalizedText("MafiaInvestigationTrapTitle" + index);
        }
    }

    public override string Description
    {
        get
        {
            return TextDatabase.GetLocalizedText("MafiaInvestigationTrapDescription" + index);
        }
    }

    public override Sprite Image
    {
        get
        {
            // This is checked on every read, so the sprite follows the current day or night state
            // rather than the state when the trap was created.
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
            return GameParametersDatabase.Instance.MafiaInvestigationTrapMaxCops;
        }
    }

    public override Color Color
    {
        get
        {
            return GameParametersDatabase.Instance.InvesigationColor;
        }
    }

    public override bool TimedOut
    {
        get
        {
            // Expiry depends only on the shift ending, not on time elapsed on this call.
            return GameManager.State.ShiftFinished;
        }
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
