/*
 * Holds the city hall's saved state (loyalty, pending requests, special assignments, inspection,
 * torture flags and side-quest state) and updates it from game events and at day boundaries. Event
 * handlers such as OnCrimeResults and the investigation callbacks change Loyalty, whose setter
 * clamps the value and ignores changes during an early-day window. StartTheDay resolves requests,
 * announces and checks assignments, applies torture penalties and advances the inspection and side
 * quests. Most effects are queued as MessageList entries whose callbacks show windows and apply
 * the change when opened. OnDeserialization passes the deserialization step on to the assignments
 * and the inspection.
 */
using System;
using System.Collections.Generic;
using UnityEngine;


[Serializable]
public class CityHall
{
    #region Private data members
    /// <summary>
    /// -1 marks loyalty that has never been set, so the first assignment from the constructor skips
    /// the day gate in the setter.
    /// </summary>
    private int loyalty = -1;
    #endregion

    public CityHall()
    {
        Loyalty = GameParametersDatabase.Instance.InitialCHL;

        Requests = new List<CityHallRequestTypes>();

        // Starting one full interval in the past makes a request possible from day 0: with 5 days
        // between requests, LastRequestDay is -5 and on day 1 the countdown is -5+5-1 = -1,
        // clamped to 0.
        LastRequestDay = -GameParametersDatabase.Instance.DaysBetweenCHRequests;

        Assignments = new List<SpecialAssignment>();

        Inspection = new Inspection();
    }


    #region Properties
    public int Loyalty
    {
        get { return loyalty; }
        set
        {
            // The first set and any set before the game is initialized skip the day gate.
            bool CHLAtMinRange = ( loyalty == -1 || !GameManager.GameInitialized );

            if( !CHLAtMinRange )
            {
                // From day 2 up to the day before LoyaltyChangeStartingDay, changes are dropped
                // without notice; with a starting day of 4, changes on days 2 and 3 are lost. Day
                // 1 and later days apply them.
                if( GameManager.State.Day > 1 && GameManager.State.Day < GameParametersDatabase.Instance.LoyaltyChangeStartingDay )
                {
                    return;
                }
            }

            // Every accepted value is clamped to 0..MaxCHL, so an overshoot is lost instead of
            // being carried over.
            loyalty = Mathf.Clamp( value, 0, GameParametersDatabase.Instance.MaxCHL );
        }
    }

    public bool IsCHLLowForNewspapers
    {
        get { return Loyalty < GameParametersDatabase.Instance.CHLThresholdForNewspapers; }
    }

    public int NumRequestsToAccept
    {
        get
        {
            // Thresholds are checked from highest to lowest and the first match wins; with
            // thresholds 80/60/40/20, a loyalty of 65 allows 3 requests and 10 allows none.
            if( Loyalty >= GameParametersDatabase.Instance.CHLThresholdFor4Requests )
            {
                return 4;
            }
            if( Loyalty >= GameParametersDatabase.Instance.CHLThresholdFor3Requests )
            {
                return 3;
            }
            if( Loyalty >= GameParametersDatabase.Instance.CHLThresholdFor2Requests )
            {
                return 2;
            }
            if( Loyalty >= GameParametersDatabase.Instance.CHLThresholdFor1Requests )
            {
                return 1;
            }
            else
            {
                return 0;
            }
        }
    }

    public List<CityHallRequestTypes> Requests { get; set; }

    public int LastRequestDay { get; set; }

    public int DaysLeftToNextRequest
    {
        get
        {
            // Days still to wait, clamped to 0..DaysBetweenCHRequests: with an interval of 3 and a
            // last request on day 10, day 11 gives 2 and day 14 gives -1, clamped to 0.
            return Mathf.Clamp( LastRequestDay + GameParametersDatabase.Instance.DaysBetweenCHRequests - GameManager.State.Day, 0, GameParametersDatabase.Instance.DaysBetweenCHRequests );
        }
    }

