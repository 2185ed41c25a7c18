/*
 * Reads a mafia assignment that can point to a crime, an investigation or both by id, along with a
 * new-mafia flag, a time and a reward.
 */
using System;
using UnityEngine;
using LitJson;

[Serializable]
public class MafiaAssignmentData : BaseData
{
    public string CrimeId;
    public string InvestigationId;
    public bool NewMafia;
    public float Time;
    public int Reward;

    protected override void LoadFromJson(JsonData data)
    {
        BaseData.TryGetCleanedUpId(data, "crime", out CrimeId);
        BaseData.TryGetCleanedUpId(data, "investigation", out InvestigationId);
        data.TryGetValue("new_mafia", out NewMafia);
        // The time is parsed only when a crime id is present; otherwise Time keeps its default of
        // 0.
        if (!string.IsNullOrEmpty(CrimeId)) BaseData.TryParseTime(data, "time", out Time);
        data.TryGetValue("reward", out Reward);
    }
}
