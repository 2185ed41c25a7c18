/*
 * Reads one labour-union call record: its location id, day, start time, duration, number of cops
 * and money, each from its own JSON key.
 */
using System;
using UnityEngine;
using LitJson;

[Serializable]
public class LabourUnionData : BaseData
{
    public string LocationId;
    public int Day;
    public float Time;
    public float Duration;
    public int NumCops;
    public int Money;

    protected override void LoadFromJson(JsonData data)
    {
        BaseData.TryGetCleanedUpId(data, "location", out LocationId);
        data.TryGetValue("day", out Day);
        // The time goes through the shared time parser instead of a plain typed read.
        BaseData.TryParseTime(data, "time", out Time);
        data.TryGetValue("duration", out Duration);
        data.TryGetValue("num_cops", out NumCops);
        data.TryGetValue("money", out Money);
    }
}
