/*
 * Tracks a city hall side quest about a set of cops, stored as cop ids. Initailize costs 5 loyalty
 * and records the ids. The first StartTheDay queues the mayor's message and sets a deadline of the
 * next day; the message's callback shows a window and marks the backlog entry in progress. Later
 * calls mark success once every listed cop is missing, under investigation, dead or fired, or
 * failure with a 10 loyalty loss once the deadline day arrives. Clearing CopIds ends the quest,
 * because StartTheDay returns early on an empty list.
 */
using System;
using System.Collections.Generic;
using UnityEngine;


[Serializable]
public class CityHallSideQuest22Assignment 
{
    public CityHallSideQuest22Assignment()
    {
        CopIds = new List<string>();
    }

    public int Deadline { get; set; }

	public List<string> CopIds { get; set; }

    public int BacklogId { get; set; }

	public void Initailize( List<Employee> cops )
	{
		GameManager.State.CityHall.Loyalty -= 5;

        foreach( Employee cop in cops )
        {
            CopIds.Add( cop.Id );
        }

		// A Deadline of 0 means the message has not been queued yet.
		Deadline = 0;
	}

	public void StartTheDay()
	{
        if( CopIds.Count == 0 )
        {
            return;
        }

		if( Deadline == 0 )
		{
			string title = TextDatabase.GetLocalizedText( "SideQuest22CHTitle" );
			string from  = TextDatabase.GetLocalizedText( "CityHall" );

			MessageList.Instance.AddNewMessage( title, from, delegate()
                {
                    string message = TextDatabase.GetLocalizedText( "SIDE0022_SPECIAL" );
                    // The text uses the first two ids, so at least two cops must be listed by the
                    // time the message is opened.
                    message = message.Replace( "<RandomSurname1>", "<b>" + GameManager.State.Employees[CopIds[0]].Surname + "</b>" );
                    message = message.Replace( "<RandomSurname2>", "<b>" + GameManager.State.Employees[CopIds[1]].Surname + "</b>" );

                    string image = "Messages/SpecialEvents/MayorDisappointed";
                    string ringSound = "Sounds/Phone Ring";

                    // Until the player opens the message, BacklogId stays 0. That matches no
                    // entry, since Backlog ids start at 1, so earlier progress updates change
                    // nothing.
                    BacklogId = BaseWindowSingleton<GenericMessageWindow>.Instance.Show( title, from, message, CopIds, image, ringSound, true );

                    GameManager.State.Backlog.SetMessageProgress( BacklogId, BacklogItemProgress.InProgress );
                } );

            // Queued on day 5, the deadline is day 6, so the quest is checked and can fail on the
            // next StartTheDay.
            Deadline = GameManager.State.Day + 1; // 1 day
		}
		else
		{
			bool completed = true;

            foreach( string cId in CopIds )
            {
                Employee cop = GameManager.State.Employees[cId];

                // A cop missing from the employee list counts as dealt with, just like one who is
                // under investigation, dead or fired.
                if( cop != null &&  !cop.IsUnderInvestigation && !cop.IsDead && !cop.IsFired )
                {
                    completed = false;
                    break;
                }
            }

			// Success is checked before the deadline, so dealing with all the cops on the deadline
			// day still counts as success.
			if( completed )
			{
                GameManager.State.Backlog.SetMessageProgress( BacklogId, BacklogItemProgress.Success );
				CopIds.Clear();
				return;
            }

            if( GameManager.State.Day >= Deadline )
			{
                GameManager.State.Backlog.SetMessageProgress( BacklogId, BacklogItemProgress.Fail );
				GameManager.State.CityHall.Loyalty -= 10;
                CopIds.Clear();
			}
		}
	}
}
