/*
 * Lists who can give a send-cop assignment and reads one such record: day, time, giver, number of
 * cops and penalty.
 */
using System;
using UnityEngine;
using LitJson;

public enum SendCopAssignmentGivers
{
    CityHall, OldMafia, NewMafia, BothMafia
}

[Serializable]
public class SendCopAssignmentData : BaseData
{
    public int Day;
    public float Time;
    public SendCopAssignmentGivers From;
    public int NumCops;
    public int Penalty;

    protected override void LoadFromJson(JsonData data)
    {
        data.TryGetValue("day", out Day);
        BaseData.TryParseTime(data, "time", out Time);
        // The result of the giver parse is ignored, so the record loads even if "from" is missing
        // or unreadable.
        BaseData.TryParseEnum<SendCopAssignmentGivers>(data, "from", out From);
        data.TryGetValue("num_cops", out NumCops);
        data.TryGetValue("penalty", out Penalty);
    }
}
