/*
 * Stores backlog messages in order, gives each a sequential id and lets callers set a message's
 * progress by that id.
 */
using System;
using System.Collections.Generic;
using UnityEngine;


#region Backlog
public class Backlog : List<BacklogMessage>
{
    public Backlog()
    { }

    public int AddMessage( BacklogMessage message )
    {
        // The new id is one more than the last entry's id, not the largest id: entries 1, 2, 5
        // give 6. An empty backlog starts at 1.
        if( Count >= 1 )
        {
           message.Id = this[Count - 1].Id + 1;
        }
        else
        {
            message.Id = 1;
        }
        
        Add( message );

        return message.Id;
    }

    public void SetMessageProgress( int messageId, BacklogItemProgress progress )
    {
        // Linear search that updates only the first entry with the id; an unknown id changes
        // nothing and raises no error.
        for( int i = 0; i < Count; ++i )
        {
            if( this[i].Id == messageId )
            {
                this[i].Progress = progress;
                break;
            }
        }
    }
}
#endregion

#region Backlog Message
/// <summary>
/// Serializable data holder; every property keeps its type's default until a caller sets it.
/// </summary>
[Serializable]
public class BacklogMessage
{
    public BacklogMessage()
    { }

    public int Id { get; set; }

    public int Day { get; set; }

    public string Title { get; set; }

    public string Sender { get; set; }

    public string Text { get; set; }

    public string ImagePath { get; set; }

    public string AudioPath { get; set; }

    public BacklogItemProgress Progress { get; set; }
}
#endregion