    public bool CanSendARequest
    {
        get { return DaysLeftToNextRequest == 0; }
    }

    public List<SpecialAssignment> Assignments { get; set; }

    public bool IsIntroduced
    {
        get { return GameManager.State.Day >= GameParametersDatabase.Instance.CityHallIntroductionDay; }
    }

    public Inspection Inspection { get; set; }

    public bool TortureUsed { get; set; }

    public bool SuspectFaintedUnderTorture { get; set; }

    public bool SuspectDiedUnderTorture { get; set; }

    public CityHallSideQuest22Assignment SideQuest22Assignment { get; set; }

    public bool Sidequest28RewardPending { get; set; }
    #endregion

    #region Methods
    public bool CanSendRequest( CityHallRequestTypes requestType )
    {
        if( !GameManager.State.CityHall.CanSendARequest )
        {
            return false;
        }

        if( requestType == CityHallRequestTypes.SwatUpgrade )
        {
            // A SWAT upgrade request is allowed while at least one of the two levels is below 3.
            return ( GameManager.State.Swat.EffectivenessLevel < 3 || GameManager.State.Swat.EnduranceLevel < 3 );
        }

        return true;
    }

    public void SendARequest( List<CityHallRequestTypes> requests )
    {
        // Recording today's day here makes ProcessRequests skip these requests until a later day.
        LastRequestDay = GameManager.State.Day;

        Requests.AddRange( requests );
    }

    public void OnDeserialization()
    {
        for( int i = 0; i < Assignments.Count; ++i )
        {
            Assignments[i].OnDeserialization();
        }

        Inspection.OnDeserialization();
    }

    public void StartTheDay()
    {
        ProcessRequests();
        ProcessAssignements();
        CheckForTorture();

        Inspection.StartTheDay();

        if( SideQuest22Assignment != null )
        {
            SideQuest22Assignment.StartTheDay();
        }

        DoSideQuest28();
    }

    public void EndTheDay()
    {
        Inspection.EndTheDay();
    }

    public void OnCrimeResults( CrimeResults results )
    {
        // A missing CiviliansUnharmed flag means civilians were harmed; each missing flag adds
        // CrimeCHLX times its own multiplier, so whether it is a loss depends on the parameter's
        // sign.
        if( ( results & CrimeResults.CiviliansUnharmed) == 0 )
        {
            // civilians killed
            Loyalty += ( GameParametersDatabase.Instance.CrimeCHLX * GameParametersDatabase.Instance.CrimeCivilianKilledCHLXMultiplier );
        }

        if( ( results & CrimeResults.OffenderCaught) == 0 )
        {
            // offender escaped
            Loyalty += ( GameParametersDatabase.Instance.CrimeCHLX * GameParametersDatabase.Instance.CrimeOffenderEscapedCHLXMultiplier );
        }

        // Only when both flags are present is the plain CrimeCHLX added, once.
        if( ( ( results & CrimeResults.CiviliansUnharmed ) != 0 ) && ( ( results & CrimeResults.OffenderCaught ) != 0 ) )
        {
            // everything is well
            Loyalty += GameParametersDatabase.Instance.CrimeCHLX;
        }
    }

    public void OnNoDetectivesSentToCrimeScene()
    {
        Loyalty -= GameParametersDatabase.Instance.InvestigationCHLX * 2;
    }

    public void OnInvestigationArchived( Investigation investigation )
    {
        // Archiving a reopened investigation costs no loyalty.
        if( investigation.HasReopened )
        {
            return;
        }

        Loyalty -= GameParametersDatabase.Instance.InvestigationCHLX * 2;
    }

    public void OnInvestigationFailed( Investigation investigation )
    {
        Loyalty -= GameParametersDatabase.Instance.InvestigationCHLX;
    }

