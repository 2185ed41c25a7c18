/*
 * Holds the church's saved flags and runs its daily flow. Each StartTheDay processes missions:
 * before the church is available it schedules a single trigger mission while the day is inside a
 * configured window, or marks the quest refused once that window has passed; afterwards it
 * schedules the regular missions for the current day and hour. CanBuyService and BuyService check
 * the price against Jack's money and charge it, and BoughtBurialService limits the two burial
 * services to one purchase. Eliminate sets the flag and disables the map building if one exists.
 */
using UnityEngine;
using System;
using System.Collections.Generic;


[Serializable]
public class Church
{
	#region Constructor
	public Church()
	{ }
	#endregion

    #region Properties
    public bool IsAvailable { get; set; }

    public bool RefusedQuest { get; set; }

    public bool IsEliminated { get; set; }

    public bool BoughtBurialService { get; set; }
    #endregion

    #region Methods

    public void StartTheDay()
    {
        ProcessMissions();
    }

    public bool CanBuyService( ChurchServices service )
    {
        // Strict less-than, so money exactly equal to the price is enough to buy.
        if( GameManager.State.Jack.Money < service.GetPrice() )
        {
            return false;
        }

        switch( service )
        {
            case ChurchServices.Bless:
            case ChurchServices.ForgiveSins:
            case ChurchServices.Pray:
            case ChurchServices.TouchRelic:
            case ChurchServices.Homily:
                return true;

            case ChurchServices.Burial:
            case ChurchServices.BurialInAbsentia:
                // Both burial kinds share one flag, so buying either one blocks both.
                return !BoughtBurialService;

            default:
                throw new ApplicationException( "Invalid serive: " + service );
        }
    }

    public void BuyService( ChurchServices service )
    {
        // BuyService does not check affordability or the burial flag itself, so callers need
        // CanBuyService first.
        GameManager.State.Jack.Spend( service.GetPrice() );

        switch( service )
        {
            case ChurchServices.Bless:
            case ChurchServices.ForgiveSins:
            case ChurchServices.Pray:
            case ChurchServices.TouchRelic:
            case ChurchServices.Homily:
                break;

            case ChurchServices.Burial:
            case ChurchServices.BurialInAbsentia:
                BoughtBurialService = true;
                break;

            default:
                throw new ApplicationException( "Invalid serive: " + service );
        }
    }

    public void Eliminate()
    {
        IsEliminated = true;

        // The building instance can be null, and then only the flag is set.
        if( ClickableBuildingSingleton<ChurchBuildingOnTheMap>.Instance != null )
        {
            ClickableBuildingSingleton<ChurchBuildingOnTheMap>.Instance.Disable();
        }
    }

    private void ProcessMissions()
    {
        // A refused quest, a day before ChurchTriggerDayStart or an eliminated church stops all
        // processing.
        if( RefusedQuest || 
            GameManager.State.Day < GameParametersDatabase.Instance.ChurchTriggerDayStart ||
            IsEliminated )
        {
            return;
        }
        
        if( !IsAvailable && !RefusedQuest )
        {
            // Once the day passes ChurchTriggerDayEnd without activation, RefusedQuest is set, and
            // from the next day the first check returns early.
            if( GameManager.State.Day > GameParametersDatabase.Instance.ChurchTriggerDayEnd )
            {
                RefusedQuest = true;
            }
            else
            {
                // Start triger mission
                ChurchMission mission = new ChurchMission( ChurchDatabase.Instance.Items[0], true );

                DayManager.Instance.AddAssignmentInstanly( mission );

                // preload church dispatch window
                DispatchWindowSingletone<ChurchMissionDispatchWindow>.PreloadWindow();
            }
        }
        else if( IsAvailable )
        {

            // Regular missions are picked by both the current day and the current hour.
            List<ChurchData> missions = ChurchDatabase.Instance.GetItemsForDay( GameManager.State.Day, GameManager.State.TimeOfDay.Hour );

            foreach( ChurchData cMission in missions )
            {
                ChurchMission mission = new ChurchMission( cMission, false );

                DayManager.Instance.ScheduleAssignment( mission );
            }

            // The dispatch window is preloaded only when at least one mission was scheduled.
            if( missions.Count > 0 )
            {
                // preload church dispatch window
                DispatchWindowSingletone<ChurchMissionDispatchWindow>.PreloadWindow();
            }
        }
    }

    #endregion
}
