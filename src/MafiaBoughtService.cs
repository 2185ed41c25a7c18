/*
 * Records one mafia service bought for the following day at a random hour, and when processed,
 * schedules the matching trap assignment with the day manager and preloads its dispatch window.
 */
using UnityEngine;
using System;

[Serializable]
public class MafiaBoughtService
{
    /// <summary>
    /// Parameterless constructor that lets serializers create instances.
    /// </summary>
    public MafiaBoughtService()
    {
    }

    public MafiaBoughtService(MafiaServices service)
    {
        Service = service;
        Day = GameManager.State.Day + 1;
        // The int overload excludes the max, so the hour lies in [ShortDayStartHour,
        // ShortDayStartHour + ShortDayLengthInHours - 1).
        Time = UnityEngine.Random.Range(GameParametersDatabase.Instance.ShortDayStartHour, GameParametersDatabase.Instance.ShortDayStartHour + GameParametersDatabase.Instance.ShortDayLengthInHours - 1);
    }

    public MafiaServices Service { get; set; }

    public int Day { get; set; }
    
    public float Time { get; set; }

    /// <summary>
    /// An hour offset added to the state's date; e.g. Time 13 gives that date plus 13 hours.
    /// </summary>
    public DateTime Date { get { return GameManager.State.Date.AddHours(Time); } }

    /// <summary>
    /// Only the two trap services can be processed; Threaten and any other value throw
    /// ApplicationException, which is why BuyService keeps Threaten out of the list.
    /// </summary>
    public void Process()
    {
        switch (Service)
        {
            case MafiaServices.CrimeTrap:
                AddCrimeTrap();
                break;

            case MafiaServices.InvestigationTrap:
                AddInvestigationTrap();
                break;

            case MafiaServices.Threaten:
                throw new ApplicationException("Threaten should not be handled this way.");

            default:
                throw new ApplicationException("Invalid mafia service: " + Service);
        }
    }

    private void AddCrimeTrap()
    {
        DayManager.Instance.ScheduleAssignment(new CrimeTrap(Time));
        DispatchWindowSingletone<CrimeTrapDispatchWindow>.PreloadWindow();
    }

    private void AddInvestigationTrap()
    {
        DayManager.Instance.ScheduleAssignment(new InvestigationTrap(Time));
        DispatchWindowSingletone<InvestigationTrapDispatchWindow>.PreloadWindow();
    }

}