    public void OnInvestigationClosed( Investigation investigation )
    {
        // Catching all suspects gains twice InvestigationCHLX; any other close loses it once.
        if( investigation.AllSuspectsCaught )
        {
            Loyalty += GameParametersDatabase.Instance.InvestigationCHLX * 2;
        }
        else
        {
            Loyalty -= GameParametersDatabase.Instance.InvestigationCHLX;
        }
    }

    public void OnGangInvestigationStarted( Gang gang )
    {
        // Only the gang configured in the parameters creates a special assignment here.
        if( gang.Id == GameParametersDatabase.Instance.SpecialAssignmentGangId )
        {
            string specialAssignmentId = GameParametersDatabase.Instance.SpecialAssignmentIdForGang;

            SpecialAssignmentData sambaSAData = SpecialAssignmentDatabase.Instance[specialAssignmentId];

            SpecialAssignment assignment = new SpecialAssignment();
            assignment.Initialize( sambaSAData );

            // ShowNewAssignmentMessage also adds the assignment to Assignments.
            ShowNewAssignmentMessage( assignment );
        }
    }

    public void OnTortureUsed()
    {
        TortureUsed = true;
    }

    public void OnSuspectFaintedUnderTorture()
    {
        SuspectFaintedUnderTorture = true;
    }

    public void OnSuspectDiedUnderTorture()
    {
        SuspectDiedUnderTorture = true;
    }

    public void OnSentToAcademy( Employee cop )
    {
        // Every assignment is told about the cop first, then the list is checked for finished
        // assignments without issuing warnings.
        foreach( SpecialAssignment assignment in Assignments )
        {
            assignment.OnSentToAcademy( cop );
        }

        // fail-check for special assignments
        UpdateAssignments( false );
    }

    public void UpdateAssignments( bool issueWarnings = false )
    {
        // when player is skipping the telegram update the assignments happen before the MessgeList awake was called. return in that case
        if( MessageList.Instance == null )
        {
            return;
        }

        foreach( SpecialAssignment assignment in Assignments )
        {
            // Done, overdue and failed all count as finished: each one gets a report message and
            // its loyalty change.
            if( assignment.IsDone || assignment.IsOverdue || assignment.IsFailed )
            {
                ShowAssignmentFinishMessage( assignment );

                // arrest for overdue
                if( assignment.IsDone )
                {
                    // Only a successful assignment reaches the newspapers; an unsuccessful one
                    // leads to Jack's arrest only while he is under scrutiny.
                    GameManager.State.Newspapers.OnCHAssignmentSuccessful( assignment.Id );
                }
                else if( GameManager.State.Jack.IsUnderScrutiny )
                {
                    if( assignment.IsOverdue || assignment.IsFailed )
                    {
                        GameManager.State.Jack.Arrest();
                    }
                }

                assignment.ApplyLoyaltyChange();
            }
            else if( issueWarnings && assignment.IsOverdueSoon )
            {
                ShowAssignmentWarningMessage( assignment );
            }
        }

        // Finished assignments are removed after the loop with the same test, because removing
        // inside the foreach would break its enumeration.
        Assignments.RemoveAll
        (
            delegate( SpecialAssignment a )
            {
                return ( a.IsDone || a.IsOverdue || a.IsFailed );
            }
        );
    }

    public void AddSideQuest22Mission( List<Employee> cops )
    {
        // A new side quest 22 assignment replaces any earlier one.
        SideQuest22Assignment = new CityHallSideQuest22Assignment();
        SideQuest22Assignment.Initailize( cops );
    }

    public void OnSideQuest28Done()
    {
        // The reward is applied on a later StartTheDay by DoSideQuest28.
        Sidequest28RewardPending = true;
    }

    private void ProcessAssignements()
    {
        // New assignments are added to Assignments while they are announced, so the following
        // update already checks them along with the older ones.
        List<SpecialAssignmentData> assignments = SpecialAssignmentDatabase.Instance.GetAssignmentsForDay( GameManager.State.Day );

        foreach( SpecialAssignmentData data in assignments )
        {
            SpecialAssignment assignment = new SpecialAssignment();
            assignment.Initialize( data );

            ShowNewAssignmentMessage( assignment );
        }

        UpdateAssignments( true );
    }

