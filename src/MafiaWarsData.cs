/*
 * Reads one mafia-wars mission record: location id, day, start time, duration, new-mafia flag and
 * number of cops.
 */
using System;
using UnityEngine;
using LitJson;

[Serializable]
public class MafiaWarsData : BaseData
{
    public string LocationId;
    public int Day;
    public float Time;
    public float Duration;
    public bool NewMafia;
    public int NumCops;

    protected override void LoadFromJson(JsonData data)
    {
        BaseData.TryGetCleanedUpId(data, "location", out LocationId);
        data.TryGetValue("day", out Day);
        // The time goes through the shared time parser.
        BaseData.TryParseTime(data, "time", out Time);
        data.TryGetValue("duration", out Duration);
        data.TryGetValue("new_mafia", out NewMafia);
        data.TryGetValue("num_cops", out NumCops);
    }
}
