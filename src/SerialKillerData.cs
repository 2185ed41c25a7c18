/*
 * Reads one serial-killer case: crime location, day, time, frame values and a list of evidence
 * locations. The unnumbered "location" key is the crime location, and the keys "location1" to
 * "location7" fill the evidence list in order until the first one that is missing.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using LitJson;

[Serializable]
public class SerialKillerData : BaseData
{
    public string LocationId;
    public int Day;
    public float Time;
    public int RightFrameIndex;
    public int FrameOrder;
    /// <summary>
    /// Initialized at declaration; the load appends to this list.
    /// </summary>
    public List<string> EvidenceLocationIds = new List<string>();
    public int RightLocationIndex;

    protected override void LoadFromJson(JsonData data)
    {
        BaseData.TryGetCleanedUpId(data, "location", out LocationId);
        data.TryGetValue("day", out Day);
        BaseData.TryParseTime(data, "time", out Time);
        data.TryGetValue("right_frame", out RightFrameIndex);
        data.TryGetValue("frame_order", out FrameOrder);
        // With location1 and location2 present and location3 missing, the list holds 2 ids, and
        // location4 is ignored even when set.
        for (int i = 1; i <= 7; i++)
        {
            string location;
            if (BaseData.TryGetCleanedUpId(data, "location" + i, out location))
            {
                EvidenceLocationIds.Add(location);
            }
            else
            {
                break;
            }
        }
        data.TryGetValue("right_location", out RightLocationIndex);
    }
}
