/*
 * Reads one press conference record: its day, press id and up to four answers. Each answer reads
 * its numbered keys and reports whether its short answer exists, and the first missing one ends
 * the list.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using LitJson;

[Serializable]
public class PressConferenceData : BaseData
{
    public int Day;
    public string PressId;
    public PressConferenceDurations Duration;
    public Answer[] Answers;

    protected override void LoadFromJson(JsonData data)
    {
        data.TryGetValue("day", out Day);
        BaseData.TryGetCleanedUpId(data, "press_id", out PressId);

        var answers = new List<Answer>();
        // Answers are numbered 1 to 4. With answershort1 and answershort2 present and answershort3
        // missing, Answers has 2 entries, even if answershort4 exists.
        for (int i = 0; i < 4; i++)
        {
            var answer = new Answer();
            if (answer.LoadFromJson(data, i + 1))
            {
                answers.Add(answer);
            }
            else
            {
                break;
            }
        }
        Answers = answers.ToArray();
    }

    [Serializable]
    public class Answer
    {
        public int CHL;
        public int ML;

        /// <summary>
        /// CHL and ML are read before the presence check; when the check fails, the caller drops
        /// this object, so those values are discarded. The short answer text is only tested for
        /// presence and is not stored.
        /// </summary>
        public bool LoadFromJson(JsonData data, int index)
        {
            data.TryGetValue("chl" + index, out CHL);
            data.TryGetValue("ml" + index, out ML);
			string answer;
			if (!data.TryGetValue("answershort" + index, out answer)) return false;
            return true;
        }
    }
}
