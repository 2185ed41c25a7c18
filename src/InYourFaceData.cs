/*
 * Row for one day's mission, with a day, a parsed time, an option flag, money and a reward.
 */
using LitJson;
using System;
using UnityEngine;

[Serializable]
public class InYourFaceData : BaseData
{

	public int Day;
	public float Time;

	public bool HasOption;

	public int Money;
	public int Reward;

	protected override void LoadFromJson(JsonData data)
	{
		data.TryGetValue("day", out Day);
		TryParseTime(data, "time", out Time);
		data.TryGetValue("has_option", out HasOption);
		data.TryGetValue("money", out Money);
		data.TryGetValue("reward", out Reward);
		// A row with money but no option only logs an error and is still loaded.
		if (Money > 0 && !HasOption)
		{
			Debug.LogError("A mission with money should have an option: " + Id);
		}
	}
}
