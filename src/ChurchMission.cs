/*
 * A timed assignment built from a ChurchData record in one of two forms, chosen by the constructor
 * flag. The trigger mission hides its remaining time, is never critical, times out only when the
 * shift finishes, and on officer arrival makes the church available, enables its building and
 * shows a bishop message. Regular missions use the base timing but also time out once the church
 * is unavailable, and on arrival they queue a message. Both forms then finish the call and later
 * show the money window, whose callback pays Money to Jack. Each dispatch also reports illegal
 * activity to the labour union.
 */
using UnityEngine;
using System.Collections.Generic;


public class ChurchMission : TimedAssignment
{
    // private members
    private ChurchData data;

    #region Constructor
    public ChurchMission( ChurchData data, bool triggerMission )
    {
        this.data = data;

        Id = data.Id;

        IsTriggerMission = triggerMission;

        // The location is looked up in LocationDatabase by the data's LocationId.
        Location = new Location(LocationDatabase.Instance[data.LocationId]);

        RemainingTime = data.Duration;

        // The data's time is converted to game time by GameUtilities.
        Time = GameUtilities.DataTimeToGameTime( data.Time );
    }
    #endregion

    #region Base overides
    public override string Title
    {
        get
        {
            return TextDatabase.GetLocalizedText( "ChurchMissionTitle" );
        }
    }


    public override string Description
    {
        get
        {
            // The text key is the mission id followed by "_TEXT", so an id X looks up "X_TEXT".
            return TextDatabase.GetLocalizedText( Id + "_TEXT" );
        }
    }


    public override Color Color
    {
		get { return GameParametersDatabase.Instance.ChurchColor; }
    }


    public override Color TextColor
    {
        get { return Color.white; }
    }


	public override string RemainingTimeText
	{
		get
		{
			if( IsTriggerMission )
			{
				// An empty string hides the countdown for the trigger mission.
				return string.Empty;
			}
			else
			{
				return base.RemainingTimeText;
			}
		}
	}


	public override bool IsCritical
	{
		get
		{
			if( IsTriggerMission )
			{
				return false;
			}
			else
			{
				return base.IsCritical;
			}
		}
	}

    public override bool TimedOut
    {
        get
        {
            if( IsTriggerMission )
            {
                // The trigger mission ignores its remaining time and lasts until the shift ends.
                return GameManager.State.ShiftFinished;
            }
            else
            {
                // A regular mission also expires as soon as the church stops being available.
                return base.TimedOut || !GameManager.State.Church.IsAvailable;
            }
        }
    }

    public bool IsTriggerMission { get; private set; }


    public override SVGImporter.SVGAsset VectorImage
    {
        get
        {
            if( IsTriggerMission )
            {
                return Resources.Load<SVGImporter.SVGAsset>( "Church/ChurchTriggerMission" );
            }
            else
            {
                return Resources.Load<SVGImporter.SVGAsset>( "Church/ChurchMission" );
            }
        }
    }


    public override bool CanDieOnTheRoad
    {
        get { return false; }
    }


    public override void SendOfficers( List<Resource> resources )
    {
        base.SendOfficers( resources );

        // Reporting happens after the base dispatch, on every send of either mission kind.
        GameManager.State.LabourUnion.ReportIllegalActivity();
    }


	protected override void OnOfficersArrived()
	{
        if( IsTriggerMission )
        {
            // activate church
            GameManager.State.Church.IsAvailable = true;
            ClickableBuildingSingleton<ChurchBuildingOnTheMap>.Instance.Enable();

            // cool looking trigger message to get bishop's attention
            string messageTitle = TextDatabase.GetLocalizedText( "ChurchStartMessageTitle" );
            string messageText  = TextDatabase.GetLocalizedText( "ChurchStartMessageText" );
            string portraitName = TextDatabase.GetLocalizedText( "ChurchBishopName" );
            string buttonLabel  = TextDatabase.GetLocalizedText( "Proceed" );

            // For the trigger mission the money window opens only from the bishop window's
            // callback, after the player dismisses it.
            BaseWindowSingleton<GenericMessageWithPortraitWindow>.Instance.Show( messageTitle, portraitName, messageText, buttonLabel, "Church/Bishop", delegate()
                {
                    ShowMoneyMessage();
                } );
        }
        else
        {
            string sender = TextDatabase.GetLocalizedText( "ChurchBishopName" );
            // on complete callback . send money mesage
            MessageList.Instance.AddNewMessage( Title, sender, ShowMoneyMessage );
        }

        // The call is finished right away, so it ends before the player has seen any money window
        // or been paid.
        FinishCall( true, false );
	}

    private void ShowMoneyMessage()
    {
        string message = TextDatabase.GetLocalizedText( "ChurchMissionMoneyMessage" );
        string sender  = TextDatabase.GetLocalizedText( "ChurchBishopName" );

        // Jack earns the money only in the window's callback, not when the window opens.
        BaseWindowSingleton<MoneyRecievedWindow>.Instance.Show(Title, sender, message, "Messages/IllegalMoney", Money, "Sounds/Illegal Money", delegate()
            {
                GameManager.State.Jack.Earn( Money );
            } );
    }
    #endregion

    #region Public properties

    public int NumCops
    {
        get { return data.NumCops; }
    }

    public int Money
    {
        get { return data.Money; }
    }

    #endregion
}
