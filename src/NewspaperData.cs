/*
 * Lists the newspapers and reads one newspaper record that names its paper and day. The record can
 * also tie to a gang, a special event with an action, a press conference with an answer, a CH
 * assignment, and a flag.
 */
using System;
using UnityEngine;
using LitJson;

/// <summary>
/// The order matters: the default when parsing fails is TheFact.
/// </summary>
public enum NewspaperTypes
{
    TheFact, GoldenBird, FreeburgTribune
}

[Serializable]
public class NewspaperData : BaseData
{
    public NewspaperTypes Paper;
    public int Day;
    public string GangId;
    public string SpecialEventId;
    public EventActions SpecialEventAction;
    public string ConferenceId;
    public int ConferenceAnswer;
    public string CHAssignmentId;
    public bool CHLLow;

    protected override void LoadFromJson(JsonData data)
    {
        // A missing or unreadable paper only logs a warning, and the rest of the record still
        // loads.
        if (!BaseData.TryParseEnum<NewspaperTypes>(data, "paper", out Paper))
        {
            Debug.LogWarning("Newspaper record should say which paper it belongs to: " + this.Id);
        }
        data.TryGetValue("day", out Day);
        BaseData.TryGetCleanedUpId(data, "gang", out GangId);
        BaseData.TryGetCleanedUpId(data, "event", out SpecialEventId);
        // The result of the action parse is ignored, so a failed parse leaves SpecialEventAction
        // at whatever the parser writes out.
        BaseData.TryParseEnum<EventActions>(data, "action", out SpecialEventAction);
        BaseData.TryGetCleanedUpId(data, "conference", out ConferenceId);
        data.TryGetValue("answer", out ConferenceAnswer);
        BaseData.TryGetCleanedUpId(data, "ch_assignment", out CHAssignmentId);
        data.TryGetValue("chl_low", out CHLLow);
    }
}
