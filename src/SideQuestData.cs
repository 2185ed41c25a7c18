/*
 * Reads one side quest: location, day, start time, duration, cops, money, and changes to energy,
 * team loyalty and professionalism, plus drunk, leave and don't-come-back values.
 */
using System;
using UnityEngine;
using LitJson;

[Serializable]
public class SideQuestData : BaseData
{
    public string LocationId;
    public int Day;
    public float Time;
    public float Duration;
    public int NumCops;
    public int Money;
    public int Energy;
    public int TeamLoyalty;
    public int Professionalism;
    public bool Drunk;
    public int NumLeave;
    public bool DontComeBack;

    protected override void LoadFromJson(JsonData data)
    {
        BaseData.TryGetCleanedUpId(data, "location", out LocationId);
        data.TryGetValue("day", out Day);
        BaseData.TryParseTime(data, "time", out Time);
        data.TryGetValue("duration", out Duration);
        data.TryGetValue("num_cops", out NumCops);
        data.TryGetValue("money", out Money);
        data.TryGetValue("energy", out Energy);
        // The short key "tl" feeds TeamLoyalty.
        data.TryGetValue("tl", out TeamLoyalty);
        data.TryGetValue("professionalism", out Professionalism);
        data.TryGetValue("drunk", out Drunk);
        data.TryGetValue("num_leave", out NumLeave);
        data.TryGetValue("dontcomeback", out DontComeBack);
    }
}
