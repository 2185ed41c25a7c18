/*
 * Hearing row tied to an event id, with a key flag, ML, CHL and TL values, and the slot numbers of
 * its usable answers.
 */
using LitJson;
using UnityEngine;
using System;
using System.Collections.Generic;

[Serializable]
public class HearingData : BaseData
{

	public string EventId;

	public bool IsKey;

	public int ML;
	public int CHL;
	public int TL;

	public List<int> Answers = new List<int>();

	protected override void LoadFromJson(JsonData data)
	{
		TryGetCleanedUpId(data, "event", out EventId);
		data.TryGetValue("is_key", out IsKey);

		// Checks answer slots 1 to 4 and stores slot numbers, not text. A slot counts only when it
		// has both short and full text; a short text without a full one logs an error and is
		// skipped, and a full text alone is ignored.
		for (int i = 1; i <= 4; ++i)
		{
			string answerShort;
			data.TryGetValue("answershort" + i, out answerShort);
			string answerFull;
			data.TryGetValue("answerfull" + i, out answerFull);
			if (!string.IsNullOrEmpty(answerShort))
			{
				if (string.IsNullOrEmpty(answerFull))
				{
					Debug.LogError("No long answer for " + Id + " on index " + i);
				}
				else
				{
					Answers.Add(i);
				}
			}
		}
		data.TryGetValue("ml", out ML);
		data.TryGetValue("chl", out CHL);
		data.TryGetValue("tl", out TL);
	}
}