    private void ProcessRequests()
    {
        // Requests sent on the current day wait for a later StartTheDay.
        if( Requests.Count == 0 || LastRequestDay == GameManager.State.Day )
        {
            return;
        }

        for( int i = 0; i < Requests.Count; ++i )
        {
            // SWAT upgrade requests are dropped once both levels have reached 3.
            if( Requests[i] == CityHallRequestTypes.SwatUpgrade &&
                GameManager.State.Swat.EffectivenessLevel >= 3 &&
                GameManager.State.Swat.EnduranceLevel >= 3 )
            {
                Requests.RemoveAt( i );
            }
        }

        // Up to NumRequestsToAccept requests are accepted at random; with 3 pending and a limit of
        // 2, two random ones are accepted and the third is rejected below.
        for( int i = 0; i < NumRequestsToAccept && Requests.Count > 0; ++i )
        {
            CityHallRequestTypes request = Requests[UnityEngine.Random.Range( 0, Requests.Count )];

            Requests.Remove( request );

            ShowRequestMessage( request, true );
        }

        // Requests left over are shown as rejected, and then the whole list is cleared.
        for( int i = 0; i < Requests.Count; ++i )
        {
            ShowRequestMessage( Requests[i], false );
        }

        Requests.Clear();
    }

    private void DoSideQuest28()
    {
        if( !Sidequest28RewardPending )
        {
            return;
        }

        // The flag is cleared before the message is queued, so the reward is queued only once.
        Sidequest28RewardPending = false;

        string title = TextDatabase.GetLocalizedText( "SideQuest28CHTitle" );
        string from = TextDatabase.GetLocalizedText( "CityHall" );

        MessageList.Instance.AddNewMessage( title, from, delegate()
            {
                string message = TextDatabase.GetLocalizedText( "SIDE0028_SPECIAL" );
                string image = "Messages/SpecialEvents/MayorSatisfied";
                string ringSound = "Sounds/Phone Ring";

                BaseWindowSingleton<GenericMessageWindow>.Instance.Show( title, from, message, image, ringSound );

                // The reward goes through the Loyalty setter, so it is clamped and subject to the
                // day gate, and it is applied only when the player opens the message.
                Loyalty += 15;
                GameManager.State.Employees.CopSlots += 2;
            } );
    }

    private void CheckForTorture()
    {
        if( !TortureUsed )
        {
            return;
        }

        int chlPenalty = 0;
        string message = String.Empty;
        int salaryPenalty = 0;

        // A death outranks a faint, which outranks plain torture; only a death sets a salary
        // penalty.
        if( SuspectDiedUnderTorture )
        {
            chlPenalty = GameParametersDatabase.Instance.TortureDeathCHLPenalty;

            salaryPenalty = GameParametersDatabase.Instance.TortureDeathSalaryPenaltyPercent;

            message = string.Format( TextDatabase.GetLocalizedText( "CHTortureDeathWarningMessage" ), Mathf.Abs( salaryPenalty ) );
        }
        else if( SuspectFaintedUnderTorture )
        {
            chlPenalty = GameParametersDatabase.Instance.TortureFaintCHLPenalty;

            message = TextDatabase.GetLocalizedText( "CHTortureFaintWarningMessage" );
        }
        else
        {
            chlPenalty = GameParametersDatabase.Instance.TortureCHLPenalty;

            message = TextDatabase.GetLocalizedText( "CHTortureWarningMessage" );
        }

        // The warning runs when the day starts, and the window's close continues the day through
        // the callback.
        DayManager.Instance.DoActionWhenStartingDay( delegate( Action callback )
            {
                string cityHallWarningTitle = TextDatabase.GetLocalizedText( "CHTortureWarningTitle" );
                string cityHallLabel = TextDatabase.GetLocalizedText( "CityHall" );
                string image = "Messages/SpecialEvents/MayorDisappointed";
                string ringSound = "Sounds/Phone Ring";

                BaseWindowSingleton<GenericMessageWindow>.Instance.Show( cityHallWarningTitle, cityHallLabel, message, image, ringSound, false, delegate()
                    {
                        // The penalty is added, so its sign comes from the parameters.
                        Loyalty += chlPenalty;

                        // Percent change of the salary: a -20 penalty on a salary of 500 gives
                        // -100, leaving 400; a penalty of 0 changes nothing.
                        GameManager.State.Jack.Salary += Mathf.RoundToInt( salaryPenalty / 100f * GameManager.State.Jack.Salary );

                        if( SuspectDiedUnderTorture )
                        {
                            // After a death the slot penalty window takes over the callback, so
                            // the day continues only when that window closes.
                            BaseWindowSingleton<EmployeeSlotPenaltyWindow>.Instance.Show( callback );
                        }
                        else
                        {
                            callback();
                        }

                        // The flags are reset only after the player closes the warning, so the
                        // penalties are not applied again later.
                        TortureUsed = false;
                        SuspectFaintedUnderTorture = false;
                        SuspectDiedUnderTorture = false;
                    } );
            } );
    }

