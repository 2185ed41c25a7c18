/*
 * Turns one investigation record of JSON data into fields, on top of the common call fields that
 * the base load fills first. Single values are read by key. Suspects and arrests come from keys
 * numbered 1 to 3, and each list stops at its first gap, so numbered entries after a missing one
 * are ignored. Each arrest entry is parsed by the nested class, one index at a time, and the
 * collected entries become the Arrests array.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using LitJson;

[Serializable]
public class InvestigationData : CallData
{
    public int NumFrames;
    public int[] CorrectOrder;
    public bool DetectiveCanDie;
    public int NumSuspects;
    public InvestigationArrestData[] Arrests;
    public string GangId;

    protected override void LoadFromJson(JsonData data)
    {
        base.LoadFromJson(data);

        // The "num_pieces" key feeds NumFrames; the key name and the field name differ.
        data.TryGetValue("num_pieces", out NumFrames);

        string strOrder = null;
        if (data.TryGetValue("correct_order", out strOrder))
        {
            CorrectOrder = BaseData.ParseIndices(strOrder);
        }

        data.TryGetValue("detective_can_die", out DetectiveCanDie);

        // Counts suspect_name1..3 in order. With names 1 and 2 set and 3 empty, NumSuspects is 2;
        // with only name 2 set, it is 0, because the loop breaks at name 1.
        for (int i = 0; i < 3; i++)
        {
            string suspect;
            if (data.TryGetValue(string.Format("suspect_name{0}", i + 1), out suspect) && !string.IsNullOrEmpty(suspect))
            {
                NumSuspects++;
            }
            else
            {
                break;
            }
        }

        var arrests = new List<InvestigationArrestData>();
        // Collects up to three arrests and stops at the first index whose location is missing, so
        // Arrests may be empty but is never null after a load.
        for (int i = 0; i < 3; i++)
        {
            var arrest = new InvestigationArrestData();
            if (arrest.LoadFromJson(i, data))
            {
                arrests.Add(arrest);
            }
            else
            {
                break;
            }
        }
        Arrests = arrests.ToArray();
    }

    [Serializable]
    public class InvestigationArrestData
    {
        public string LocationId;
        public int Score;
        public int[] PossibleOffenders;
        public int[] ActualOffenders;

        /// <summary>
        /// Reads arrest number index+1, so index 0 uses keys ending in "1". It returns false when
        /// the location is missing or empty, without reading the other keys, and that ends the
        /// caller's loop.
        /// </summary>
        public bool LoadFromJson(int index, JsonData data)
        {
            BaseData.TryGetCleanedUpId(data, string.Format("arrest_location{0}", index + 1), out LocationId);
            if (string.IsNullOrEmpty(LocationId)) return false;

            data.TryGetValue(string.Format("arrest_score{0}", index + 1), out Score);

            string strOffenders;
            if (data.TryGetValue(string.Format("possible_offenders{0}", index + 1), out strOffenders))
            {
                PossibleOffenders = BaseData.ParseIndices(strOffenders);
            }
            if (data.TryGetValue(string.Format("actual_offenders{0}", index + 1), out strOffenders))
            {
                ActualOffenders = BaseData.ParseIndices(strOffenders);
            }

            return true;
        }
    }
}