    private void ShowRequestMessage( CityHallRequestTypes request, bool accepted )
    {
        // The result window is preloaded when the message is queued, before the player opens it.
        BaseWindowSingleton<CityHallRequestResultWindow>.PreloadWindow();

        if( request == CityHallRequestTypes.SwatUpgrade )
        {
            // if the player choses to repair swat switch dispatch tab to Swat before continue
            BaseWindowSingleton<SwatUpgradeWindow>.PreloadWindow();
        }

        // Each request gets its own message showing a one-item list and whether it was accepted.
        MessageList.Instance.AddNewMessage( TextDatabase.GetLocalizedText( "CityHallRequestResultMessageTitle" ), TextDatabase.GetLocalizedText( "CityHallRequestResultMessageText" ), delegate() { BaseWindowSingleton<CityHallRequestResultWindow>.Instance.Show( new List<CityHallRequestTypes>() { request }, accepted, null ); } );
    }

    private void ShowNewAssignmentMessage( SpecialAssignment assignment )
    {
        Assignments.Add( assignment );

        MessageList.Instance.AddNewMessage( assignment.Title, TextDatabase.GetLocalizedText( "CityHallRequestResultMessageText" ), delegate()
            {
                // The backlog id returned by the window is passed to the assignment only when the
                // player opens the message.
                int backlogId = BaseWindowSingleton<GenericMessageWindow>.Instance.Show( assignment.Title, TextDatabase.GetLocalizedText( "CityHallRequestResultMessageText" ), assignment.Message, "SpecialAssignments/" + assignment.Id, null, true, delegate() { } );
                assignment.SetBacklogMessageId( backlogId );
            } );
    }

    private void ShowAssignmentWarningMessage( SpecialAssignment assignment )
    {
		MessageList.Instance.AddNewMessage( assignment.Title, TextDatabase.GetLocalizedText( "CityHallRequestResultMessageText" ), delegate() { BaseWindowSingleton<GenericMessageWindow>.Instance.Show( assignment.Title, TextDatabase.GetLocalizedText( "CityHallRequestResultMessageText" ), assignment.Warning, "SpecialAssignments/" + assignment.Id, null, false ); } );
    }

    private void ShowAssignmentFinishMessage( SpecialAssignment assignment )
    {
        MessageList.Instance.AddNewMessage( assignment.Title, TextDatabase.GetLocalizedText( "CityHallRequestResultMessageText" ), delegate() { BaseWindowSingleton<SpecialAssignmentReportWindow>.Instance.Show( assignment ); } );
    }
    #endregion
}
